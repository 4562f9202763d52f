/*
 * Code-behind of a chat page. On appearing, it takes its ChatCongViecViewModel from the
 * BindingContext and gives it a GoBottom command that scrolls the message list. As each message
 * row appears, it attaches tap and long-press commands that forward to the view model. The other
 * handlers open or close the file panel, hide the keyboard and clear the viewer list.
 */
using CyviRo.CustomRenderers;
using CyviRo.Interfaces;
using CyviRo.Models.Chats;
using CyviRo.ViewModels.Chats;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.Chats
{
    /// <summary>
    /// The work group of a document, directive or case file: its linked item above the messages.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatCongViecView : KeyboardResizingAwareContentPage
    {
        private ChatCongViecViewModel viewModel;

        public ChatCongViecView()
        {
            InitializeComponent();
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This runs on every appearing; with a binding context of another type, viewModel is
            // null, GoBottom is not set and the row commands do nothing.
            viewModel = BindingContext as ChatCongViecViewModel;
            if (viewModel != null)
                viewModel.GoBottom = new Command<ListMessageDetail>((item) =>
                {
                    if (item != null)
                        Device.BeginInvokeOnMainThread(() => LvViewChat.ScrollTo(item, ScrollToPosition.End, false));
                });
        }

        void LvViewChat_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var row = (ListMessageDetail)e.Item;
            // The commands are recreated each time the row appears, and their lambdas read the
            // viewModel field when they run, not when they are made.
            row.TestCommand = new Command(() => viewModel?.ItemTappedCommand.Execute(row));
            row.LongCommand = new Command(() =>
            {
                // The keyboard is hidden before the message menu opens.
                DependencyService.Get<IHideKeyboard>().OnHide(true);
                viewModel?.ShowSelectMore.Execute(row);
            });
        }

        void click_Chonfile(object sender, System.EventArgs e)
        {
            mdl_taptin.IsVisible = !mdl_taptin.IsVisible;
        }

        void click_HideModalFile(object sender, System.EventArgs e)
        {
            mdl_taptin.IsVisible = false;
        }

        void Hide_KeyBoard(object sender, System.EventArgs e)
        {
            mdl_taptin.IsVisible = false;
            DependencyService.Get<IHideKeyboard>().OnHide(true);
        }

        void click_HideViewer(object sender, System.EventArgs e)
        {
            viewModel?.ListViewer?.Clear();
        }
    }
}
