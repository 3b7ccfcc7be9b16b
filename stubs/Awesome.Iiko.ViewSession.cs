// Stand-in for the Awesome.Iiko.ViewSession library, which is not in this repository: each call
// only writes a line to the register log.
using Resto.Front.Api;

namespace Awesome.Iiko.ViewSession
{
    public static class ViewSession
    {
        public static void Initialize()
        {
            PluginContext.Log.Info("View session opened.");
        }

        public static void Shutdown()
        {
            PluginContext.Log.Info("View session closed.");
        }
    }
}
