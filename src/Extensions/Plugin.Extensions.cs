/*
 * Registers IikoSink with a Verbose minimum, so the sink itself filters out no events; a null
 * format provider means default formatting.
 */
using Plugin.LogEventSinks;
using Serilog;
using Serilog.Configuration;
using Serilog.Events;
using System;

namespace Plugin.Extensions
{
    public static class LoggerSinkConfigurationExtensions
    {
        public static LoggerConfiguration IikoSink(
            this LoggerSinkConfiguration loggerConfiguration,
            IFormatProvider formatProvider = null)
        {
            return loggerConfiguration.Sink(new IikoSink(formatProvider), LogEventLevel.Verbose);
        }
    }
}
