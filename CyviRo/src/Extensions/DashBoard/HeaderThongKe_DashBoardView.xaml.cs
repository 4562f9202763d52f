/*
 * A dashboard header control that shows a title, three labelled counts and a total. Each value
 * comes from a bindable property whose change callback copies the new value into a named element
 * built by the companion XAML. Boolean properties show or hide the count blocks. The background
 * colour both tints the title area and hooks a SkiaSharp paint handler that draws layered darker
 * shapes. Tapping a count label that does not read "0" writes a category tag into the shared
 * App.Key_QH_CH_KH field and then runs the matching bound command with TappedCommandParam.
 */
using System;
using System.Windows.Input;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Extensions.DashBoard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HeaderThongKe_DashBoardView : Grid
    {
        /// <summary>
        /// Title has no default value, so it starts as null. Its callback ignores null, so binding
        /// null later leaves the previous text in lbTitle.
        /// </summary>
        public static BindableProperty TitleProperty =
            BindableProperty.Create("Title", typeof(string), typeof(HeaderThongKe_DashBoardView),
                defaultBindingMode: BindingMode.TwoWay, propertyChanged: TitlePropertyChanged);
        /// <summary>
        /// The default text is only the property's starting value, and Xamarin.Forms does not run
        /// the change callback for it. lb_titleQH therefore shows whatever the XAML sets until a
        /// different string is assigned; the next two properties behave the same way.
        /// </summary>
        public static BindableProperty lbText1Property =
            BindableProperty.Create("lbText1", typeof(string),
                typeof(HeaderThongKe_DashBoardView), "Quá hạn", BindingMode.TwoWay, propertyChanged: lbText1PropertyChanged);

        public static BindableProperty lbText2Property =
            BindableProperty.Create("lbText2", typeof(string),
                typeof(HeaderThongKe_DashBoardView), "Còn hạn", BindingMode.TwoWay, propertyChanged: lbText2PropertyChanged);

        public static BindableProperty lbText3Property =
            BindableProperty.Create("lbText3", typeof(string),
                typeof(HeaderThongKe_DashBoardView), "Không hạn", BindingMode.TwoWay, propertyChanged: lbText3PropertyChanged);

        /// <summary>
        /// The default is Transparent, and the callback runs only when the value changes. Until
        /// another colour is set, no SkiaSharp drawing is hooked and Titailt_Background keeps its
        /// XAML colour.
        /// </summary>
        public static BindableProperty Title_BackgroundColorProperty =
            BindableProperty.Create("Title_BackgroundColor", typeof(Color), typeof(HeaderThongKe_DashBoardView), Color.Transparent,
                BindingMode.TwoWay, propertyChanged: Title_BackgroundColorPropertyChanged);

        /// <summary>
        /// All four visibility flags default to true. Assigning true again does not reach the
        /// callback, so the XAML IsVisible value stays in effect until a differing value arrives.
        /// </summary>
        public static BindableProperty isFrameHanProperty =
            BindableProperty.Create("isFrameHan", typeof(bool), typeof(HeaderThongKe_DashBoardView), true,
                BindingMode.TwoWay, propertyChanged: isFrameHanPropertyChanged);

        public static BindableProperty isKhongHanProperty =
            BindableProperty.Create("isKhongHan", typeof(bool), typeof(HeaderThongKe_DashBoardView), true,
                BindingMode.TwoWay, propertyChanged: isKhongHanPropertyChanged);

        public static BindableProperty isConHanProperty =
            BindableProperty.Create("isConHan", typeof(bool), typeof(HeaderThongKe_DashBoardView), true,
                BindingMode.TwoWay, propertyChanged: isConHanPropertyChanged);

        public static BindableProperty isQuaHanProperty =
            BindableProperty.Create("isQuaHan", typeof(bool), typeof(HeaderThongKe_DashBoardView), true,
                BindingMode.TwoWay, propertyChanged: isQuaHanPropertyChanged);

        /// <summary>
        /// Counts are kept as strings, not numbers. The tap handlers compare the displayed label
        /// text with the literal "0".
        /// </summary>
        public static BindableProperty intQuaHanProperty =
            BindableProperty.Create("intQuaHan", typeof(string), typeof(HeaderThongKe_DashBoardView), "0",
                BindingMode.TwoWay, propertyChanged: intQuaHanPropertyChanged);

        public static BindableProperty intConHanProperty =
            BindableProperty.Create("intConHan", typeof(string), typeof(HeaderThongKe_DashBoardView), "0",
                BindingMode.TwoWay, propertyChanged: intConHanPropertyChanged);

        public static BindableProperty intKhongHanProperty =
            BindableProperty.Create("intKhongHan", typeof(string), typeof(HeaderThongKe_DashBoardView), "0",
                BindingMode.TwoWay, propertyChanged: intKhongHanPropertyChanged);

        public static BindableProperty SumIntProperty =
            BindableProperty.Create("SumInt", typeof(string), typeof(HeaderThongKe_DashBoardView), "0",
                BindingMode.TwoWay, propertyChanged: SumIntPropertyChanged);

        /// <summary>
        /// The four commands bind OneWay and have no change callback. They are read only at the
        /// moment a tap handler fires.
        /// </summary>
        public static readonly BindableProperty Sum_TappedProperty =
            BindableProperty.Create(nameof(Sum_Tapped), typeof(ICommand), typeof(HeaderThongKe_DashBoardView),
                defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty ConHan_TappedProperty =
            BindableProperty.Create(nameof(ConHan_Tapped), typeof(ICommand), typeof(HeaderThongKe_DashBoardView),
                defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty KhongHan_TappedProperty =
            BindableProperty.Create(nameof(KhongHan_Tapped), typeof(ICommand), typeof(HeaderThongKe_DashBoardView),
                defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty QuaHan_TappedProperty =
            BindableProperty.Create(nameof(QuaHan_Tapped), typeof(ICommand), typeof(HeaderThongKe_DashBoardView),
                defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// A single parameter is shared by every tap command, whichever label was tapped.
        /// </summary>
        public static readonly BindableProperty TappedCommandParamProperty =
            BindableProperty.Create(nameof(TappedCommandParam),
                typeof(object),
                typeof(HeaderThongKe_DashBoardView),
                defaultBindingMode: BindingMode.OneWay);
        
        public HeaderThongKe_DashBoardView()
        {
            // Builds the named XAML elements that every change callback writes into.
            InitializeComponent();
        }

        public string Title
        {
            get { return (string) GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        static void TitlePropertyChanged(BindableObject bindable,
            object oldValue, object newValue)
        {
            var control = (HeaderThongKe_DashBoardView) bindable;
            if (control != null && newValue != null)
            {
                // Only a non-null value reaches the label.
                control.lbTitle.Text = newValue.ToString();
            }
        }

        public string lbText1
        {
            get { return (string) GetValue(lbText1Property); }
            set { SetValue(lbText1Property, value); }
        }

        static void lbText1PropertyChanged(BindableObject bindable,
            object oldValue, object newValue)
        {
            var control = (HeaderThongKe_DashBoardView) bindable;
            if (control != null && newValue != null)
            {
                control.lb_titleQH.Text = newValue.ToString();
            }
        }

        public string lbText2
        {
            get { return (string) GetValue(lbText2Property); }
            set { SetValue(lbText2Property, value); }
        }

        static void lbText2PropertyChanged(BindableObject bindable,
            object oldValue, object newValue)
        {
            var control = (HeaderThongKe_DashBoardView) bindable;
            if (control != null && newValue != null)
            {
                control.lb_titleCH.Text = newValue.ToString();
            }
        }

        public string lbText3
        {
            get { return (string) GetValue(lbText3Property); }
            set { SetValue(lbText3Property, value); }
        }

        static void lbText3PropertyChanged(BindableObject bindable,
            object oldValue, object newValue)
        {
            var control = (HeaderThongKe_DashBoardView) bindable;
            if (control != null && newValue != null)
            {
                control.lb_titleKH.Text = newValue.ToString();
            }
        }

        public Color Title_BackgroundColor
        {
            get { return (Color) GetValue(Title_BackgroundColorProperty); }
            set { SetValue(Title_BackgroundColorProperty, value); }
        }

        static void Title_BackgroundColorPropertyChanged(BindableObject bindable,
            object oldValue, object newValue)
        {
            var control = (HeaderThongKe_DashBoardView) bindable;
            if (control != null && newValue != null)
            {
                var color = (Color) newValue;
                // The flat colour goes onto the title container at once. The SK canvas is drawn
                // only when its next PaintSurface event fires, because nothing here invalidates
                // it.
                control.Titailt_Background.BackgroundColor = color;
                // Each colour change subscribes one more handler, which captures that change's
                // colour, and none is removed. Because every handler clears the canvas before
                // drawing, the handler added last decides what is finally shown.
                control.SK.PaintSurface += (s, args) =>
                {
                    var info = args.Info;
                    var canvas = args.Surface.Canvas;

                    canvas.Clear();

                    // Fills the whole canvas with the base colour, so the two darker shapes drawn
                    // afterwards sit on top of it.
                    canvas.DrawRect(info.Rect, new SKPaint()
                    {
                        Color = color.ToSKColor()
                    });

                    using (var path = new SKPath())
                    {
                        // A quadrilateral slanting down from the top left. On a 300x100 canvas its
                        // corners are (0,0), (210,0), (60,100) and (0,100).
                        path.MoveTo(0, 0);
                        path.LineTo(info.Width * 0.7f, 0);
                        path.LineTo(info.Width * 0.2f, info.Height);
                        path.LineTo(0, info.Height);
                        path.Close();
                        // Lowers the luminosity by 0.05 and keeps the hue, so 0.50 becomes 0.45
                        // for a slightly darker shade of the base colour.
                        canvas.DrawPath(path, new SKPaint()
                        {
                            Color = color.WithLuminosity(color.Luminosity - 0.05).ToSKColor()
                        });
                    }

                    using (var path = new SKPath())
                    {
                        // A smaller triangle drawn after the quadrilateral, so it overlaps it. On
                        // a 300x100 canvas its corners are (0,0), (99,0) and (0,60), and its
                        // luminosity is 0.15 lower, so 0.50 becomes 0.35.
                        path.MoveTo(0, 0);
                        path.LineTo(info.Width * 0.33f, 0);
                        path.LineTo(0, info.Height * 0.6f);
                        path.Close();
                        canvas.DrawPath(path, new SKPaint()
                        {
                            Color = color.WithLuminosity(color.Luminosity - 0.15).ToSKColor()
                        });
                    }
                };
            }
        }

        public bool isFrameHan
        {
            get { return (bool) GetValue(isFrameHanProperty); }
            set { SetValue(isFrameHanProperty, value); }
        }

        static void isFrameHanPropertyChanged(BindableObject bindable,
            object oldValue, object newValue)
        {
            var control = (HeaderThongKe_DashBoardView) bindable;
            if (control != null && newValue != null)
            {
                // Shows or hides FrameHan as a whole. The next three flags act on the individual
                // stacks inside the header.
                control.FrameHan.IsVisible = (bool) newValue;
            }
        }

        public bool isKhongHan
        {
            get { return (bool) GetValue(isKhongHanProperty); }
            set { SetValue(isKhongHanProperty, value); }
        }

        static void isKhongHanPropertyChanged(BindableObject bindable,
            object oldValue, object newValue)
        {
            var control = (HeaderThongKe_DashBoardView) bindable;
            if (control != null && newValue != null)
            {
                // Only the stack's visibility changes. Its count label and tap handler stay wired,
                // so a hidden block keeps its last text.
                control.Stack_KhongHan.IsVisible = (bool) newValue;
            }
        }

        public bool isConHan
        {
            get { return (bool) GetValue(isConHanProperty); }
            set { SetValue(isConHanProperty, value); }
        }

        static void isConHanPropertyChanged(BindableObject bindable,
            object oldValue, object newValue)
        {
            var control = (HeaderThongKe_DashBoardView) bindable;
            if (control != null && newValue != null)
            {
                control.Stack_ConHan.IsVisible = (bool) newValue;
            }
        }

        public bool isQuaHan
        {
            get { return (bool) GetValue(isQuaHanProperty); }
            set { SetValue(isQuaHanProperty, value); }
        }

        static void isQuaHanPropertyChanged(BindableObject bindable,
            object oldValue, object newValue)
        {
            var control = (HeaderThongKe_DashBoardView) bindable;
            if (control != null && newValue != null)
            {
                control.Stack_QuaHan.IsVisible = (bool) newValue;
            }
        }

        public string intQuaHan
        {
            get { return (string) GetValue(intQuaHanProperty); }
            set { SetValue(intQuaHanProperty, value); }
        }

        static void intQuaHanPropertyChanged(BindableObject bindable,
            object oldValue, object newValue)
        {
            var control = (HeaderThongKe_DashBoardView) bindable;
            if (control != null && newValue != null)
            {
                // The string is shown exactly as given, with no parsing or number formatting. Its
                // text is what lb_intQuaHan_Tapped later compares with "0".
                control.lb_intQuaHan.Text = newValue.ToString();
            }
        }

        public string intConHan
        {
            get { return (string) GetValue(intConHanProperty); }
            set { SetValue(intConHanProperty, value); }
        }

        static void intConHanPropertyChanged(BindableObject bindable,
            object oldValue, object newValue)
        {
            var control = (HeaderThongKe_DashBoardView) bindable;
            if (control != null && newValue != null)
            {
                control.lb_intConHan.Text = newValue.ToString();
            }
        }

        public string intKhongHan
        {
            get { return (string) GetValue(intKhongHanProperty); }
            set { SetValue(intKhongHanProperty, value); }
        }

        static void intKhongHanPropertyChanged(BindableObject bindable,
            object oldValue, object newValue)
        {
            var control = (HeaderThongKe_DashBoardView) bindable;
            if (control != null && newValue != null)
            {
                control.lb_intKhongHan.Text = newValue.ToString();
            }
        }

        public string SumInt
        {
            get { return (string) GetValue(SumIntProperty); }
            set { SetValue(SumIntProperty, value); }
        }

        static void SumIntPropertyChanged(BindableObject bindable,
            object oldValue, object newValue)
        {
            var control = (HeaderThongKe_DashBoardView) bindable;
            if (control != null && newValue != null)
            {
                // The total is set on its own. Nothing here adds the three counts, so the caller
                // must keep SumInt consistent with them.
                control.lb_SumInt.Text = newValue.ToString();
            }
        }
        public ICommand Sum_Tapped
        {
            set { SetValue(Sum_TappedProperty, value); }
            get { return (ICommand) GetValue(Sum_TappedProperty);}
        }
        public ICommand ConHan_Tapped
        {
            set { SetValue(ConHan_TappedProperty, value); }
            get { return (ICommand) GetValue(ConHan_TappedProperty); }
        }

        public ICommand KhongHan_Tapped
        {
            set { SetValue(KhongHan_TappedProperty, value); }
            get { return (ICommand) GetValue(KhongHan_TappedProperty); }
        }

        public ICommand QuaHan_Tapped
        {
            set { SetValue(QuaHan_TappedProperty, value); }
            get { return (ICommand) GetValue(QuaHan_TappedProperty); }
        }

        public object TappedCommandParam
        {
            set
            {
                SetValue(TappedCommandParamProperty, value);
            }
            get
            {
                return GetValue(TappedCommandParamProperty);
            }
        }
        void lb_SumInt_Tapped(object sender, EventArgs e)
        {
            // Tests the label's current text rather than the SumInt property. A "0", whether from
            // XAML or from the last assignment, blocks the tap; any other text, including "00", an
            // empty string or null, lets it through.
            if (lb_SumInt.Text != "0")
            {
                // The shared static tag is written before Execute, so the command can read which
                // count was tapped. It is written even when Sum_Tapped is null.
                App.Key_QH_CH_KH = "Tong";
                // CanExecute is not consulted before Execute. A null command is simply skipped by
                // the null-conditional operator.
                Sum_Tapped?.Execute(TappedCommandParam);
            }
        }

        void lb_intQuaHan_Tapped(object sender, EventArgs e)
        {
            // For example, label text "3" sets the tag "QH" and runs QuaHan_Tapped, while "0" does
            // neither.
            if (lb_intQuaHan.Text != "0")
            {
                App.Key_QH_CH_KH = "QH";
                QuaHan_Tapped?.Execute(TappedCommandParam);
            }
        }

        void lb_intConHan_Tapped(object sender, EventArgs e)
        {
            if (lb_intConHan.Text != "0")
            {
                // Same order as the other taps: the tag "CH" is stored first, then ConHan_Tapped
                // runs with the shared parameter.
                App.Key_QH_CH_KH = "CH";
                ConHan_Tapped?.Execute(TappedCommandParam);
            }
        }

        void lb_intKhongHan_Tapped(object sender, EventArgs e)
        {
            if (lb_intKhongHan.Text != "0")
            {
                // The tag "KH" is stored before KhongHan_Tapped runs. If the command is unbound,
                // the tag still changes but nothing else happens.
                App.Key_QH_CH_KH = "KH";
                KhongHan_Tapped?.Execute(TappedCommandParam);
            }
        }
    }
}
