// Stand-in for Prism.Forms (Prism.Behaviors.EventToCommandBehavior): runs a command when an event
// of the element it is attached to fires (ChatLichSuView: a ListView's ItemTapped).
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Behaviors")]

namespace Prism.Behaviors
{
    /// <summary>
    /// Attaches only to VisualElement and has no CommandParameter or EventArgsConverter, both of
    /// which the Prism class offers.
    /// </summary>
    public class EventToCommandBehavior : Behavior<VisualElement>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), propertyChanged: OnEventNameChanged);

        // Typed object so that a binding to a value that is not a command (the app binds a data
        // property) is stored without complaint; such a value simply runs nothing.
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(object), typeof(EventToCommandBehavior));

        public static readonly BindableProperty EventArgsParameterPathProperty =
            BindableProperty.Create(nameof(EventArgsParameterPath), typeof(string), typeof(EventToCommandBehavior));

        VisualElement element;
        EventInfo subscribedEvent;
        Delegate handler;

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand Command
        {
            get => GetValue(CommandProperty) as ICommand;
            set => SetValue(CommandProperty, value);
        }

        /// <summary>A property path read from the event args ("Item"); its value is the command parameter.</summary>
        public string EventArgsParameterPath
        {
            get => (string)GetValue(EventArgsParameterPathProperty);
            set => SetValue(EventArgsParameterPathProperty, value);
        }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            element = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnElementBindingContextChanged;
            Subscribe();
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            Unsubscribe();
            bindable.BindingContextChanged -= OnElementBindingContextChanged;
            element = null;
            base.OnDetachingFrom(bindable);
        }

        void OnElementBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = element?.BindingContext;
        }

        static void OnEventNameChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var behavior = (EventToCommandBehavior)bindable;
            behavior.Unsubscribe();
            behavior.Subscribe();
        }

        void Subscribe()
        {
            if (element == null || string.IsNullOrEmpty(EventName))
                return;
            subscribedEvent = element.GetType().GetRuntimeEvent(EventName)
                ?? throw new ArgumentException("EventToCommandBehavior: " + element.GetType().Name + " has no event " + EventName);
            var method = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent));
            handler = method.CreateDelegate(subscribedEvent.EventHandlerType, this);
            subscribedEvent.AddEventHandler(element, handler);
        }

        void Unsubscribe()
        {
            if (subscribedEvent != null && element != null)
                subscribedEvent.RemoveEventHandler(element, handler);
            subscribedEvent = null;
            handler = null;
        }

        void OnEvent(object sender, EventArgs args)
        {
            object parameter = args;
            if (!string.IsNullOrEmpty(EventArgsParameterPath))
            {
                // A path segment that names no property gives a null parameter here; Prism throws
                // MissingMemberException instead.
                foreach (var name in EventArgsParameterPath.Split('.'))
                    parameter = parameter?.GetType().GetRuntimeProperty(name)?.GetValue(parameter);
            }
            var command = Command;
            if (command != null && command.CanExecute(parameter))
                command.Execute(parameter);
        }
    }
}
