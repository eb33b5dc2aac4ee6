/*
 * Forwards each HttpTracer log message to Splat's default logger at Info level.
 */
using HttpTracer.Logger;
using Splat;

namespace GarteBex.Mobile
{
    public class SplatHttpTracerLogger : HttpTracer.Logger.ILogger
    {
        public void Log(string message)
        {
            LogHost.Default.Info(message);
        }
    }
}
