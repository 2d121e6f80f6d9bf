using TalraLio.Module.Tasks.ViewModel;

namespace TalraLio.Module.Tasks.View
{
    /// <summary>
    /// The task search page, a navigation target registered by its full name: its browser shows the
    /// view model's current address, and the page opens, previews and unlocks tasks through the
    /// host object scriptedMethodBound.
    /// </summary>
    public partial class SearchGridView
    {
        public SearchGridView(ISearchGridViewModel viewModel)
        {
            DataContext = viewModel;
            InitializeComponent();

            // The page's task requests go to the view model.
            var scriptedMessageHandler = new ScriptedMessageHandler();
            scriptedMessageHandler.OpenTaskRequested += e =>
            {
                viewModel.OpenTask(e);
                return System.Threading.Tasks.Task.CompletedTask;
            };
            scriptedMessageHandler.PreviewTaskRequested += e =>
            {
                viewModel.PreviewTask(e);
                return System.Threading.Tasks.Task.CompletedTask;
            };
            scriptedMessageHandler.UnlockTaskRequested += e =>
            {
                viewModel.UnlockTask(e);
                return System.Threading.Tasks.Task.CompletedTask;
            };

            // Added before the browser starts, so the page's script finds it under this name.
            Webview2Browser.AddHostObjectToScript("scriptedMethodBound", scriptedMessageHandler);
        }
    }
}
