/*
 * Code-behind for a page whose view model comes from the DataContext set in XAML. Its application
 * bar has one OK button that runs the view model's asynchronous file creation and hides the bar
 * until that finishes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Web2Pdf.WP78.Controls;
using Web2Pdf.WP78.Infrastructure.Navigator;
using Web2Pdf.WP78.Resources;
using Web2Pdf.WP78.ViewModel;

namespace Web2Pdf.WP78.Views
{
    public partial class AddPage : PhoneApplicationPage
    {
        private readonly PageViewModel _context;

        public AddPage()
        {
            InitializeComponent();
            // DataContext must already be a PageViewModel after InitializeComponent, or this cast
            // throws.
            _context = (PageViewModel)DataContext;
            CreateAppBar();
        }

        private void CreateAppBar()
        {
            ApplicationBar = new ApplicationBar();

            var btnOk = new ApplicationBarIconButton(new Uri("/icons/appbar.check.png", UriKind.Relative))
            {
                Text = AppResources.Ok
            };

            ApplicationBar.Buttons.Add(btnOk);

            btnOk.Click += async (sender, e) =>
            {
                EnsureBinding.EnsureBindingIsApplied();
                // Hiding the bar during the await stops repeat taps; if DoCreateFile throws, the
                // bar is not shown again.
                ApplicationBar.IsVisible = false;
                await _context.DoCreateFile();
                ApplicationBar.IsVisible = true;
            };

            ApplicationBar.Opacity = 0.8;
        }
    }
}
