// Stand-in for HttpTracer (not served here): the logger interface that HttpTracer writes its request and
// response traces to.
namespace HttpTracer.Logger
{
    public interface ILogger
    {
        void Log(string message);
    }
}
