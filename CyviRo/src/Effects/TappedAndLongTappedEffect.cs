/*
 * Holds the commands as attached properties for a platform effect found by its id. A view needs
 * the effect in its Effects list and the commands set on itself for a tap or long press to run
 * anything.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace CyviRo.Effects
{
    /// <summary>
    /// Tap and long-press on any view: the platform effect runs TappedCommand on a tap and Command
    /// on a long press, each with its parameter, both set as attached properties on the view.
    /// </summary>
    public class TappedAndLongTappedEffect : RoutingEffect
    {
        /// <summary>
        /// These attach to the view, not to the effect, so XAML can set them on any element. Each
        /// defaults to null, which means no command for that gesture.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
            BindableProperty.CreateAttached("Command", typeof(ICommand), typeof(TappedAndLongTappedEffect), null);

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.CreateAttached("CommandParameter", typeof(object), typeof(TappedAndLongTappedEffect), null);

        public static readonly BindableProperty TappedCommandProperty =
            BindableProperty.CreateAttached("TappedCommand", typeof(ICommand), typeof(TappedAndLongTappedEffect), null);

        public static readonly BindableProperty TappedCommandParameterProperty =
            BindableProperty.CreateAttached("TappedCommandParameter", typeof(object), typeof(TappedAndLongTappedEffect), null);

        /// <summary>
        /// The id must match the platform effect's resolution group name and export name joined by
        /// a dot, or the effect resolves to nothing and no gesture is caught.
        /// </summary>
        public TappedAndLongTappedEffect() : base("CyviRo.TappedAndLongTappedEffect")
        {
        }

        /// <summary>
        /// The static Get and Set pairs let XAML write TappedAndLongTappedEffect.Command and the
        /// others as attached properties. The platform effect can read them back through these
        /// getters.
        /// </summary>
        public static ICommand GetCommand(BindableObject view) => (ICommand)view.GetValue(CommandProperty);

        public static void SetCommand(BindableObject view, ICommand value) => view.SetValue(CommandProperty, value);

        public static object GetCommandParameter(BindableObject view) => view.GetValue(CommandParameterProperty);

        public static void SetCommandParameter(BindableObject view, object value) => view.SetValue(CommandParameterProperty, value);

        public static ICommand GetTappedCommand(BindableObject view) => (ICommand)view.GetValue(TappedCommandProperty);

        public static void SetTappedCommand(BindableObject view, ICommand value) => view.SetValue(TappedCommandProperty, value);

        public static object GetTappedCommandParameter(BindableObject view) => view.GetValue(TappedCommandParameterProperty);

        public static void SetTappedCommandParameter(BindableObject view, object value) => view.SetValue(TappedCommandParameterProperty, value);
    }
}
