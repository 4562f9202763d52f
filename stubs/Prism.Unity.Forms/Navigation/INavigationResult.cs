// Stand-in for Prism (Prism.Navigation.INavigationResult): the outcome of a navigation.
using System;

namespace Prism.Navigation
{
    public interface INavigationResult
    {
        bool Success { get; }

        Exception Exception { get; }
    }
}
