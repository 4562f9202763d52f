/*
 * Main master-detail page whose layout comes from its compiled XAML, which is built in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.MenuLeft
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterDetailPage_MainView : MasterDetailPage
    {
        public static EventHandler onClickMenuItem;
        Dictionary<int, NavigationPage> MenuPages = new Dictionary<int, NavigationPage>();

        public MasterDetailPage_MainView()
        {
            // Builds the XAML-declared layout, so elements named in the XAML are not usable before
            // this call.
            InitializeComponent();
        }

    }
}
