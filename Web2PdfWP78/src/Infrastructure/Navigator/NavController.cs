/*
 * Maps page names to XAML URIs and drives the root PhoneApplicationFrame, optionally adding query
 * strings and callbacks hooked to its Navigated event. The callbacks are held in instance fields,
 * so each new call replaces the pending one. Every navigation method returns silently while the
 * root visual is not yet a PhoneApplicationFrame, which App sets only after its first navigation.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Web2Pdf.WP78.Infrastructure.Navigator
{
    public class NavController
    {
        public enum Pages
        {
            AddAccount
        }

        #region Singleton impl
        private static NavController _current;
        /// <summary>
        /// Creates the shared instance lazily on first access.
        /// </summary>
        public static NavController Current
        {
            get { return _current ?? (_current = new NavController());}
        }
        #endregion

        public static void ExecuteOnUIThread(Action action)
        {
            // BeginInvoke queues the action and returns at once; the action runs later on the UI
            // thread.
            Deployment.Current.Dispatcher.BeginInvoke(action);
        }

        public static IDictionary<string, object> Parameters { get; set; }

        /// <summary>
        /// Static, and filled by the constructor, which the Current property calls once.
        /// </summary>
        private static readonly Dictionary<Pages, Uri> RegisteredViews = new Dictionary<Pages, Uri>();
        
       
        public NavController()
        {            
            RegisteredViews.Add(Pages.AddAccount, new Uri("/Views/Login.xaml", UriKind.Relative));
        }

        public void NavigateTo(Pages navigationTarget)
        {
            var frame = Application.Current.RootVisual as PhoneApplicationFrame;
            if (frame != null)
                frame.Navigate(RegisteredViews[navigationTarget]);
        }

        public void NavigateTo(Pages navigationTarget, string urlParams)
        {
            var frame = Application.Current.RootVisual as PhoneApplicationFrame;
            // Example: AddAccount with "id=5" gives "/Views/Login.xaml?id=5".
            string param = string.Format("{0}?{1}", RegisteredViews[navigationTarget], urlParams);
            if (frame != null)
                frame.Navigate(new Uri(param, UriKind.RelativeOrAbsolute));
        }

        
        private Action<NavigationEventArgs> _navigationMethod;

        public void NavigateTo(Pages navigationTarget, Action<NavigationEventArgs> onNavigated)
        {
            var frame = Application.Current.RootVisual as PhoneApplicationFrame;

            if (frame == null) return;

            _navigationMethod = onNavigated;
            frame.Navigated += RootNavigated;
            frame.Navigate(RegisteredViews[navigationTarget]);

        }

        /// <summary>
        /// Runs the callback on every navigation of the frame, forward or back. It unhooks itself
        /// only after a back navigation, so the callback also sees the forward arrival at the
        /// target page.
        /// </summary>
        private void RootNavigated(object sender, NavigationEventArgs e)
        {
            if (_navigationMethod == null) return;
            _navigationMethod(e);
            if (e.NavigationMode != NavigationMode.Back) return;
            var currentFrame = (PhoneApplicationFrame)Application.Current.RootVisual;
            currentFrame.Navigated -= RootNavigated;
        }

        private Action _backMethod;

        public void NavigateTo(Pages navigationTarget, string urlParams,Action onBack)
        {
            var frame = Application.Current.RootVisual as PhoneApplicationFrame;

            if (frame == null) return;

            _backMethod = onBack;

            // Removing the handler before adding it keeps a single subscription when this method
            // is called again before the back navigation happens.
            frame.Navigated -= RootNavigateBack;
            frame.Navigated += RootNavigateBack;
            // A null query string navigates to the bare page URI; otherwise the query is appended
            // after '?'.
            var target = urlParams == null ? RegisteredViews[navigationTarget] : new Uri(string.Format("{0}?{1}", RegisteredViews[navigationTarget],urlParams), UriKind.RelativeOrAbsolute);
            frame.Navigate(target);
        }

        public void NavigateTo(Pages navigationTarget, Action onBack)
        {
            NavigateTo(navigationTarget,null, onBack);
        }

        /// <summary>
        /// Ignores forward navigations. On the first back navigation it runs the callback once and
        /// clears it, and the handler stays subscribed but does nothing until the next call.
        /// </summary>
        private void RootNavigateBack(object sender, NavigationEventArgs e)
        {
            if (_backMethod == null) return;
            if (e.NavigationMode != NavigationMode.Back) return;
            _backMethod();
            _backMethod = null;

        }


        public void NavigateToBack()
        {
            var frame = Application.Current.RootVisual as PhoneApplicationFrame;

            // CanGoBack is false on the first page, where GoBack would throw, so nothing happens
            // then.
            if (frame == null || !frame.CanGoBack) return;

            frame.GoBack();            
        }
    }
}
