// The host's text console: the stand-in for the phone's screen. It shows the visible page as text,
// its elements numbered, then the toasts, banners and dialogs a person would see, and it does what
// the person types (tap, type, pick, back, dialog answers). It knows Xamarin.Forms only, not the
// app. As the platform's renderers would, it marks the pages as platform-enabled: Page.DisplayAlert
// holds its dialogs back until then. (Appearing / Disappearing come from HeadlessPlatform.)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using CyviRo.Host.Platform;
using Plugin.Connectivity;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CyviRo.Host
{
    /// <summary>
    /// Drives the app from typed commands instead of touches and shows each screen as numbered text
    /// lines instead of pixels. Execute hands a command to Do, which runs the matching action
    /// through the UI thread; Settle then waits for the app to go idle, and Render walks the
    /// visible pages to rebuild the numbered lines that the next command's N refers to. Alerts,
    /// action sheets, prompts and Ask all join one static dialog queue, and while that queue holds
    /// anything it takes the commands. Templated row views are kept in rowViews between renders, so
    /// a row keeps its state while it stays shown.
    /// </summary>
    public sealed class ConsoleUi
    {
        const string Usage = "usage: tap N | hold N | type N text | pick N K | scroll N | refresh N | draw N x,y x,y … | back | banner | push | wait | network on|off|weak | quit;"
            + " a dialog: yes | no | N | answer text";

        static readonly object gate = new object();
        static readonly List<string> notes = new List<string>();
        static readonly List<Dialog> dialogs = new List<Dialog>();
        static readonly object subscriber = new object();

        readonly UiThread ui;
        readonly Func<Page> mainPage;
        readonly Func<Task> goBack;
        List<Line> lines = new List<Line>();     // the numbered elements of the last render
        List<Line> building;
        Dictionary<(Element, object), (DataTemplate, View)> rowViews = new Dictionary<(Element, object), (DataTemplate, View)>();
        Dictionary<(Element, object), (DataTemplate, View)> nextRowViews;
        Dictionary<ListView, (int top, List<Cell> rows)> views = new Dictionary<ListView, (int top, List<Cell> rows)>();
        Picker expanded;                         // the picker whose items the next render lists
        Application hooked;
        Task backTask;

        public ConsoleUi(UiThread ui, Func<Page> mainPage, Func<Task> goBack)
        {
            this.ui = ui;
            this.mainPage = mainPage;
            this.goBack = goBack;
            ui.IsWaitingForAnswer = () => { lock (gate) return dialogs.Count > 0; };
            ui.Invoke(() => SyncScreen());
        }

        /// <summary>Where Execute prints; Run sets it.</summary>
        public TextWriter Out { get; set; } = Console.Out;

        sealed class Line
        {
            public int Number;                   // 0: a plain line (a group header, a separator)
            public string Text, Extra;
            public Element Element;
            public Action Tap, Hold;
            public Action<string> Type, Pick, Draw;
        }

        /// <summary>A question waiting for a person: an alert, an action sheet, a prompt or an Ask.</summary>
        sealed class Dialog
        {
            public string Text, Yes, YesValue, No;
            public List<string> Choices = new List<string>();
            public bool FreeText;
            public Action<string> Done;          // gets the answer; null for "no"

            public string Help => string.Join(", ", Choices.Select((c, i) => $"{i + 1} = {c}")
                .Concat(FreeText ? new[] { "answer <text>" } : new string[0])
                .Concat(Yes != null ? new[] { "yes = " + Yes } : new string[0])
                .Concat(new[] { (Yes == null && Choices.Count == 0 && !FreeText ? "ok = " : "no = ") + (No ?? "close") }));
        }

        /// <summary>Queues a line (a toast, a banner) that the next render shows once.</summary>
        public static void Note(string kind, string text)
        {
            lock (gate)
                notes.Add($"[{kind}] {Short(text)}");
        }

        /// <summary>A question a person answers (a confirm, a photo to pick): a choice, typed text, or null.</summary>
        public static Task<string> Ask(string question, IList<string> choices)
        {
            var result = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            var list = choices?.ToList() ?? new List<string>();
            Enqueue(new Dialog { Text = "[ask] " + question, Choices = list, FreeText = true, Yes = list.FirstOrDefault(),
                YesValue = list.FirstOrDefault(), No = "dismiss", Done = s => result.TrySetResult(s) });
            return result.Task;
        }

        static void Enqueue(Dialog dialog)
        {
            lock (gate)
                dialogs.Add(dialog);
        }

        static ConsoleUi()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName, (page, a) => Enqueue(new Dialog
            {
                Text = $"[alert] {Join(": ", a.Title, a.Message)}", Yes = a.Accept, YesValue = "yes", No = a.Cancel,
                Done = s => a.SetResult(a.Accept != null && s != null)
            }));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName, (page, a) => Enqueue(new Dialog
            {
                Text = "[actions] " + a.Title, No = a.Cancel, Done = s => a.SetResult(s ?? a.Cancel),
                Choices = (a.Buttons ?? new string[0]).Concat(a.Destruction != null ? new[] { a.Destruction } : new string[0]).ToList()
            }));
            MessagingCenter.Subscribe<Page, PromptArguments>(subscriber, Page.PromptSignalName, (page, a) => Enqueue(new Dialog
            {
                Text = $"[prompt] {Join(": ", a.Title, a.Message)}" + (string.IsNullOrEmpty(a.Placeholder) ? "" : $" ({a.Placeholder})"),
                FreeText = true, Yes = a.Accept, YesValue = a.InitialValue ?? "", No = a.Cancel, Done = s => a.SetResult(s)
            }));
        }

        public void Run(TextReader input, TextWriter output)
        {
            Out = output;
            Settle();
            output.WriteLine(Render());
            // Redirected input is echoed after "> " so that a transcript shows each command next
            // to the screen it produced; an interactive console prints the prompt before reading
            // instead.
            bool echo = input != Console.In || Console.IsInputRedirected;
            while (true)
            {
                if (!echo)
                    output.Write("> ");
                var line = input.ReadLine();
                if (line == null)
                    break;
                if (echo)
                    output.WriteLine("> " + line);
                if (!Execute(line))
                    break;
            }
        }

        /// <summary>Does one command, waits until the app is idle and prints the screen. False for quit.</summary>
        public bool Execute(string line)
        {
            line = (line ?? "").Trim();
            var parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            var command = parts.Length > 0 ? parts[0].ToLowerInvariant() : "";
            if (command == "quit" || command == "exit")
                return false;
            if (command == "")
                return true;
            bool acted = true;
            string message;
            try
            {
                message = Do(command, parts, line, out acted);
            }
            catch (Exception ex)
            {
                message = "error: " + (ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex).Message;
            }
            if (message != null)
                Out.WriteLine(message);
            if (!acted)
                return true;
            Settle();
            if (backTask != null && backTask.IsFaulted)
                Out.WriteLine("error: back: " + backTask.Exception.GetBaseException().Message);
            backTask = null;
            Out.WriteLine();
            Out.WriteLine(Render());
            return true;
        }

        string Do(string command, string[] parts, string line, out bool acted)
        {
            acted = true;
            expanded = null;
            Dialog dialog;
            lock (gate)
                dialog = dialogs.FirstOrDefault();
            if (command == "wait")
                return null;
            if (command == "network")
            {
                // The phone's network changes: the platform tells both connectivity plugins.
                var access = line.EndsWith(" off") ? NetworkAccess.None : line.EndsWith(" weak") ? NetworkAccess.ConstrainedInternet : NetworkAccess.Internet;
                ui.Invoke(() =>
                {
                    // Both plugins change in the same UI-thread call. "weak" still counts as
                    // connected for Plugin.Connectivity, while Essentials reports it as
                    // ConstrainedInternet.
                    CrossConnectivity.Current.IsConnected = access != NetworkAccess.None;
                    Connectivity.Raise(access);
                });
                return null;
            }
            if (dialog != null)
                return Answer(dialog, command, line, out acted);
            if (command == "back")
            {
                // The phone's back key closes an open menu first.
                ui.Invoke(() =>
                {
                    if (Visible().FirstOrDefault(p => Menu(p) != null) is FlyoutPage flyout)
                        flyout.IsPresented = false;
                    else
                        backTask = goBack();
                });
                return null;
            }
            if (command == "banner" || command == "push")
            {
                // A tap on the last in-app banner, or on the last push in the phone's notification list.
                ui.Invoke(command == "banner" ? Services.HostLocalNotifications.TapLastBanner ?? (() => { }) : Services.HostPushReceiver.OpenLast);
                return null;
            }
            acted = false;
            if (parts.Length < 2 || !int.TryParse(parts[1], out var n))
                return Usage;
            var target = lines.FirstOrDefault(l => l.Number == n);
            if (target == null)
                return $"no element {n}";
            var action = ActionFor(command, target, parts.Length > 2 ? parts[2] : "");
            if (action == null)
                return $"{n} cannot {command}"
                    + (target.Pick != null ? $"; pick {n} value" : target.Type != null ? $"; type {n} text" : "");
            acted = true;
            ui.Invoke(action);
            return null;
        }

        Action ActionFor(string command, Line target, string argument)
        {
            switch (command)
            {
                case "tap": return target.Tap;
                case "hold": return target.Hold;
                case "type": return target.Type == null ? null : (Action)(() => target.Type(argument));
                // Pick and draw need an argument. Without one the command is refused with a hint,
                // nothing runs, and Execute neither settles nor renders again.
                case "pick": return target.Pick == null || argument == "" ? null : (Action)(() => target.Pick(argument));
                case "scroll": return Scroll(target.Element);
                case "refresh": return Refresh(target.Element);
                case "draw": return target.Draw == null || argument == "" ? null : (Action)(() => target.Draw(argument));
                default: return null;
            }
        }

        string Answer(Dialog dialog, string command, string line, out bool acted)
        {
            acted = true;
            string value;
            // "ok" takes the Yes value when the dialog has one and cancels otherwise. So on an
            // alert with only a cancel button, both "ok" and "yes" give null, and DisplayAlert
            // returns false.
            if ((command == "yes" || command == "ok") && dialog.Yes != null)
                value = dialog.YesValue;
            else if (command == "no" || command == "back" || command == "cancel" || command == "ok"
                || command == "yes" && dialog.Choices.Count == 0 && !dialog.FreeText)
                value = null;
            else if (int.TryParse(command, out var k) && k >= 1 && k <= dialog.Choices.Count)
                value = dialog.Choices[k - 1];
            else if (command == "answer" && dialog.FreeText)
                value = line.Substring(command.Length).Trim();
            else
            {
                acted = false;
                return "a dialog waits: " + dialog.Help;
            }
            lock (gate)
                dialogs.Remove(dialog);
            ui.Invoke(() => dialog.Done(value));
            return null;
        }

        /// <summary>Scrolling to the end: every row of a ListView not yet drawn appears; a CollectionView reaches its threshold.</summary>
        Action Scroll(Element element)
        {
            var list = Ancestor<ListView>(element);
            if (list != null)
                return () =>
                {
                    var cells = Cells(list).ToList();
                    views.TryGetValue(list, out var view);
                    // Unlike a fling, this jumps straight to the end: every real row that was not
                    // in the last drawn set raises ItemAppearing at once, in list order, and the
                    // top then moves so that the last row sits at the bottom.
                    cells.Where(c => c.index >= 0 && view.rows?.Contains(c.cell) != true).ToList().ForEach(c => list.SendCellAppearing(c.cell));
                    views[list] = (TopFor(list, cells.Count - 1), cells.Select(c => c.cell).ToList());
                };
            var items = Ancestor<ItemsView>(element);
            return items == null ? null : (Action)items.SendRemainingItemsThresholdReached;
        }

        /// <summary>
        /// What a phone's ListView does as it draws: the rows that come into its screen, from the row
        /// at its top down, raise ItemAppearing; ScrollTo moves its top. True if any row appeared.
        /// </summary>
        bool DrawRows()
        {
            var leaf = Visible().LastOrDefault();
            var menu = Visible().Select(Menu).FirstOrDefault(m => m != null);
            var lists = new[] { leaf, menu == null ? null : Chain(menu).Last() }.Where(p => p != null)
                .SelectMany(p => p.Descendants().OfType<ListView>()).Where(Shown).ToList();
            bool appeared = false;
            foreach (var list in views.Keys.Except(lists).ToList())
                views[list] = (views[list].top, null);   // covered: drawn again when shown
            foreach (var list in lists)
            {
                if (!views.ContainsKey(list))
                {
                    views[list] = (0, null);
                    ((IListViewController)list).ScrollToRequested += (sender, e) => ScrolledTo(list, e);
                    list.IsPlatformEnabled = true;      // as a renderer comes: a ScrollTo asked before is done now
                }
                var view = views[list];
                var cells = Cells(list).ToList();
                var rows = new List<Cell>();
                double room = Device.Info.ScaledScreenSize.Height;
                // Rows are added while any room is left, so a partly shown row counts as drawn. On
                // a 640-high screen with 44-high rows, 14 rows leave 24, so a 15th is added and
                // room drops to -20.
                for (int i = Math.Max(0, Math.Min(view.top, cells.Count - 1)); i < cells.Count && room > 0; i++)
                {
                    rows.Add(cells[i].cell);
                    room -= RowHeight(list, cells[i].cell);
                    // Only rows that were missing from the previous drawn set raise ItemAppearing,
                    // so a row appears once until it leaves the screen. Group headers, with index
                    // -1, never raise it.
                    if (cells[i].index >= 0 && view.rows?.Contains(cells[i].cell) != true)
                    {
                        list.SendCellAppearing(cells[i].cell);
                        appeared = true;
                    }
                }
                views[list] = (view.top, rows);
            }
            return appeared;
        }

        void ScrolledTo(ListView list, ScrollToRequestedEventArgs e)
        {
            int i = Cells(list).ToList().FindIndex(c => c.index >= 0 && Equals(c.cell.BindingContext, ((ITemplatedItemsListScrollToRequestedEventArgs)e).Item));
            if (i >= 0)
                views[list] = (e.Position == ScrollToPosition.Start ? i : TopFor(list, i), views[list].rows);
        }

        /// <summary>The row at the top when row last is at the bottom of the screen.</summary>
        static int TopFor(ListView list, int last)
        {
            var cells = Cells(list).Select(c => c.cell).ToList();
            if (last < 0)
                return 0;
            double room = Device.Info.ScaledScreenSize.Height - RowHeight(list, cells[last]);
            int top = last;
            // Only whole rows are fitted above the last one. On a 640-high screen with 44-high
            // rows, room starts at 596 and 13 more rows fit with 24 left, so top becomes last - 13
            // and 14 rows show.
            while (top > 0 && room - RowHeight(list, cells[top - 1]) >= 0)
                room -= RowHeight(list, cells[--top]);
            return top;
        }

        /// <summary>A row's height: the list's, the cell's, or its view's as laid out on the phone's width.</summary>
        static double RowHeight(ListView list, Cell cell)
        {
            if (!list.HasUnevenRows && list.RowHeight > 0)
                return list.RowHeight;
            if (cell.Height > 0 || !(cell is ViewCell viewCell) || viewCell.View == null)
                return cell.Height > 0 ? cell.Height : Cell.DefaultCellHeight;
            viewCell.View.Descendants().OfType<VisualElement>().Append(viewCell.View).ToList().ForEach(v => v.IsPlatformEnabled = true);
            return viewCell.View.Measure(Device.Info.ScaledScreenSize.Width, double.PositiveInfinity, MeasureFlags.IncludeMargins).Request.Height;
        }

        static long finger;

        /// <summary>A finger's stroke on a canvas through the points "x,y x,y …": pressed at the first, moved, released at the last.</summary>
        static void Stroke(SkiaSharp.Views.Forms.SKCanvasView canvas, string points)
        {
            var at = points.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split(','))
                .Select(p => new SkiaSharp.SKPoint(float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture))).ToList();
            var controller = (SkiaSharp.Views.Forms.ISKCanvasViewController)canvas;
            // Each stroke gets a new touch id, and the in-contact flag is true for every point but
            // the last.
            long id = ++finger;
            for (int i = 0; i < at.Count; i++)
                controller.OnTouch(new SkiaSharp.Views.Forms.SKTouchEventArgs(id, i == 0 ? SkiaSharp.Views.Forms.SKTouchAction.Pressed
                    : i == at.Count - 1 ? SkiaSharp.Views.Forms.SKTouchAction.Released : SkiaSharp.Views.Forms.SKTouchAction.Moved, at[i], i < at.Count - 1));
        }

        /// <summary>Pulling to refresh the ListView or RefreshView around the element.</summary>
        static Action Refresh(Element element)
        {
            var list = Ancestor<ListView>(element);
            if (list != null && list.IsPullToRefreshEnabled)
                return list.BeginRefresh;
            var refresh = Ancestor<RefreshView>(element);
            return refresh == null ? null : (Action)(() => refresh.IsRefreshing = true);
        }

        /// <summary>The badge a tab shows (CyviRo.Tabbars.TabBadge), as " (text)"; none when empty.</summary>
        static string Badge(Page tab)
        {
            string text = CyviRo.Tabbars.TabBadge.GetBadgeText(tab);
            return string.IsNullOrEmpty(text) ? "" : $" ({text})";
        }

        static T Ancestor<T>(Element e) where T : Element => e == null ? null : e as T ?? Ancestor<T>(e.Parent);

        static bool Shown(Element e) => e == null || (!(e is VisualElement v) || v.IsVisible) && Shown(e.Parent);

        /// <summary>Waits until the app is idle; again when enabling pages let held-back dialogs out.</summary>
        void Settle()
        {
            ui.Invoke(() => SyncScreen());
            // There are at most five rounds. Enabling pages can release held-back alerts, and
            // drawing rows raises ItemAppearing, and either can start more work, so the loop waits
            // again; it stops once a round changes nothing or a 60 s wait runs out.
            for (int round = 0; round < 5; round++)
            {
                bool idle = ui.WaitIdle(TimeSpan.FromSeconds(60));
                if (!idle)
                    Out.WriteLine("(the app is still busy after 60 s)");
                if (!ui.Invoke(SyncScreen) || !idle)
                    break;
            }
        }

        /// <summary>What the renderers do for the pages in the tree: they become platform-enabled, and the lists draw their rows. True if any did.</summary>
        bool SyncScreen()
        {
            var app = Application.Current;
            if (app != null && app != hooked)
            {
                // Pages are enabled as they join the tree, so that an alert from their Appearing shows at once.
                hooked = app;
                app.DescendantAdded += (sender, e) => Enable(e.Element);
                app.ModalPushing += (sender, e) => Enable(e.Modal);
            }
            var root = mainPage();
            if (root == null)
                return false;
            // The ToList makes Enable run on the root and on every modal page before Contains
            // looks at the results. DrawRows is called before the ||, so it always runs.
            bool enabled = new[] { root }.Concat(root.Navigation.ModalStack).Select(Enable).ToList().Contains(true);
            return DrawRows() || enabled;
        }

        static bool Enable(Element element)
        {
            var pages = new[] { element }.Concat(element.Descendants()).OfType<Page>().Where(p => !p.IsPlatformEnabled).ToList();
            pages.ForEach(p => p.IsPlatformEnabled = true);
            return pages.Count > 0;
        }

        /// <summary>The shown pages: the top modal page or MainPage, down through the containers.</summary>
        List<Page> Visible()
        {
            var root = mainPage();
            return Chain(root?.Navigation.ModalStack.LastOrDefault() ?? root);
        }

        static List<Page> Chain(Page page)
        {
            var chain = new List<Page>();
            for (; page != null && !chain.Contains(page); page = Inner(page))
                chain.Add(page);
            return chain;
        }

        static Page Inner(Page page) => page is FlyoutPage flyout ? flyout.Detail   // MasterDetailPage too
            : page is NavigationPage navigation ? navigation.CurrentPage
            : page is TabbedPage tabbed ? tabbed.CurrentPage
            : (page as CarouselPage)?.CurrentPage;

        static Page Menu(Page page) => page is FlyoutPage flyout && flyout.IsPresented ? flyout.Flyout : null;

        /// <summary>The screen as text: the visible page, its elements numbered, then notes and the waiting dialog.</summary>
        public string Render() => ui.Invoke(RenderOnUi);

        string RenderOnUi()
        {
            SyncScreen();
            building = new List<Line>();
            nextRowViews = new Dictionary<(Element, object), (DataTemplate, View)>();
            var text = new StringBuilder();
            var root = mainPage();
            var chain = Visible();
            if (root == null)
                text.AppendLine("== (no page)");
            else
                text.AppendLine($"== {chain.Last().GetType().Name} \"{chain.Last().Title}\""
                    + (root.Navigation.ModalStack.Count > 0 ? " (modal)" : "") + (chain.Last().IsBusy ? " (busy)" : ""));
            foreach (var page in chain)
            {
                if (page is FlyoutPage flyout)
                    Add("[menu] " + (flyout.IsPresented ? "close" : "open"), page, 0).Tap = () => flyout.IsPresented = !flyout.IsPresented;
                if (page is TabbedPage tabs)
                    foreach (var child in tabs.Children.ToList())
                        Add($"[tab] {child.Title}" + Badge(child) + (child == tabs.CurrentPage ? " *" : ""), child, 0).Tap
                            = () => tabs.CurrentPage = child;
                foreach (var item in page.ToolbarItems.ToList())
                    Add("[toolbar] " + (item.Text ?? SourceText(item.IconImageSource)), item, 0).Tap = ((IMenuItemController)item).Activate;
            }
            var menu = chain.Select(Menu).FirstOrDefault(m => m != null);
            if (menu != null)
            {
                var menuLeaf = Chain(menu).Last();
                Plain($"-- menu: {menuLeaf.GetType().Name} \"{menuLeaf.Title}\"", 0);
                WalkPage(menuLeaf);
                Plain("-- page", 0);
            }
            if (chain.Count > 0)
                WalkPage(chain.Last());
            foreach (var line in building)
                text.AppendLine(line.Number > 0 ? $"{line.Number,3}. {line.Text}" : "     " + line.Text).Append(line.Extra);
            lock (gate)
            {
                notes.ForEach(n => text.AppendLine(n));
                notes.Clear();
                if (dialogs.Count > 0)
                    text.AppendLine(dialogs[0].Text).AppendLine("    answer: " + dialogs[0].Help
                        + (dialogs.Count > 1 ? $"  ({dialogs.Count - 1} more waiting)" : ""));
            }
            lines = building;
            rowViews = nextRowViews;
            return text.ToString().TrimEnd();
        }

        Line Add(string text, Element element, int depth)
        {
            // Only numbered lines are counted, so the numbers run 1, 2, 3 past plain lines and
            // change whenever the screen changes. A command always refers to the last printed
            // screen.
            var number = building.Count(l => l.Number > 0) + 1;
            var line = new Line { Number = number, Text = new string(' ', 2 * depth) + Short(text), Element = element };
            building.Add(line);
            return line;
        }

        void Plain(string text, int depth) => building.Add(new Line { Text = new string(' ', 2 * depth) + Short(text) });

        void AddTap(string text, Element element, int depth, Action tap, Action hold)
        {
            var line = Add((tap != null ? "[tap] " : "[hold] ") + text + (tap != null && hold != null ? " (hold)" : ""), element, depth);
            line.Tap = tap;
            line.Hold = hold;
        }

        void WalkPage(Page page)
        {
            Walk(NavigationPage.GetTitleView(page), 0, false);
            foreach (var child in page.LogicalChildren.ToList())
                Walk(child, 0, false);
        }

        void Walk(Element e, int depth, bool skipLabels)
        {
            if (e == null || e is VisualElement v && !v.IsVisible)
                return;
            try
            {
                WalkElement(e, depth, skipLabels);
            }
            catch (Exception ex)
            {
                Add($"?? {e.GetType().Name}: {ex.Message}", e, depth);
            }
        }

        void WalkElement(Element e, int depth, bool skipLabels)
        {
            string off = e is VisualElement ve && !ve.IsEnabled ? " (disabled)" : "";
            Action tap = TapOf(e, out var hold);
            switch (e)
            {
                case Label label:
                    if (tap != null || hold != null)
                        AddTap(LabelText(label), label, depth, tap, hold);
                    else if (!skipLabels && LabelText(label).Length > 0)
                        Add(LabelText(label), label, depth);
                    foreach (var span in label.FormattedText?.Spans.ToList() ?? new List<Span>())
                        foreach (var recognizer in span.GestureRecognizers.OfType<TapGestureRecognizer>().Take(1))
                            AddTap(span.Text, label, depth, () => recognizer.SendTapped(label), null);
                    return;
                case Entry entry:
                    var typed = entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text;
                    Add($"[entry] {entry.Placeholder}: {typed}{off}", e, depth)
                        .Type = t => { entry.Text = t; entry.SendCompleted(); };
                    return;
                case Editor editor:
                    Add($"[editor] {editor.Placeholder}: {editor.Text}{off}", e, depth)
                        .Type = t => { editor.Text = t; editor.SendCompleted(); };
                    return;
                case SearchBar search:
                    Add($"[search] {search.Placeholder}: {search.Text}{off}", e, depth)
                        .Type = t => { search.Text = t; search.OnSearchButtonPressed(); };
                    return;
                case Button button:
                    var caption = string.IsNullOrEmpty(button.Text) ? SourceText(button.ImageSource) : button.Text;
                    // A finger presses, lifts, then clicks, as on the phone.
                    Add($"[button] {caption}{off}", e, depth).Tap = () => { button.SendPressed(); button.SendReleased(); button.SendClicked(); };
                    return;
                case ImageButton imageButton:
                    // Only Clicked is sent here, while the Button case above also sends Pressed
                    // and Released as a phone would.
                    Add($"[button] {SourceText(imageButton.Source)}{off}", e, depth).Tap = imageButton.SendClicked;
                    return;
                case Switch toggle:
                    Add($"[switch] {OnOff(toggle.IsToggled)}{off}", e, depth).Tap = () => toggle.IsToggled = !toggle.IsToggled;
                    return;
                case CheckBox check:
                    Add($"[check] {OnOff(check.IsChecked)}{off}", e, depth).Tap = () => check.IsChecked = !check.IsChecked;
                    return;
                case Picker picker:
                    var items = picker.Items.ToList();
                    var selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < items.Count ? items[picker.SelectedIndex] : "";
                    var line = Add($"[picker] {picker.Title}: {selected}{off}", e, depth);
                    // A tap only lists the items in the next render. Do clears expanded on every
                    // command, so the list shows just once.
                    line.Tap = () => expanded = picker;
                    // Item numbers count from 1, so "pick N 2" selects the second item; any other
                    // value throws.
                    line.Pick = s => picker.SelectedIndex = int.TryParse(s, out var k) && k >= 1 && k <= picker.Items.Count
                        ? k - 1 : throw new ArgumentException($"pick a number from 1 to {picker.Items.Count}");
                    if (expanded == picker)
                        line.Extra = string.Concat(items.Select((s, i) => $"         {i + 1}) {Short(s)}\n"));
                    return;
                case DatePicker date:
                    Add($"[date] {date.Date:yyyy-MM-dd}{off}", e, depth).Pick = s => date.Date = DateTime.ParseExact(s,
                        new[] { "yyyy-MM-dd", "d/M/yyyy", "yyyy-MM-dd HH:mm" }, CultureInfo.InvariantCulture, DateTimeStyles.None);
                    return;
                case TimePicker time:
                    Add($"[time] {time.Time:hh\\:mm}{off}", e, depth)
                        .Pick = s => time.Time = TimeSpan.Parse(s, CultureInfo.InvariantCulture);
                    return;
                case WebView web:
                    Add($"[web] {(web.Source as UrlWebViewSource)?.Url}", e, depth);
                    return;
                case ActivityIndicator busy:
                    if (busy.IsRunning)
                        Add("[busy]", e, depth);
                    return;
                case SkiaSharp.Views.Forms.SKCanvasView canvas when canvas.EnableTouchEvents:
                    // A canvas to draw on. As the platform would, the page and its views get renderers
                    // and the page is laid out on the screen, so the canvas has a size.
                    if (canvas.Width <= 0 && Ancestor<Page>(canvas) is Page page)
                    {
                        page.Descendants().OfType<VisualElement>().ToList().ForEach(v => v.IsPlatformEnabled = true);
                        page.Layout(new Rectangle(Point.Zero, Device.Info.ScaledScreenSize));
                        page.ForceLayout();
                    }
                    Add($"[canvas] {canvas.Width:0}x{canvas.Height:0}{off}", e, depth).Draw = points => Stroke(canvas, points);
                    return;
                case ListView list:
                    WalkList(list, depth);
                    return;
                case ItemsView itemsView:
                    WalkItems(itemsView, depth);
                    return;
            }
            if (e.GetType().GetProperty("ItemsSource")?.GetValue(e) is IEnumerable cards
                && e.GetType().GetProperty("ItemTemplate")?.GetValue(e) is DataTemplate cardTemplate)
            {
                // A library's items view (PanCardView's cards): its items drawn from its template.
                foreach (var item in cards.Cast<object>().ToList())
                    Row(Build(e, item, cardTemplate), item, null, "", e, depth);
                return;
            }
            var children = e.LogicalChildren.ToList();
            if (tap != null || hold != null)
            {
                // A tappable card of text is one line; a tappable layout around inputs shows its inside too.
                bool card = !children.Any(Interactive);
                var text = card ? Texts(e) : LabelTexts(e).FirstOrDefault() ?? "";
                AddTap(text.Length > 0 ? text : SourceText(e) is string source ? "image " + source : e.GetType().Name, e, depth, tap, hold);
                if (card)
                    return;
            }
            foreach (var child in children)
                Walk(child, depth, skipLabels);
        }

        void WalkList(ListView list, int depth)
        {
            Walk(list.HeaderElement, depth, false);
            foreach (var (cell, group, index) in Cells(list).ToList())
            {
                if (index < 0 && cell is ViewCell header && Interactive(header.View))
                    Walk(header.View, depth, false);
                else if (index < 0)
                    Plain($"-- {CellText(cell)} --", depth);
                else
                {
                    string mark = (list.SelectedItem != null && Equals(list.SelectedItem, cell.BindingContext) ? " *" : "")
                        + (cell.IsEnabled ? "" : " (disabled)");
                    Row((cell as ViewCell)?.View, cell, () => list.NotifyRowTapped(group, index, cell), mark, cell, depth);
                }
            }
            Walk(list.FooterElement, depth, false);
        }

        /// <summary>A ListView's real cells (index -1: a group header), with their bindings.</summary>
        static IEnumerable<(Cell cell, int group, int index)> Cells(ListView list)
        {
            var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            for (int g = 0; g < (list.IsGroupingEnabled ? items.Count : 1); g++)
            {
                var group = list.IsGroupingEnabled ? items.GetGroup(g) : items;
                if (list.IsGroupingEnabled)
                    yield return (group.HeaderContent, g, -1);
                for (int i = 0; i < group.Count; i++)
                    yield return (group[i], g, i);
            }
        }

        void WalkItems(ItemsView view, int depth)
        {
            var structured = view as StructuredItemsView;
            var grouped = view as GroupableItemsView;
            if (structured != null)
                Content(structured.Header, structured.HeaderTemplate, view, depth);
            var items = view.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            if (items.Count == 0)
                Content(view.EmptyView, view.EmptyViewTemplate, view, depth);
            foreach (var item in items)
            {
                if (grouped?.IsGrouped == true && item is IEnumerable members)
                {
                    if (grouped.GroupHeaderTemplate != null)
                        Content(item, grouped.GroupHeaderTemplate, view, depth);
                    else
                        Plain($"-- {item} --", depth);
                    foreach (var member in members.Cast<object>().ToList())
                        ItemRow(view, member, depth);
                }
                else
                    ItemRow(view, item, depth);
            }
            if (structured != null)
                Content(structured.Footer, structured.FooterTemplate, view, depth);
        }

        void ItemRow(ItemsView view, object item, int depth)
        {
            var selectable = view as SelectableItemsView;
            var carousel = view as Xamarin.Forms.CarouselView;
            bool selected = selectable != null
                && (Equals(selectable.SelectedItem, item) || selectable.SelectedItems?.Contains(item) == true)
                || carousel != null && Equals(carousel.CurrentItem, item);
            Action tap = null;
            if (selectable?.SelectionMode == SelectionMode.Single)
                tap = () => selectable.SelectedItem = item;
            else if (selectable?.SelectionMode == SelectionMode.Multiple)
                tap = () => { if (!selectable.SelectedItems.Remove(item)) selectable.SelectedItems.Add(item); };
            else if (carousel != null)
                tap = () => carousel.CurrentItem = item;
            Row(Build(view, item, view.ItemTemplate), item, tap, selected ? " *" : "", view, depth);
        }

        /// <summary>One row on one line (its labels), then the tappable things inside it.</summary>
        void Row(View view, object item, Action rowTap, string mark, Element owner, int depth)
        {
            if (view != null && !view.IsVisible)
                return;
            Action hold = null;
            var own = view == null ? null : TapOf(view, out hold);
            var text = view != null ? Texts(view) : item is Cell cell ? CellText(cell) : "";
            var caption = text.Length > 0 ? text : (item as Cell)?.BindingContext ?? item;
            var line = Add("[row] " + caption + mark, (Element)view ?? owner, depth);
            line.Tap = own ?? rowTap;   // a gesture on the row's root takes the tap, as on the phone
            line.Hold = hold;
            foreach (var child in view?.LogicalChildren.ToList() ?? new List<Element>())
                Walk(child, depth + 1, true);
        }

        /// <summary>A header, footer or empty view: a view, a template for an object, or plain text.</summary>
        void Content(object content, DataTemplate template, Element owner, int depth)
        {
            var view = template != null ? Build(owner, content, template) : content as View;
            if (view != null)
                Walk(view, depth, false);
            else if (content != null)
                Add(content.ToString(), owner, depth);
        }

        /// <summary>An item's view from its template, kept from render to render while the item is shown.</summary>
        View Build(Element owner, object item, DataTemplate template)
        {
            if (template is DataTemplateSelector selector)
                template = selector.SelectTemplate(item, owner);
            if (template == null)
                return null;
            var key = (owner, item);
            // A view is reused only when the same template is chosen for the same owner and item.
            // A row that is not built in a render is dropped when nextRowViews replaces rowViews,
            // so it comes back as a fresh view.
            if (!rowViews.TryGetValue(key, out var built) || built.Item1 != template)
            {
                var content = template.CreateContent();
                var view = content as View ?? (content as ViewCell)?.View;
                if (view == null)
                    return null;
                view.Parent = owner;
                view.BindingContext = item;
                built = (template, view);
            }
            nextRowViews[key] = built;
            return built.Item2;
        }

        /// <summary>What a tap does: a TapGestureRecognizer, or an effect's TappedCommand; hold: the effect's Command.</summary>
        static Action TapOf(Element e, out Action hold)
        {
            hold = null;
            Action tap = null;
            if (e is View view)
            {
                var taps = view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                var single = taps.Where(t => t.NumberOfTapsRequired <= 1).ToList();
                // Unlike a phone, a recognizer that needs two or more taps still fires on one tap,
                // but only the first such recognizer and only when there is no single-tap one.
                if (single.Count == 0)
                    single = taps.Take(1).ToList();
                if (single.Count > 0)
                    tap = () => single.ForEach(t => t.SendTapped(view));
            }
            foreach (var effect in e.Effects.OfType<RoutingEffect>())
            {
                tap = tap ?? EffectCommand(e, effect.GetType(), "TappedCommand");
                hold = hold ?? EffectCommand(e, effect.GetType(), "Command");
            }
            return tap;
        }

        /// <summary>The command an effect attaches (like the app's TappedAndLongTappedEffect), run with its parameter.</summary>
        static Action EffectCommand(Element e, Type effect, string name)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;
            var property = effect.GetField(name + "Property", flags)?.GetValue(null) as BindableProperty;
            var parameter = effect.GetField(name + "ParameterProperty", flags)?.GetValue(null) as BindableProperty;
            if (property == null || !(e.GetValue(property) is ICommand))
                return null;
            return () =>
            {
                var value = parameter != null ? e.GetValue(parameter) : null;
                if (e.GetValue(property) is ICommand command && command.CanExecute(value))
                    command.Execute(value);
            };
        }

        /// <summary>Whether a person can do something with the element or with something inside it.</summary>
        static bool Interactive(Element e)
        {
            if (e == null || e is VisualElement v && !v.IsVisible)
                return false;
            return e is InputView || e is Button || e is ImageButton || e is Switch || e is CheckBox || e is Picker || e is DatePicker
                || e is TimePicker || e is ListView || e is ItemsView || TapOf(e, out var hold) != null || hold != null
                || e is Label l && l.FormattedText?.Spans.Any(s => s.GestureRecognizers.Count > 0) == true
                || e.LogicalChildren.Any(Interactive);
        }

        /// <summary>The visible labels inside an element, joined.</summary>
        static string Texts(Element e) => Short(string.Join(" | ", LabelTexts(e)));

        static IEnumerable<string> LabelTexts(Element e)
        {
            if (e == null || e is VisualElement v && !v.IsVisible)
                return Enumerable.Empty<string>();
            if (e is Label label)
                return new[] { LabelText(label) }.Where(t => t.Length > 0);
            return e.LogicalChildren.ToList().SelectMany(LabelTexts);
        }

        static string LabelText(Label label)
        {
            var text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
            // Tags become spaces before entities are decoded, and Short then collapses the spaces.
            if (label.TextType == TextType.Html && text != null)
                text = WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", " "));
            return Short(text);
        }

        static string CellText(Cell cell) => cell is ViewCell viewCell ? Texts(viewCell.View)
            : cell is TextCell textCell ? Join(" | ", textCell.Text, textCell.Detail) : cell?.BindingContext?.ToString() ?? "";

        /// <summary>An image source as short text: the file name, the last part of the address, the glyph.</summary>
        static string SourceText(object element)
        {
            var property = element?.GetType().GetProperties()
                .FirstOrDefault(p => p.Name == "Source" && typeof(ImageSource).IsAssignableFrom(p.PropertyType));
            var source = element as ImageSource ?? property?.GetValue(element) as ImageSource;
            switch (source)
            {
                case null: return null;
                case FileImageSource file: return file.File;
                case UriImageSource uri: return uri.Uri?.Segments.LastOrDefault() ?? "";
                case FontImageSource font: return "icon " + font.Glyph;
                default: return source.GetType().Name;
            }
        }

        static string OnOff(bool on) => on ? "on" : "off";

        static string Join(string separator, params string[] parts)
            => string.Join(separator, parts.Where(p => !string.IsNullOrWhiteSpace(p)));

        static string Short(string text)
        {
            text = Regex.Replace(text ?? "", @"\s+", " ").Trim();
            // Any run of whitespace becomes one space. A text longer than 100 characters keeps its
            // first 99 plus "…", so every line stays at most 100 characters.
            return text.Length > 100 ? text.Substring(0, 99) + "…" : text;
        }
    }
}
