/*
 * Stands in for the register: the class installs itself as PluginContext's log and operation
 * service, records each log call as a (level, message, exception) tuple, and can make the host
 * terminal lookup throw. The tests construct EntryPoint and check the recorded lines: the start
 * warning, the logged start failure, the messages Dispose writes and how IikoSink maps Serilog
 * levels onto register log calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin;
using Plugin.Extensions;
using Resto.Front.Api;
using Resto.Front.Api.Data.Organization;
using Serilog;
using Serilog.Events;
using Xunit;

namespace Plugin.Tests
{
    /// <summary>
    /// Plays the register: records the register log and hands out the host terminal and
    /// restaurant. One class, since PluginContext and Log.Logger are static.
    /// </summary>
    public class EntryPointTests : ILog, IOperationService, ITerminal, IRestaurant
    {
        /// <summary>
        /// Asserts compare whole tuples, so the exception must match as well as level and message.
        /// </summary>
        private readonly List<(string Level, string Message, Exception Exception)> lines = new List<(string, string, Exception)>();
        /// <summary>
        /// Null unless a test sets it; when set, GetHostTerminal throws it.
        /// </summary>
        private Exception terminalFailure;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with an empty list and
        /// reinstalls the static context.
        /// </summary>
        public EntryPointTests()
        {
            PluginContext.Log = this;
            PluginContext.Operations = this;
        }

        [Fact]
        public void StartWarnsAndDisposeStopsInReverseOrder()
        {
            var plugin = new EntryPoint();
            Assert.Contains(("Warn", "Start project:\"iiko-sailplay\", version:\"10.11.5\", env:\"dev\"", null), lines);
            // Marks where start ended so that only lines written by Dispose are compared below.
            var started = lines.Count;

            plugin.Dispose();

            Assert.Equal(new[] { "SailPlay module stopped.", "SailPlay subscription released.", "View session closed.", "Plugin stopped." },
                lines.Skip(started).Select(line => line.Message));
        }

        [Fact]
        public void FailedStartIsLoggedAndDisposeStillStops()
        {
            terminalFailure = new InvalidOperationException("No host terminal");

            var plugin = new EntryPoint();
            Assert.Contains(("Error", "No host terminal", terminalFailure), lines);
            plugin.Dispose();

            Assert.Equal(("Info", "Plugin stopped.", null), lines.Last());
        }

        [Theory]
        [InlineData(LogEventLevel.Error, true, "Error")]
        [InlineData(LogEventLevel.Error, false, "Error")]
        [InlineData(LogEventLevel.Information, true, "Info")]
        [InlineData(LogEventLevel.Verbose, true, "Warn")]
        [InlineData(LogEventLevel.Debug, true, "Warn")]
        [InlineData(LogEventLevel.Warning, true, "Warn")]
        [InlineData(LogEventLevel.Fatal, true, "Warn")]
        public void IikoSinkMapsLevels(LogEventLevel level, bool withException, string expected)
        {
            var exception = withException ? new InvalidOperationException("Failed") : null;
            using (var logger = new LoggerConfiguration().MinimumLevel.Verbose().WriteTo.IikoSink().CreateLogger())
            {
                // The template with 7 renders as "Order 7".
                logger.Write(level, exception, "Order {Number}", 7);
            }

            // An exception is expected only for Error; for example, Verbose with an exception
            // expects ("Warn", "Order 7", null).
            Assert.Equal((expected, "Order 7", expected == "Error" ? exception : null), lines.Single());
        }

        void ILog.Info(string message) => lines.Add(("Info", message, null));
        void ILog.Warn(string message) => lines.Add(("Warn", message, null));
        void ILog.Error(string message) => lines.Add(("Error", message, null));
        void ILog.Error(string message, Exception exception) => lines.Add(("Error", message, exception));

        ITerminal IOperationService.GetHostTerminal() => terminalFailure == null ? this : throw terminalFailure;
        IRestaurant IOperationService.GetHostRestaurant() => this;
        Guid ITerminal.Id { get; } = Guid.NewGuid();
        string ITerminal.Name => "Terminal 1";
        string IRestaurant.Name => "Main hall";
        string IRestaurant.DepartmentCode => "DEP-01";
    }
}
