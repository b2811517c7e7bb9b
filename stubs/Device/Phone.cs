// The device of the phone stand-in, and the start command's host: it starts the app as the phone does,
// shows the current page as text and takes what a person does on the phone, one command a line (README).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Telerik.Windows.Controls;
using Web2Pdf.WP78;

namespace Web2Pdf.Device
{
    public static class Phone
    {
        // HTTP requests in flight, seen through System.Net.Http's diagnostics.
        private static int _requests;
        // Pool threads at work before the app started.
        private static int _idleWorkers;

        public static void Main()
        {
            Run(Console.In, Console.Out);
        }

        /// <summary>
        /// Starts the app, then runs each command once the app has gone quiet, and shows the page after it.
        /// </summary>
        public static void Run(TextReader input, TextWriter output)
        {
            output = TextWriter.Synchronized(output);
            _idleWorkers = Workers();
            Screen.Out = output;
            DiagnosticListener.AllListeners.Subscribe(new Observer<DiagnosticListener>(listener =>
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                    listener.Subscribe(new Observer<KeyValuePair<string, object>>(Count));
            }));
            var dispatcher = Deployment.Current.Dispatcher;
            var ui = new Thread(dispatcher.Run) { IsBackground = true };
            ui.Start();
            App app = null;
            dispatcher.BeginInvoke(() =>
            {
                app = new App();
                app.RootFrame.Navigated += (sender, e) => output.WriteLine("-- " + e.Uri);
                PhoneApplicationService.Current.RaiseLaunching();
                app.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
            });
            var alive = WaitQuiet(ui, dispatcher);
            if (alive) Show(app, output);
            string line;
            while (alive && (line = input.ReadLine()) != null)
            {
                if (line.Trim().Length == 0) continue;
                output.WriteLine("> " + line);
                var command = line.Trim();
                dispatcher.BeginInvoke(() => Do(app, command, output));
                alive = WaitQuiet(ui, dispatcher);
                if (alive) Show(app, output);
            }
            if (!ui.IsAlive) output.WriteLine(dispatcher.Ended == null ? "app closed" : "app ended: " + dispatcher.Ended.Message);
            dispatcher.Stop();
        }

        private static void Count(KeyValuePair<string, object> e)
        {
            if (e.Key == "System.Net.Http.HttpRequestOut.Start") Interlocked.Increment(ref _requests);
            if (e.Key == "System.Net.Http.HttpRequestOut.Stop") Interlocked.Decrement(ref _requests);
        }

        private static int Workers()
        {
            int available, max, io;
            ThreadPool.GetAvailableThreads(out available, out io);
            ThreadPool.GetMaxThreads(out max, out io);
            return max - available;
        }

        /// <summary>
        /// Waits until the UI thread has nothing to do, no request is out and no pool thread is at the app's
        /// work; false once the app has ended.
        /// </summary>
        private static bool WaitQuiet(Thread ui, System.Windows.Threading.Dispatcher dispatcher)
        {
            var deadline = DateTime.Now.AddSeconds(30);
            for (var calm = 0; calm < 10 && ui.IsAlive && DateTime.Now < deadline; )
            {
                Thread.Sleep(20);
                calm = dispatcher.IsIdle && Volatile.Read(ref _requests) == 0 && Workers() <= _idleWorkers ? calm + 1 : 0;
            }
            return ui.IsAlive;
        }

        /// <summary>
        /// What a person can type into, tick or tap, numbered in the order shown: an element, or a list and one
        /// of its items.
        /// </summary>
        private static List<Tuple<object, object>> Targets(PhoneApplicationPage page)
        {
            var targets = new List<Tuple<object, object>>();
            foreach (var e in Xaml.Tree(page, true))
            {
                if (e is TextBox || e is CheckBox || e is Button) targets.Add(Tuple.Create(e, (object)null));
                var list = e as RadDataBoundListBox;
                if (list != null && list.ItemsSource != null)
                    targets.AddRange(list.ItemsSource.Cast<object>().Select(item => Tuple.Create(e, item)));
            }
            return targets;
        }

        private static void Show(App app, TextWriter output)
        {
            var page = app.RootFrame.Content as PhoneApplicationPage;
            if (page == null) return;
            var targets = Targets(page);
            output.WriteLine("[" + page.GetType().Name + "]");
            foreach (var e in Xaml.Tree(page, true))
            {
                var n = targets.FindIndex(t => t.Item1 == e) + 1;
                if (e is TextBlock) output.WriteLine("   " + ((TextBlock)e).Text);
                if (e is TextBox) output.WriteLine(n + ". text box: " + ((TextBox)e).Text);
                if (e is CheckBox) output.WriteLine(n + ". check box: [" + (((CheckBox)e).IsChecked == true ? "x" : " ") + "] " + ((CheckBox)e).Content);
                if (e is Button) output.WriteLine(n + ". button: " + ((Button)e).Content);
                if (e is PivotItem) output.WriteLine("pivot item: " + ((PivotItem)e).Name);
                var list = e as RadDataBoundListBox;
                if (list == null) continue;
                var items = targets.Where(t => t.Item1 == e).ToList();
                if (items.Count == 0) output.WriteLine("   (no items)");
                foreach (var t in items)
                    output.WriteLine((targets.IndexOf(t) + 1) + ". " + (list.IsCheckModeActive ? (list.CheckedItems.Contains(t.Item2) ? "[x] " : "[ ] ") : "") +
                                     (list.DisplayMemberPath == null ? t.Item2 : t.Item2.GetType().GetProperty(list.DisplayMemberPath).GetValue(t.Item2)));
            }
            var bar = page.ApplicationBar;
            if (bar != null && bar.IsVisible)
                output.WriteLine("app bar: " + string.Join(" | ", bar.Buttons.Cast<ApplicationBarMenuItem>().Select(b => b.Text)) +
                                 (bar.MenuItems.Count > 0 ? " ... " + string.Join(" | ", bar.MenuItems.Cast<ApplicationBarMenuItem>().Select(b => b.Text)) : ""));
            if (SystemTray.ProgressIndicator != null && SystemTray.ProgressIndicator.IsVisible)
                output.WriteLine("progress: " + SystemTray.ProgressIndicator.Text);
        }

        /// <summary>
        /// type N TEXT, tick N, tap N, bar TEXT (an app-bar button or menu item), swipe, back.
        /// </summary>
        private static void Do(App app, string command, TextWriter output)
        {
            var words = command.Split(new[] { ' ' }, 3);
            var page = (PhoneApplicationPage)app.RootFrame.Content;
            var targets = Targets(page);
            int n;
            var target = words.Length > 1 && int.TryParse(words[1], out n) && n > 0 && n <= targets.Count ? targets[n - 1] : null;
            var list = target == null ? null : target.Item1 as RadDataBoundListBox;
            switch (words[0])
            {
                case "type":
                    if (!(target != null && target.Item1 is TextBox)) break;
                    FocusManager.Focus(target.Item1);
                    ((TextBox)target.Item1).Text = words.Length > 2 ? words[2] : "";
                    return;
                case "tick":
                    if (target != null && target.Item1 is CheckBox)
                    {
                        FocusManager.Focus(target.Item1);
                        ((CheckBox)target.Item1).IsChecked = ((CheckBox)target.Item1).IsChecked != true;
                        return;
                    }
                    if (list == null || !list.IsCheckModeActive) break;
                    if (!list.CheckedItems.Remove(target.Item2)) list.CheckedItems.Add(target.Item2);
                    return;
                case "tap":
                    if (target != null && target.Item1 is Button)
                    {
                        FocusManager.Focus(target.Item1);
                        ((Button)target.Item1).Tap();
                        return;
                    }
                    if (list == null) break;
                    list.Tap(target.Item2);
                    return;
                case "bar":
                    var bar = page.ApplicationBar;
                    var item = bar == null || !bar.IsVisible || words.Length < 2 ? null
                        : bar.Buttons.Cast<ApplicationBarMenuItem>().Concat(bar.MenuItems.Cast<ApplicationBarMenuItem>())
                              .FirstOrDefault(b => string.Equals(b.Text, command.Substring(4).Trim(), StringComparison.OrdinalIgnoreCase));
                    if (item == null) break;
                    item.RaiseClick();
                    return;
                case "swipe":
                    var pivot = Xaml.Tree(page, true).OfType<Pivot>().FirstOrDefault();
                    if (pivot == null) break;
                    pivot.SelectedIndex = (pivot.SelectedIndex + 1) % pivot.Items.Count;
                    return;
                case "back":
                    if (app.RootFrame.CanGoBack) app.RootFrame.GoBack();
                    else Deployment.Current.Dispatcher.Stop();
                    return;
            }
            output.WriteLine("nothing to do: " + command);
        }

        private class Observer<T> : IObserver<T>
        {
            private readonly Action<T> _next;

            public Observer(Action<T> next)
            {
                _next = next;
            }

            public void OnNext(T value)
            {
                _next(value);
            }

            public void OnError(Exception error)
            {
            }

            public void OnCompleted()
            {
            }
        }
    }
}
