// Stand-in for Prism (Prism.IActiveAware): the view model of a tab learns when its tab is selected.
using System;

namespace Prism
{
    /// <summary>Navigation sets IsActive on the view model of the tab that becomes selected (true) and of the one left (false).</summary>
    public interface IActiveAware
    {
        bool IsActive { get; set; }

        event EventHandler IsActiveChanged;
    }
}
