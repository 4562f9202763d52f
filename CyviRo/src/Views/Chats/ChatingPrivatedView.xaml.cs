using System;
using System.Collections.Generic;
using System.Linq;
using CyviRo.CustomRenderers;
using CyviRo.Interfaces;
using CyviRo.ViewModels.Chats;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using CyviRo.Models.Chats;

namespace CyviRo.Views.Chats
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatingPrivatedView : KeyboardResizingAwareContentPage
    {
        private ChatingPrivatedViewModel viewModel;
        private int _lastItemAppearedIdx;
        private const int _animationTime = 30;
        public ChatingPrivatedView()
        {
            InitializeComponent();
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            viewModel = BindingContext as ChatingPrivatedViewModel;
            if (viewModel != null)
            {

                viewModel.GoBottom = new Command<ListMessageDetail>((item) =>
                {
                    ScrollBottomLV(item);
                });


            }
        }

        void ScrollBottomLV(ListMessageDetail item)
        {
            if (item != null)
            {
                if (item.FlagReceiMessage)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {

                        if (showScroll.IsVisible)
                        {
                            var num = int.Parse(txtNumber.Text);
                            txtNumber.Text = (num + 1).ToString();
                            txtNumber.IsVisible = true;
                            await showScroll.ScaleTo(1.2, _animationTime);
                            await showScroll.ScaleTo(1, _animationTime);
                        }
                        else
                        {
                            LvViewChat.ScrollTo(item, ScrollToPosition.End, false);
                        }
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        LvViewChat.ScrollTo(item, ScrollToPosition.End, false);
                    });
                }

            }
        }

        void LvViewChat_ItemAppearing(System.Object sender, Xamarin.Forms.ItemVisibilityEventArgs e)
        {
            var row = (ListMessageDetail)e.Item;
            if (LvViewChat?.ItemsSource != null)
            {
                var list=((System.Collections.Generic.IEnumerable<Models.Chats.ListMessageDetail>)LvViewChat.ItemsSource)?.ToList();
                _lastItemAppearedIdx = list.Count - 13;
                var index = list.IndexOf(row);
                if (index < _lastItemAppearedIdx)
                {
                    showScroll.IsVisible = true;
                }
                else if (index >= (list.Count - 3))
                {
                    showScroll.IsVisible = false;
                    txtNumber.IsVisible = false;
                    txtNumber.Text = "0";
                }
                _lastItemAppearedIdx = index;
            }

            row.TestCommand = new Command(() =>
            {
                viewModel?.ItemTappedCommand.Execute(row);
            });
            row.LongCommand = new Command(() =>
            {
                DependencyService.Get<IHideKeyboard>().OnHide(true);
                viewModel?.ShowSelectMore.Execute(row);
            });


        }

        void click_Chonfile(System.Object sender, System.EventArgs e)
        {
            mdl_taptin.IsVisible = !mdl_taptin.IsVisible;
        }

        void click_HideModalFile(System.Object sender, System.EventArgs e)
        {
            mdl_taptin.IsVisible = false;
        }

        void GoScrollBottom(System.Object sender, System.EventArgs e)
        {
            var list=((System.Collections.Generic.IEnumerable<Models.Chats.ListMessageDetail>)LvViewChat.ItemsSource)?.ToList();
            LvViewChat.ScrollTo(list[list.Count-1], ScrollToPosition.End, false);
            showScroll.IsVisible = false;
            txtNumber.IsVisible = false;
            txtNumber.Text = "0";
        }

        void LvViewChat_ItemTapped(System.Object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            mdl_taptin.IsVisible = false;
            DependencyService.Get<IHideKeyboard>().OnHide(true);
        }

        void Hide_KeyBoard(System.Object sender, System.EventArgs e)
        {
            mdl_taptin.IsVisible = false;
            DependencyService.Get<IHideKeyboard>().OnHide(true);
        }
    }
}
