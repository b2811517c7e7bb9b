// Stand-in for Microsoft.Phone (the frame, pages, pivot, app bar, progress indicator and tasks): only the
// types and members that the app's code and XAML use. It renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : ContentControl
    {
        public NavigationService NavigationService { get; internal set; }
        public Shell.ApplicationBar ApplicationBar { get; set; }

        protected virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        internal void NavigatedTo(NavigationEventArgs e)
        {
            OnNavigatedTo(e);
        }
    }

    /// <summary>
    /// Creates a page from its .xaml path and keeps the back stack; each navigation runs later on the UI
    /// thread, as on the phone.
    /// </summary>
    public class PhoneApplicationFrame : ContentControl
    {
        private readonly Stack<Tuple<Uri, PhoneApplicationPage>> _backStack = new Stack<Tuple<Uri, PhoneApplicationPage>>();
        private Uri _source;

        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        public bool CanGoBack
        {
            get { return _backStack.Count > 0; }
        }

        public bool Navigate(Uri source)
        {
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                var type = Xaml.PageType(Application.Current.GetType().Assembly, source.OriginalString);
                if (type == null)
                {
                    if (NavigationFailed != null) NavigationFailed(this, new NavigationFailedEventArgs { Uri = source });
                    return;
                }
                if (Content != null) _backStack.Push(Tuple.Create(_source, (PhoneApplicationPage)Content));
                Show(source, (PhoneApplicationPage)Activator.CreateInstance(type), NavigationMode.New);
            });
            return true;
        }

        public void GoBack()
        {
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                var previous = _backStack.Pop();
                Show(previous.Item1, previous.Item2, NavigationMode.Back);
            });
        }

        private void Show(Uri source, PhoneApplicationPage page, NavigationMode mode)
        {
            _source = source;
            Content = page;
            page.NavigationService = new NavigationService(this);
            var e = new NavigationEventArgs(source, mode);
            if (Navigated != null) Navigated(this, e);
            page.NavigatedTo(e);
            Deployment.Current.Dispatcher.BeginInvoke(page.RaiseLoaded);
        }
    }

    public class Pivot : ItemsControl
    {
        private int _selectedIndex;

        /// <summary>
        /// Raised with empty event args here, where Silverlight's SelectionChangedEventArgs carry
        /// the added and removed items.
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged;

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (_selectedIndex == value) return;
                _selectedIndex = value;
                if (SelectionChanged != null) SelectionChanged(this, new SelectionChangedEventArgs());
            }
        }
    }

    public class PivotItem : ContentControl
    {
    }
}

namespace Microsoft.Phone.Shell
{
    public class ApplicationBar
    {
        public IList Buttons { get; } = new List<object>();
        public IList MenuItems { get; } = new List<object>();
        /// <summary>
        /// Starts at 0 here, while the phone's app bar starts fully opaque at 1.
        /// </summary>
        public double Opacity { get; set; }
        public bool IsVisible { get; set; } = true;
    }

    public class ApplicationBarMenuItem
    {
        public ApplicationBarMenuItem(string text)
        {
            Text = text;
        }

        public string Text { get; set; }
        public event EventHandler Click;

        internal void RaiseClick()
        {
            if (Click != null) Click(this, EventArgs.Empty);
        }
    }

    public class ApplicationBarIconButton : ApplicationBarMenuItem
    {
        /// <summary>
        /// The icon address is ignored and Text stays null until it is set, while the phone's
        /// button keeps the address as its IconUri.
        /// </summary>
        public ApplicationBarIconButton(Uri iconUri)
            : base(null)
        {
        }
    }

    public class ProgressIndicator
    {
        public bool IsVisible { get; set; }
        public bool IsIndeterminate { get; set; }
        public string Text { get; set; }
    }

    /// <summary>
    /// The device shows the progress indicator as it is set and cleared.
    /// </summary>
    public static class SystemTray
    {
        private static ProgressIndicator _progressIndicator;

        public static ProgressIndicator ProgressIndicator
        {
            get { return _progressIndicator; }
            set
            {
                _progressIndicator = value;
                Screen.Out.WriteLine(value == null ? "progress cleared" : "progress: " + value.Text);
            }
        }
    }

    public enum IdleDetectionMode
    {
        Enabled,
        Disabled
    }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }
        public IdleDetectionMode UserIdleDetectionMode { get; set; }
        public event EventHandler<LaunchingEventArgs> Launching;
        /// <summary>
        /// Nothing in this class raises Activated, so its handlers never run here, while the phone
        /// raises it when the app comes back after being deactivated.
        /// </summary>
        public event EventHandler<ActivatedEventArgs> Activated;

        internal void RaiseLaunching()
        {
            if (Launching != null) Launching(this, new LaunchingEventArgs());
        }
    }
}

namespace Microsoft.Phone.Tasks
{
    /// <summary>
    /// The phone's browser: the device shows the address that it opens.
    /// </summary>
    public class WebBrowserTask
    {
        public Uri Uri { get; set; }

        public void Show()
        {
            Screen.Out.WriteLine("browser: " + Uri);
        }
    }
}
