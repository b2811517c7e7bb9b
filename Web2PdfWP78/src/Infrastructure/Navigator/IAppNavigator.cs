/*
 * Declares the navigation used by view models: shared page parameters, add-account and back
 * navigation, and a progress indicator shown with text or hidden.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Web2Pdf.WP78.Infrastructure.Navigator
{
    public interface IAppNavigator
    {
        IDictionary<string, object> Parameters { get; set; }
        void GotoAddAccount(Action<NavigationEventArgs> onBack);
        void GotoBack();
        void ActiveProgress(string text);
        void InactiveProgress();
    }
}
