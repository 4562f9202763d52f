// Stand-in for Prism's page registry (part of Prism.Navigation): which page a segment name
// names, and which view model a page gets.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Prism.Navigation
{
    internal sealed class ViewRegistry
    {
        readonly Dictionary<string, KeyValuePair<Type, Type>> byName = new Dictionary<string, KeyValuePair<Type, Type>>(StringComparer.Ordinal);
        readonly Dictionary<Type, Type> viewModelByView = new Dictionary<Type, Type>();

        /// <summary>Registers a view under a name (its class name when none is given); a later registration of a name wins.</summary>
        public void Add(string name, Type view, Type viewModel)
        {
            byName[string.IsNullOrEmpty(name) ? view.Name : name] = new KeyValuePair<Type, Type>(view, viewModel);
            if (viewModel != null && !viewModelByView.ContainsKey(view))
                viewModelByView[view] = viewModel;
        }

        /// <summary>The view and view model registered under a name; "NavigationPage" is known without registration.</summary>
        public bool TryGet(string name, out Type view, out Type viewModel)
        {
            if (byName.TryGetValue(name, out var entry))
            {
                view = entry.Key;
                viewModel = entry.Value;
                return true;
            }
            view = name == nameof(NavigationPage) ? typeof(NavigationPage) : null;
            viewModel = null;
            return view != null;
        }

        /// <summary>The view model of a page that XAML created (a tab, a Master), looked up by the page's type.</summary>
        public Type ViewModelFor(Type view)
        {
            return viewModelByView.TryGetValue(view, out var viewModel) ? viewModel : null;
        }
    }
}
