// Stand-in for Prism (Prism.Navigation.INavigationParameters): what a navigation carries to the pages.
using System.Collections.Generic;

namespace Prism.Navigation
{
    public interface INavigationParameters : IEnumerable<KeyValuePair<string, object>>
    {
        /// <summary>The value stored under the key; null when there is none.</summary>
        object this[string key] { get; }

        void Add(string key, object value);

        bool ContainsKey(string key);
    }
}
