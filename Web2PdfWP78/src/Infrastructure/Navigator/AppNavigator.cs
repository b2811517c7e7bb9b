/*
 * Implements the app's navigation and progress interface by handing work to NavController.
 * Parameters live in NavController's static dictionary, and page moves go through its shared
 * instance. The system-tray progress indicator is set or cleared on the UI thread, so callers on
 * background threads can use it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Navigation;
using Microsoft.Phone.Shell;

namespace Web2Pdf.WP78.Infrastructure.Navigator
{
    public class AppNavigator : IAppNavigator
    {
        #region Implementation of IAppNavigator

        public IDictionary<string, object> Parameters
        {
            get
            {
                return NavController.Parameters;
            }
            set
            {
                NavController.Parameters = value;
            }
        }


        /// <summary>
        /// NavController runs this callback on each later navigation of the root frame, including
        /// the forward arrival, and stops after the first back navigation.
        /// </summary>
        public void GotoAddAccount(Action<NavigationEventArgs> onBack)
        {
            NavController.Current.NavigateTo(NavController.Pages.AddAccount, onBack);
        }

        public void GotoBack()
        {
            NavController.Current.NavigateToBack();
        }

        #endregion

        #region Implementation of IProgessable

        public void ActiveProgress(string text)
        {
            // A new indeterminate indicator is built each time inside the queued action, so it is
            // created on the UI thread.
            Action action = delegate
                            {
                                var t = new ProgressIndicator
                                            {
                                                IsVisible = true,
                                                IsIndeterminate = true,
                                                Text = text
                                            };
                                SystemTray.ProgressIndicator = t;
                            };
            NavController.ExecuteOnUIThread(action);
        }


        public void InactiveProgress()
        {
            // Clearing also goes through the dispatcher, so it runs after ActiveProgress actions
            // already queued.
            NavController.ExecuteOnUIThread(() => SystemTray.ProgressIndicator = null);
        }

        #endregion
    }
}
