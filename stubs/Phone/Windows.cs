// Stand-in for the Silverlight runtime of Windows Phone 7.8 (System.Windows): only the types and members that
// the app's code and XAML use. It renders nothing; it lets the app's code run on a UI thread of its own.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Data;
using System.Windows.Threading;

namespace System.Windows
{
    public class DependencyProperty
    {
        internal readonly string Name;

        internal DependencyProperty(string name)
        {
            Name = name;
        }
    }

    public class UIElement
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs
    {
    }

    public class FrameworkElement : UIElement
    {
        private object _dataContext;
        internal readonly Dictionary<string, BindingExpression> Bindings = new Dictionary<string, BindingExpression>();

        public FrameworkElement Parent { get; internal set; }
        public string Name { get; set; }
        public event RoutedEventHandler Loaded;

        /// <summary>
        /// Inherited from the parent until set here.
        /// </summary>
        public object DataContext
        {
            get { return _dataContext ?? (Parent == null ? null : Parent.DataContext); }
            // Setting the value refreshes no binding here, while in Silverlight a new DataContext
            // makes the bindings of the element and of the children that inherit it read again.
            set { _dataContext = value; }
        }

        public BindingExpression GetBindingExpression(DependencyProperty dp)
        {
            BindingExpression expression;
            return Bindings.TryGetValue(dp.Name, out expression) ? expression : null;
        }

        public object FindName(string name)
        {
            foreach (var element in Xaml.Tree(this))
                if (element is FrameworkElement && ((FrameworkElement)element).Name == name) return element;
            return null;
        }

        internal void RaiseLoaded()
        {
            if (Loaded != null) Loaded(this, new RoutedEventArgs());
        }

        /// <summary>
        /// A two-way binding takes a change of its target at once; a text box's text, which does not call
        /// this, waits for the box to lose focus.
        /// </summary>
        protected void Changed(string property)
        {
            BindingExpression expression;
            if (Bindings.TryGetValue(property, out expression)) expression.UpdateSource();
        }
    }

    public class ResourceDictionary : Dictionary<object, object>
    {
    }

    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public Exception ExceptionObject { get; internal set; }
        public bool Handled { get; set; }
    }

    public class Application
    {
        public static Application Current { get; private set; }

        public Application()
        {
            Current = this;
        }

        public UIElement RootVisual { get; set; }
        public ResourceDictionary Resources { get; } = new ResourceDictionary();
        public IList ApplicationLifetimeObjects { get; } = new List<object>();
        public SilverlightHost Host { get; } = new SilverlightHost();
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            Xaml.Load(component, resourceLocator);
        }

        /// <summary>
        /// True when a handler marked the exception handled; otherwise it ends the app, as on the phone.
        /// </summary>
        internal bool Handle(Exception exception)
        {
            var args = new ApplicationUnhandledExceptionEventArgs { ExceptionObject = exception };
            if (UnhandledException != null) UnhandledException(this, args);
            return args.Handled;
        }
    }

    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();
        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    public enum MessageBoxButton
    {
        OK,
        OKCancel
    }

    public enum MessageBoxResult
    {
        OK,
        Cancel
    }

    public static class MessageBox
    {
        /// <summary>
        /// The device shows the box; the person reads it and answers OK.
        /// </summary>
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Screen.Out.WriteLine("message box: " + caption + ": " + messageBoxText + " [" + button + "]");
            // Returns OK at once for either button, so an OKCancel box never gives Cancel, while
            // on the phone Show blocks until the person answers.
            return MessageBoxResult.OK;
        }
    }

    /// <summary>
    /// Where the device shows what the phone shows at once: message boxes, progress and the browser.
    /// </summary>
    internal static class Screen
    {
        internal static TextWriter Out = TextWriter.Null;
    }
}

namespace System.Windows.Threading
{
    /// <summary>
    /// The UI thread: a queue run by one thread, with a SynchronizationContext, so that an await on the UI
    /// thread comes back to it.
    /// </summary>
    public class Dispatcher
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private int _pending;

        internal bool IsIdle { get { return Volatile.Read(ref _pending) == 0; } }
        internal Exception Ended { get; private set; }

        /// <summary>
        /// Returns nothing here, while Silverlight's BeginInvoke returns a DispatcherOperation.
        /// </summary>
        public void BeginInvoke(Action a)
        {
            Interlocked.Increment(ref _pending);
            try
            {
                _queue.Add(a);
            }
            catch (InvalidOperationException)
            {
                // The app has ended; nothing runs any more.
            }
        }

        /// <summary>
        /// Makes the calling thread the UI thread until the app ends, by an unhandled exception or Stop.
        /// </summary>
        internal void Run()
        {
            SynchronizationContext.SetSynchronizationContext(new UiContext(this));
            foreach (var action in _queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    if (Application.Current == null || !Application.Current.Handle(e))
                    {
                        Ended = e;
                        Stop();
                    }
                }
                finally
                {
                    Interlocked.Decrement(ref _pending);
                }
                // An app that has ended runs nothing more.
                if (_queue.IsAddingCompleted) return;
            }
        }

        internal void Stop()
        {
            _queue.CompleteAdding();
        }

        private class UiContext : SynchronizationContext
        {
            private readonly Dispatcher _dispatcher;

            public UiContext(Dispatcher dispatcher)
            {
                _dispatcher = dispatcher;
            }

            /// <summary>
            /// Only Post is overridden, so Send falls through to the base SynchronizationContext,
            /// which runs the callback at once on the calling thread rather than on the UI thread,
            /// as Silverlight's dispatcher context would.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state)
            {
                _dispatcher.BeginInvoke(() => d(state));
            }
        }
    }
}

namespace System.Windows.Input
{
    public static class FocusManager
    {
        private static object _focused;

        public static object GetFocusedElement()
        {
            return _focused;
        }

        /// <summary>
        /// A text box that loses focus pushes its text into its binding's source.
        /// </summary>
        internal static void Focus(object element)
        {
            var box = _focused as Controls.TextBox;
            var expression = box == null || box == element ? null : box.GetBindingExpression(Controls.TextBox.TextProperty);
            if (expression != null) expression.UpdateSource();
            _focused = element;
        }
    }
}

namespace System.Windows.Navigation
{
    public enum NavigationMode
    {
        New,
        Back
    }

    public class NavigationEventArgs : EventArgs
    {
        internal NavigationEventArgs(Uri uri, NavigationMode mode)
        {
            Uri = uri;
            NavigationMode = mode;
        }

        public Uri Uri { get; private set; }
        public NavigationMode NavigationMode { get; private set; }
    }

    public class NavigationFailedEventArgs : EventArgs
    {
        public Uri Uri { get; internal set; }
    }

    public class NavigationService
    {
        private readonly Microsoft.Phone.Controls.PhoneApplicationFrame _frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame)
        {
            _frame = frame;
        }

        public bool Navigate(Uri source)
        {
            return _frame.Navigate(source);
        }
    }
}

namespace System.Windows.Data
{
    /// <summary>
    /// A binding at work: it follows INotifyPropertyChanged along its path and, two-way, writes back.
    /// </summary>
    public class BindingExpression
    {
        private readonly FrameworkElement _target;
        private readonly PropertyInfo _property;
        private readonly string[] _path;
        private readonly object _source;
        private readonly bool _twoWay;
        private readonly List<INotifyPropertyChanged> _watched = new List<INotifyPropertyChanged>();
        private bool _updating;

        internal BindingExpression(FrameworkElement target, PropertyInfo property, string path, object source, bool twoWay)
        {
            _target = target;
            _property = property;
            _path = path.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            _source = source;
            _twoWay = twoWay;
            target.Bindings[property.Name] = this;
        }

        /// <summary>
        /// Reads the source along the path into the target.
        /// </summary>
        internal void Refresh()
        {
            foreach (var watched in _watched) watched.PropertyChanged -= OnSourceChanged;
            _watched.Clear();
            object owner;
            var value = Resolve(out owner);
            _updating = true;
            try
            {
                _property.SetValue(_target, Xaml.Convert(value, _property.PropertyType));
            }
            finally
            {
                _updating = false;
            }
        }

        public void UpdateSource()
        {
            object owner;
            Resolve(out owner);
            if (!_twoWay || _updating || owner == null || _path.Length == 0) return;
            var property = owner.GetType().GetProperty(_path[_path.Length - 1]);
            property.SetValue(owner, Xaml.Convert(_property.GetValue(_target), property.PropertyType));
        }

        private object Resolve(out object owner)
        {
            var value = _source ?? (_property.Name == "DataContext"
                                        ? (_target.Parent == null ? null : _target.Parent.DataContext)
                                        : _target.DataContext);
            owner = null;
            foreach (var part in _path)
            {
                if (value == null) return null;
                var notifying = value as INotifyPropertyChanged;
                if (notifying != null && !_watched.Contains(notifying))
                {
                    notifying.PropertyChanged += OnSourceChanged;
                    _watched.Add(notifying);
                }
                owner = value;
                var property = value.GetType().GetProperty(part, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
                value = property == null ? null : property.GetValue(value);
            }
            return value;
        }

        private void OnSourceChanged(object sender, PropertyChangedEventArgs e)
        {
            Refresh();
        }
    }
}

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class Panel : FrameworkElement
    {
        /// <summary>
        /// A plain list, so adding a child here does not set the child's Parent, while
        /// Silverlight's Children makes the panel the parent of each child added.
        /// </summary>
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class TextBox : Control
    {
        public static readonly DependencyProperty TextProperty = new DependencyProperty("Text");

        /// <summary>
        /// A plain property, so setting it raises no TextChanged, unlike Silverlight's TextBox.
        /// </summary>
        public string Text { get; set; }
    }

    public class CheckBox : ContentControl
    {
        private bool? _isChecked = false;

        public bool? IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                // Only a binding on IsChecked is updated, while Silverlight's CheckBox also raises
                // Checked or Unchecked.
                Changed("IsChecked");
            }
        }
    }

    public class Button : ContentControl
    {
        public System.Windows.Input.ICommand Command { get; set; }
        public event RoutedEventHandler Click;

        internal void Tap()
        {
            if (Click != null) Click(this, new RoutedEventArgs());
            if (Command != null && Command.CanExecute(null)) Command.Execute(null);
        }
    }

    public class ItemsControl : Control
    {
        /// <summary>
        /// Items and ItemsSource are kept apart here, while in Silverlight Items shows the
        /// ItemsSource's items once it is set, and setting ItemsSource while Items holds items
        /// throws.
        /// </summary>
        public List<object> Items { get; } = new List<object>();
        public IEnumerable ItemsSource { get; set; }
        public string DisplayMemberPath { get; set; }
    }

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}
