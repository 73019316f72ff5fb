/*
 * Callbacks a plugin list view implements to show plugin changes and user messages.
 */
namespace SubTool.Plugin
{
    public interface IPluginListUI
    {
        void LoadPlugin(IPlugin plugin);
        void ReloadPlugin(int index);
        void UnloadPlugin(int index);
        void ShowMessage(string message);
        void ShowError(string message);
    }
}
