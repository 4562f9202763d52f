/*
 * Code-behind for a chat page with two lists: online participants (lstView) and message history
 * (lstHistory). Selecting an item in either list goes through JoinRoom, which sets it as the
 * online list's selection and runs the view model's SelectedPerson command. Each time the page
 * appears it attaches the selection handlers once and reloads data through the ChatLichSuVM
 * binding context, so that context must be set before the page is shown. The option-menu handlers
 * show or hide overlay elements depending on login state. The chatbot drag-end handler snaps a
 * floating button to a screen edge before calling the view model.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using CyviRo.ViewModels.Chats;
using Xamarin.Forms.Xaml;
using CyviRo.Models;
using CyviRo.CustomRenderers;
using CyviRo.Services;
using Prism.Navigation;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using CyviRo.Extensions;
namespace CyviRo.Views.Chats
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatLichSuView : ContentPage
    {
        /// <summary>
        /// Reset to false each time the page disappears.
        /// </summary>
        public bool IsClickOption = false;
        public ChatLichSuView()
        {
            InitializeComponent();
            // The XAML's group header is a layout, not a cell, which a grouped list cannot show.
            lstView.GroupHeaderTemplate = CreateGroupHeaderTemplate();
            // Pages pushed from here show an empty back-button label instead of this page's title.
            NavigationPage.SetBackButtonTitle(this, "");
        }
        /// <summary>
        /// OnAppearing runs on every return to the page, so without this flag each visit would
        /// attach another pair of handlers and one tap would run the command several times.
        /// </summary>
        bool isEventSet = false;
        protected override async void OnAppearing()
        {
            // Handlers are attached before the await, so they are already in place while data
            // loads.
            SetEvent();
            var ModaProvider = BindingContext as ChatLichSuVM;
            await ModaProvider.LoadDataAsync();
        }

        protected override void OnDisappearing()
        {
            try
            {
                this.IsClickOption = false;
                var ModaProvider = BindingContext as ChatLichSuVM;
                // Clears the online list's selection, so a stale selection is not kept after
                // leaving the page.
                ChosselectedPerson(null);
                // Leaving the page is written through the error log with a fixed message, even
                // when nothing failed.
                Services.Logs.ErrorLog.RegisterErrorSave("Out ra man hinh chat", "ChatLichSuView", "OnDisappearing");
            }
            catch (Exception ex)
            {
                Services.Logs.ErrorLog.RegisterErrorSave(ex.Message, "ChatLichSuView", "OnDisappearing");
            }

        }

        private void SetEvent()
        {
            if (isEventSet)
            {
                return;
            }
            isEventSet = true;
            var ModaProvider = BindingContext as ChatLichSuVM;
            lstView.ItemSelected += (sender, e) =>
            {
                // Clearing the selection, as OnDisappearing does with ChosselectedPerson(null),
                // raises ItemSelected with null; this return keeps that from joining a room.
                if (e.SelectedItem == null)
                {
                    return;
                }
                var item = e.SelectedItem as Thanhphanthamgia;
                JoinRoom(item);
            };

            lstHistory.ItemSelected += (sender, e) =>
            {
                if (e.SelectedItem == null)
                {
                    return;
                }
                var item = e.SelectedItem as ListMessageChat;
                JoinRoom(item);
            };
        }
        /// <summary>
        /// The parameter is dynamic because both an online user (Thanhphanthamgia) and a history
        /// row (ListMessageChat) are handed to the view model's SelectedPerson command.
        /// </summary>
        private void JoinRoom(dynamic item)
        {

            // The selection is set before the command runs, so the online list shows the chosen
            // item even when it came from the history list.
            ChosselectedPerson(item);
            (BindingContext as ChatLichSuVM).SelectedPerson.Execute(item);
        }
        private void ChosselectedPerson(dynamic item)
        {
            lstView.SelectedItem = item;
        }
        /// <summary>
        /// Hides the same three elements that GoOptionMenu shows when the user is logged out.
        /// </summary>
        private void ClosedModal(object sender, EventArgs arg)
        {
            frameThuTuc.IsVisible = false;
            ModalRight.IsVisible = false;
            stackContainFilter.IsVisible = false;
        }

        private void GoOptionMenu(object sender, EventArgs e)
        {
            var ModaProvider = BindingContext as ChatLichSuVM;
            // When logged out, the procedure frame and side modal open; when logged in, the option
            // list is toggled and its container is hidden again if the list ends up null or empty.
            if (ModaProvider.StatusLogin == false)
            {
                frameThuTuc.IsVisible = true;
                ModalRight.IsVisible = true;
                stackContainFilter.IsVisible = true;
            }
            else
            {
                stackContainFilter.IsVisible = true;
                ModaProvider.ToggleListOption();
                if (ModaProvider.ListOption == null || ModaProvider.ListOption.Count <= 0)
                {
                    stackContainFilter.IsVisible = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Hides the filter container and toggles the option list back.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            stackContainFilter.IsVisible = false;
            var ModaProvider = BindingContext as ChatLichSuVM;
            ModaProvider.ToggleListOption();
        }

        private void ImageButton_Clicked(object sender, EventArgs e)
        {
        }

        private void btnChatBot_Dragging(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Value given to RemoveSizeButton when the button snaps to an edge.
        /// </summary>
        private static int sizeRadiusChatbot = 60;
        private void btnChatBot_DragEnd(object sender, EventArgs e)
        {
            try
            {
                var ModaProvider = BindingContext as ChatLichSuVM;
                // device screen size
                ScreenMetrics metrics = DependencyService.Get<IScreenMetricsService>().GetScreenMetrics();
                float scaleFactor = (float)(metrics.Density);
                // Only Android uses density; widthPx / scaleFactor below gives back metrics.Width,
                // so every comparison is in device-independent units.
                if (Device.RuntimePlatform != Device.Android) scaleFactor = 1;
                double width = metrics.Width; // device independent units, like android pixel
                double height = metrics.Height; // device independent units, like android pixel
                                                // convert these units to pixels
                var widthPx = width * scaleFactor;
                var heightPx = height * scaleFactor;

                var px = btnChatBot.TranslationX;
                var py = btnChatBot.TranslationY;

                // Example: width 360, button width 60. The snap zones are 0 < px < 40 on the left
                // and 315 < px < 360 on the right; a drop between them leaves the button where it
                // is.
                if ((px > 0 && px < 40) || (px > ((widthPx / scaleFactor) - (btnChatBot.Width - 15)) && px < (widthPx / scaleFactor)))
                {
                    btnChatBot.RemoveSizeButton = sizeRadiusChatbot;
                    // Midpoint 180: px 20 moves to TranslationX 5 with IsChuyenDoi false; px 330
                    // moves to 360 - 80 = 280 with IsChuyenDoi true.
                    if (px < (widthPx / scaleFactor) / 2)
                    {
                        ModaProvider.IsChuyenDoi = false;
                        btnChatBot.TranslationX = 5;
                    }
                    else
                    {
                        ModaProvider.IsChuyenDoi = true;
                        btnChatBot.TranslationX = (widthPx / scaleFactor) - (btnChatBot.Width + 20);
                    }
                }
                // Runs whether or not the button snapped.
                ModaProvider.DoChatBot();
            }
            catch (Exception ex)
            {
                Services.Logs.ErrorLog.RegisterErrorSave($"{ex.Message}");
            }            
        }
    }
}
