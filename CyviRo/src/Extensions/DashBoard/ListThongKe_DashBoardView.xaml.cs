/*
 * Shows three counters (QuaHan, ConHan, KhongHan) in Xamarin.Forms frames. Each counter is a
 * string bindable property, and its change callback writes the label text and picks colours:
 * exactly "0" gets a muted look, anything else a highlighted background with white text. Two bool
 * properties show or hide the KhongHan and QuaHan frames, and Title fills a header label. Tapping
 * a frame whose label is not "0" writes a two-letter code into the static App.Key_QH_CH_KH before
 * it runs the matching bound command with TappedCommandParam. Because of that order, the command
 * can already read the new key when it runs.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Extensions.DashBoard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListThongKe_DashBoardView : ContentView
    {
        /// <summary>
        /// Keeps the background that the XAML gives fm_QuaHan, so the QuaHan frame can go back to
        /// it when its count returns to "0". The other two frames reset to Color.Default instead.
        /// </summary>
        private readonly Color _quaHanBackground;

        public ListThongKe_DashBoardView()
        {
            InitializeComponent();
            // Must come after InitializeComponent, because the named XAML elements are only
            // assigned there.
            _quaHanBackground = fm_QuaHan.BackgroundColor;
        }

        /// <summary>
        /// The callback runs only when the value actually changes, and the default of true never
        /// triggers it. Until false is assigned, fm_KhongHan keeps whatever visibility the XAML
        /// gives it.
        /// </summary>
        public static BindableProperty isKhongHanProperty =
            BindableProperty.Create(propertyName: "isKhongHan",
                                    returnType: typeof(bool),
                                    declaringType: typeof(ListThongKe_DashBoardView),
                                    defaultBindingMode: BindingMode.OneWay,
                                    propertyChanged: isKhongHanPropertyChanged,
                                    defaultValue: true);
        public bool isKhongHan
        {
            get { return (bool)GetValue(isKhongHanProperty); }
            set { SetValue(isKhongHanProperty, value); }
        }
        private static void isKhongHanPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The newValue check guards the unboxing cast on the next line.
            var obj = (ListThongKe_DashBoardView)bindable;
            if (obj != null)
                if (newValue != null)
                    obj.fm_KhongHan.IsVisible = (bool)(newValue);
        }


        public static BindableProperty isQuaHanProperty =
                BindableProperty.Create(propertyName: "isQuaHan",
                                        returnType: typeof(bool),
                                        declaringType: typeof(ListThongKe_DashBoardView),
                                        defaultBindingMode: BindingMode.OneWay,
                                        propertyChanged: isQuaHanPropertyChanged,
                                        defaultValue: true);
        public bool isQuaHan
        {
            get { return (bool)GetValue(isQuaHanProperty); }
            set { SetValue(isQuaHanProperty, value); }
        }
        /// <summary>
        /// Only fm_QuaHan's visibility is toggled here. The ConHan frame has no matching property.
        /// </summary>
        private static void isQuaHanPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var obj = (ListThongKe_DashBoardView)bindable;
            if (obj != null)
                if (newValue != null)
                    obj.fm_QuaHan.IsVisible = (bool)(newValue);
        }

        public static BindableProperty TitleProperty =
                BindableProperty.Create(propertyName: "Title",
                                        returnType: typeof(string),
                                        declaringType: typeof(ListThongKe_DashBoardView),
                                        defaultBindingMode: BindingMode.OneWay,
                                        propertyChanged: TitlePropertyChanged);

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Title has no default value. A null assignment passes the guard without effect, so
        /// lb_Title keeps its previous text.
        /// </summary>
        private static void TitlePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var obj = (ListThongKe_DashBoardView)bindable;
            if (obj != null)
                if (newValue != null)
                    obj.lb_Title.Text = newValue?.ToString();
        }

        /// <summary>
        /// Counts are held as strings, and the default "0" does not invoke the callback. The label
        /// therefore shows its XAML text until a different value is set.
        /// </summary>
        public static BindableProperty intQuaHanProperty =
               BindableProperty.Create(propertyName: "intQuaHan",
                                       returnType: typeof(string),
                                       declaringType: typeof(ListThongKe_DashBoardView),
                                       defaultValue: "0",
                                       defaultBindingMode: BindingMode.OneWay,
                                       propertyChanged: intQuaHanPropertyChanged);

        public string intQuaHan
        {
            get { return (string)GetValue(intQuaHanProperty); }
            set { SetValue(intQuaHanProperty, value); }
        }

        private static void intQuaHanPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var obj = (ListThongKe_DashBoardView)bindable;
            if (obj != null)
                if (newValue != null)
                {
                   
                    // The label text is also what the tap handler tests later, so this line
                    // decides whether the QuaHan frame responds to taps.
                    obj.lb_intQuaHan.Text = newValue.ToString();
                    // The test is an exact text comparison. "3" gives a red frame with white text,
                    // and a later "0" restores the saved background with gray text. "00" or " 0"
                    // count as nonzero here and would turn the frame red.
                    if (newValue.ToString() == "0")
                    {
                        // This restores the colour saved in the constructor rather than
                        // Color.Default.
                        obj.fm_QuaHan.BackgroundColor = obj._quaHanBackground;
                        obj.lb_intQuaHan.TextColor = Color.Gray;
                    }
                    else
                    {
                        obj.fm_QuaHan.BackgroundColor = Color.Red;
                        obj.lb_intQuaHan.TextColor = Color.White;
                    }
                     
                }
        }

       
        public static BindableProperty intConHanProperty =
               BindableProperty.Create(propertyName: "intConHan",
                                       returnType: typeof(string),
                                       declaringType: typeof(ListThongKe_DashBoardView),
                                       defaultValue: "0",
                                       defaultBindingMode: BindingMode.OneWay,
                                       propertyChanged: intConHanPropertyChanged);

        public string intConHan
        {
            get { return (string)GetValue(intConHanProperty); }
            set { SetValue(intConHanProperty, value); }
        }

        /// <summary>
        /// Follows the same pattern as intQuaHan. When the value returns to "0", the frame goes
        /// back to Color.Default, not to a saved XAML colour.
        /// </summary>
        private static void intConHanPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var obj = (ListThongKe_DashBoardView)bindable;
            if (obj != null)
                if (newValue != null)
                {
                    obj.lb_intConHan.Text = newValue.ToString();
                    if (newValue.ToString() == "0")
                    {
                        obj.fm_ConHan.BackgroundColor = Color.Default;
                        obj.lb_intConHan.TextColor = Color.Gray;
                    }
                    else
                    {
                        obj.lb_intConHan.TextColor = Color.White;
                        // A nonzero ConHan is shown in Blue. KhongHan uses CornflowerBlue and
                        // QuaHan uses Red, so each counter keeps its own highlight.
                        obj.fm_ConHan.BackgroundColor = Color.Blue;
                    }
                }
        }


        public static BindableProperty intKhongHanProperty =
                      BindableProperty.Create(propertyName: "intKhongHan",
                                              returnType: typeof(string),
                                              declaringType: typeof(ListThongKe_DashBoardView),
                                              defaultValue: "0",
                                              defaultBindingMode: BindingMode.OneWay,
                                              propertyChanged: intKhongHanPropertyChanged);

        public string intKhongHan
        {
            get { return (string)GetValue(intKhongHanProperty); }
            set { SetValue(intKhongHanProperty, value); }
        }

        /// <summary>
        /// Writes the KhongHan label and colours in the same way as the other counters. Visibility
        /// of this frame is controlled separately through isKhongHan.
        /// </summary>
        private static void intKhongHanPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var obj = (ListThongKe_DashBoardView)bindable;
            if (obj != null)
                if (newValue != null)
                {
                    obj.lb_intKhongHan.Text = newValue.ToString();
                    if (newValue.ToString() == "0")
                    {
                        obj.fm_KhongHan.BackgroundColor = Color.Default;
                        obj.lb_intKhongHan.TextColor = Color.Gray;
                    }
                    else
                    {
                        obj.fm_KhongHan.BackgroundColor = Color.CornflowerBlue;
                        obj.lb_intKhongHan.TextColor = Color.White;
                    }
                         
                }
        }

        /// <summary>
        /// The three command properties default to null. A tap with no bound command still sets
        /// App.Key_QH_CH_KH but executes nothing.
        /// </summary>
        public static readonly BindableProperty ConHan_TappedProperty = BindableProperty.Create(
            propertyName: "ConHan_Tapped",
            returnType: typeof(ICommand),
            declaringType: typeof(ListThongKe_DashBoardView),
            defaultValue: default(ICommand),
            defaultBindingMode: BindingMode.TwoWay);

        public ICommand ConHan_Tapped
        {
            get => (ICommand)GetValue(ConHan_TappedProperty);
            set => SetValue(ConHan_TappedProperty, value);
        }

        public static readonly BindableProperty KhongHan_TappedProperty = BindableProperty.Create(
          propertyName: "KhongHan_Tapped",
          returnType: typeof(ICommand),
          declaringType: typeof(ListThongKe_DashBoardView),
          defaultValue: default(ICommand),
          defaultBindingMode: BindingMode.TwoWay);

        public ICommand KhongHan_Tapped
        {
            get => (ICommand)GetValue(KhongHan_TappedProperty);
            set => SetValue(KhongHan_TappedProperty, value);
        }

        public static readonly BindableProperty QuaHan_TappedProperty = BindableProperty.Create(
            propertyName: "QuaHan_Tapped",
            returnType: typeof(ICommand),
            declaringType: typeof(ListThongKe_DashBoardView),
            defaultValue: default(ICommand),
            defaultBindingMode: BindingMode.TwoWay);

        public ICommand QuaHan_Tapped
        {
            get => (ICommand)GetValue(QuaHan_TappedProperty);
            set => SetValue(QuaHan_TappedProperty, value);
        }

        /// <summary>
        /// The same parameter object is passed to whichever of the three commands runs. The command
        /// tells the counters apart only through App.Key_QH_CH_KH.
        /// </summary>
        public static readonly BindableProperty TappedCommandParamProperty =
        BindableProperty.Create<ListThongKe_DashBoardView, object>(
            w => w.TappedCommandParam,
            defaultValue: default(object),
            defaultBindingMode: BindingMode.TwoWay);

        public object TappedCommandParam
        {
            get => GetValue(TappedCommandParamProperty);
            set => SetValue(TappedCommandParamProperty, value);
        }

        /// <summary>
        /// The gate reads lb_intQuaHan.Text, not intQuaHan. The label changes only when a new
        /// non-null intQuaHan is set, so the two can differ before the first assignment.
        /// </summary>
        void fm_QuaHan_tapped(object sender, System.EventArgs e)
        {
            if(lb_intQuaHan.Text != "0")
            {
                // The key is written before Execute, so the command sees "QH" if it reads the
                // static value.
                App.Key_QH_CH_KH = "QH";
                 
                QuaHan_Tapped?.Execute(TappedCommandParam);
            }
                
        }
        /// <summary>
        /// The ConHan frame follows the same gate and order. A zero count blocks both the key
        /// update and the command.
        /// </summary>
        void fm_ConHan_tapped(object sender, System.EventArgs e)
        {
            if(lb_intConHan.Text != "0")
            {
                App.Key_QH_CH_KH = "CH";
               
                ConHan_Tapped?.Execute(TappedCommandParam);
            }
              
        }
        /// <summary>
        /// The KhongHan frame records "KH" and then runs KhongHan_Tapped, but only when its label
        /// is not "0".
        /// </summary>
        void fm_KhongHan_tapped(object sender, System.EventArgs e)
        {
            if (lb_intKhongHan.Text != "0")
            {
                App.Key_QH_CH_KH = "KH";
               
                KhongHan_Tapped?.Execute(TappedCommandParam);
            }
                
        }

    }
}
