// Stand-in for Prism (Prism.Navigation.NavigationParameters): keys and values in the order added,
// plus the mode of the navigation that delivers them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Prism.Navigation
{
    public class NavigationParameters : INavigationParameters
    {
        readonly List<KeyValuePair<string, object>> entries = new List<KeyValuePair<string, object>>();

        /// <summary>Set on the copy that each OnNavigatedTo receives; read by GetNavigationMode.</summary>
        internal NavigationMode Mode { get; private set; } = NavigationMode.New;

        public object this[string key]
        {
            get
            {
                foreach (var entry in entries)
                {
                    if (entry.Key == key)
                        return entry.Value;
                }
                return null;
            }
        }

        public void Add(string key, object value)
        {
            entries.Add(new KeyValuePair<string, object>(key, value));
        }

        public bool ContainsKey(string key)
        {
            return entries.Exists(entry => entry.Key == key);
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return entries.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>A copy of the caller's parameters (none: empty) plus a segment's query, delivered with the given mode.</summary>
        internal static NavigationParameters For(INavigationParameters source, NavigationMode mode, IEnumerable<KeyValuePair<string, string>> query = null)
        {
            var copy = new NavigationParameters { Mode = mode };
            if (source != null)
                copy.entries.AddRange(source);
            if (query != null)
            {
                foreach (var pair in query)
                    copy.Add(pair.Key, pair.Value);
            }
            return copy;
        }
    }
}
