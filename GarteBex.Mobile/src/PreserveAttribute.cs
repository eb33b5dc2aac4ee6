/*
 * Declares an empty attribute with no members beyond its constructor.
 */
using System;

namespace GarteBex.Mobile
{
    public class PreserveAttribute : Attribute
    {
        public PreserveAttribute()
        {
        }
    }

}
