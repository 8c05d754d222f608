// Stand-in for the Sentry.Serilog package, which no registry here serves. It holds only what
// Program.cs calls: WriteTo.Sentry with Dsn and MinimumEventLevel. It sends nothing anywhere:
// each event at or above MinimumEventLevel is rendered to standard error.
using System;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Serilog
{
    public class SentrySerilogOptions
    {
        public string Dsn { get; set; }
        public LogEventLevel MinimumEventLevel { get; set; } = LogEventLevel.Error;
    }

    public static class SentrySinkExtensions
    {
        public static LoggerConfiguration Sentry(this LoggerSinkConfiguration writeTo, Action<SentrySerilogOptions> configure)
        {
            var options = new SentrySerilogOptions();
            configure(options);
            return writeTo.Sink(new SentrySink(options));
        }
    }

    internal class SentrySink : ILogEventSink
    {
        private readonly SentrySerilogOptions _options;

        public SentrySink(SentrySerilogOptions options)
        {
            _options = options;
        }

        public void Emit(LogEvent logEvent)
        {
            if (logEvent.Level < _options.MinimumEventLevel)
            {
                return;
            }

            Console.Error.WriteLine($"[{logEvent.Level}] {logEvent.RenderMessage()}{(logEvent.Exception != null ? Environment.NewLine + logEvent.Exception : "")}");
        }
    }
}
