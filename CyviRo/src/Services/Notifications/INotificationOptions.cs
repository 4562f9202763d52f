/*
 * Read-only description of one notification: text, avatar, click and history behaviour, an
 * optional DelayUntil time, custom string arguments and per-platform options. Only ViewText and
 * DismissText also have setters.
 */
using System;
using System.Collections.Generic;

namespace CyviRo.Services.Notifications
{
    public interface INotificationOptions
    {
        string Title { get; }
        string Body { get; }
        string Avatar { get; }
        bool IsClickable { get; }
        string ViewText { get; set; }
        string DismissText { get; set; }
        bool ClearFromHistory { get; }
        DateTime? DelayUntil { get; }
        IDictionary<string, string> CustomArgs { get; }
        IAndroidOptions AndroidOptions { get; }
        IiOSOptions iOSOptions { get; }
        bool AllowTapInNotificationCenter { get; }
    }
}
