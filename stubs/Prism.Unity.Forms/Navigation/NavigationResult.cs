// Stand-in for Prism (Prism.Navigation.NavigationResult): the result the navigation service returns.
using System;

namespace Prism.Navigation
{
    /// <summary>
    /// Internal with read-only properties in this stub, unlike Prism, where NavigationResult is
    /// public with settable properties.
    /// </summary>
    internal sealed class NavigationResult : INavigationResult
    {
        public static readonly NavigationResult Succeeded = new NavigationResult(true, null);

        NavigationResult(bool success, Exception exception)
        {
            Success = success;
            Exception = exception;
        }

        public bool Success { get; }

        public Exception Exception { get; }

        public static NavigationResult Failed(string message)
        {
            return new NavigationResult(false, new InvalidOperationException(message));
        }

        public static NavigationResult Failed(Exception exception)
        {
            return new NavigationResult(false, exception);
        }
    }
}
