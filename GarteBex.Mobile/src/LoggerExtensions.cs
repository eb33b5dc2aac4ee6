using System;
using Splat;

namespace Pririrex.MobileArchitecture.Common
{
    /// <summary>
    /// Exception-first log calls on any IEnableLogger, written to its Splat logger.
    /// </summary>
    public static class LoggerExtensions
    {
        public static void Warn(this IEnableLogger source, Exception exception, string message)
        {
            source.Log().Warn(exception, message);
        }

        public static void Error(this IEnableLogger source, Exception exception, string message)
        {
            source.Log().Error(exception, message);
        }
    }
}
