/*
 * Empty subclass through which MvvmCross bootstrap loads the Json plugin's PluginLoader.
 */
using MvvmCross.Platform.Plugins;
using MvvmCross.Plugins.Json;

namespace WhatsItSay.Droid.Bootstrap
{
    public class JsonPluginBootstrap : MvxPluginBootstrapAction<PluginLoader>
    {
    }
}
