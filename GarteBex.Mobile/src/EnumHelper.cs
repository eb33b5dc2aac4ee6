/*
 * Returns all values of enum T; a non-enum T makes Enum.GetValues throw.
 */
using System;
using System.Collections.Generic;

namespace GarteBex.Mobile
{
    public static class EnumHelper
    {
        public static IEnumerable<T> GetValues<T>() where T : struct, IConvertible
        {
            return (T[]) Enum.GetValues(typeof(T));
        }
    }
}
