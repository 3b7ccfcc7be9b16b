using System;
using Resto.Front.Api;
using Resto.Front.Api.Data.Organization;

namespace Host
{
    /// <summary>
    /// Does the register's part: a console log, the host terminal and restaurant from the command
    /// line (terminal name, restaurant name, department code), then starts and stops the plug-in.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            PluginContext.Log = new ConsoleLog();
            PluginContext.Operations = new OperationService(new Terminal(Guid.NewGuid(), args[0]), new Restaurant(args[1], args[2]));
            var plugin = new Plugin.EntryPoint();
            Console.ReadLine();
            plugin.Dispose();
        }
    }

    internal sealed class ConsoleLog : ILog
    {
        public void Info(string message) => Console.WriteLine("INFO " + message);
        public void Warn(string message) => Console.WriteLine("WARN " + message);
        public void Error(string message) => Console.WriteLine("ERROR " + message);
        public void Error(string message, Exception exception) => Console.WriteLine("ERROR " + message + Environment.NewLine + exception);
    }

    internal sealed record Terminal(Guid Id, string Name) : ITerminal;

    internal sealed record Restaurant(string Name, string DepartmentCode) : IRestaurant;

    internal sealed record OperationService(ITerminal Terminal, IRestaurant Restaurant) : IOperationService
    {
        public ITerminal GetHostTerminal() => Terminal;
        public IRestaurant GetHostRestaurant() => Restaurant;
    }
}
