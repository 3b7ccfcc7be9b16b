// Stand-in for the SailPlay loyalty module, a client of an outside loyalty service that is not in
// this repository: each call only writes a line to the register log.
using System;
using System.Collections.Generic;

namespace SailPlay
{
    public static class PluginContext
    {
        public static void Initialize()
        {
            Resto.Front.Api.PluginContext.Log.Info("SailPlay context initialized.");
        }
    }

    public static class Main
    {
        public static void Run(Stack<IDisposable> subscriptions, string projectName, string releaseType, string releaseVersion)
        {
            Resto.Front.Api.PluginContext.Log.Info($"SailPlay module started: {projectName} {releaseVersion} ({releaseType}).");
            subscriptions.Push(new Subscription());
        }

        public static void Stop()
        {
            Resto.Front.Api.PluginContext.Log.Info("SailPlay module stopped.");
        }

        private sealed class Subscription : IDisposable
        {
            public void Dispose()
            {
                Resto.Front.Api.PluginContext.Log.Info("SailPlay subscription released.");
            }
        }
    }
}
