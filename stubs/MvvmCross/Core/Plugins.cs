// Stand-in for MvvmCross's plugin bootstrap (MvvmCross.Platform.Plugins), written for this project.
namespace MvvmCross.Platform.Plugins
{
    public interface IMvxPluginLoader
    {
        void EnsureLoaded();
    }

    public interface IMvxBootstrapAction
    {
        void Run();
    }

    /// <summary>Loads the plugin whose loader is TPlugin; the setup runs every bootstrap action it finds.</summary>
    public class MvxPluginBootstrapAction<TPlugin> : IMvxBootstrapAction where TPlugin : IMvxPluginLoader, new()
    {
        public virtual void Run()
        {
            new TPlugin().EnsureLoaded();
        }
    }
}
