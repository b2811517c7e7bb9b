/*
 * Lists the account's files on two pivot pages and swaps the application bar between default
 * actions and a delete mode. The view model comes from the XAML DataContext. Its OnAccountLoaded
 * event, the navigation handler and the check-mode events each rebuild the bar through
 * DefaultAppBar or DeleteAppBar, and both of those replace the whole bar. Putting a list into
 * check mode shows the delete bar; leaving check mode, by deleting or by changing pivot page,
 * restores the default bar.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using Telerik.Windows.Controls;
using Web2Pdf.Portable.DOTs;
using Web2Pdf.WP78.Resources;
using Web2Pdf.WP78.ViewModel;

namespace Web2Pdf.WP78
{
    public partial class MainPage : PhoneApplicationPage
    {
        private readonly MainViewModel _model;

        public MainPage()
        {
            // Registers the Telerik list item type for tap interaction effects before
            // InitializeComponent builds the page's controls.
            Telerik.Windows.Controls.InteractionEffectManager.AllowedTypes.Add(typeof(RadDataBoundListBoxItem));
            InitializeComponent();
            // The view model is the DataContext set by the XAML, so this cast only works after
            // InitializeComponent.
            _model = (MainViewModel) DataContext;
            // BeginInvoke queues DefaultAppBar on the UI dispatcher, so the bar is built on the UI
            // thread whichever thread raises the event.
            _model.OnAccountLoaded += delegate { Deployment.Current.Dispatcher.BeginInvoke(DefaultAppBar); };
            Loaded += delegate
            {
                App.TrialReminder.Notify();
                App.TrialReminder.ReminderClosed += delegate
                {
                    if (App.TrialReminder.IsTrialExpired)
                        throw new Exception("Trial Expired");
                };
            };
        }

        protected override async void OnNavigatedTo(NavigationEventArgs e)
        {
            // Any arrival other than Back while App.Data.Id is still Guid.Empty sends the user to
            // the login view.
            if (e.NavigationMode != NavigationMode.Back && App.Data.Id == Guid.Empty)
                NavigationService.Navigate(new Uri("/Views/Login.xaml", UriKind.Relative));

            // Coming back with an account that was just created: the app bar, which OnAccountLoaded
            // builds at start, is not there yet.
            if (e.NavigationMode == NavigationMode.Back && App.Data.Id != Guid.Empty && ApplicationBar == null)
                DefaultAppBar();

            // The else binds to the inner if. On Back, files are reloaded when an account exists;
            // otherwise a message is shown and an exception is thrown.
            if (e.NavigationMode == NavigationMode.Back)
                if (App.Data.Id != Guid.Empty)
                    await _model.ReLoadFiles();
                else
                {
                    MessageBox.Show(AppResources.AccountEmpty, AppResources.AppName, MessageBoxButton.OK);
                    throw new Exception("Account not created");
                }
            base.OnNavigatedTo(e);
        }

        /// <summary>
        /// A fresh bar is built on each call, so the old bar's buttons and handlers are dropped
        /// rather than stacked.
        /// </summary>
        private void DefaultAppBar()
        {
            ApplicationBar = new ApplicationBar();
            var append = new ApplicationBarIconButton(new Uri("/icons/appbar.add.png", UriKind.Relative))
                {Text = AppResources.Add};
            var select = new ApplicationBarIconButton(new Uri("/icons/appbar.page.check.png", UriKind.Relative))
                {Text = AppResources.Select};
            var refresh = new ApplicationBarIconButton(new Uri("/icons/appbar.refresh.png", UriKind.Relative))
                {Text = AppResources.Refresh};


            ApplicationBar.Buttons.Add(append);
            ApplicationBar.Buttons.Add(select);
            ApplicationBar.Buttons.Add(refresh);

            append.Click += delegate { NavigationService.Navigate(new Uri("/Views/AddPage.xaml", UriKind.Relative)); };
            select.Click += delegate
            {
                // Index 0 is the download list and 1 the waiting list; any other index does
                // nothing. Turning on check mode triggers ListBoxIsCheckModeActiveChanged, which
                // shows the delete bar.
                switch (MainPivot.SelectedIndex)
                {
                    case 0:
                        DownloadListBox.IsCheckModeActive = true;
                        break;
                    case 1:
                        WaitingListBox.IsCheckModeActive = true;
                        break;
                }
            };

            var account = new ApplicationBarMenuItem(AppResources.Licence);

            ApplicationBar.MenuItems.Add(account);

            account.Click += delegate { NavigationService.Navigate(new Uri("/Views/Login.xaml", UriKind.Relative)); };

            refresh.Click += async delegate { await _model.ReLoadFiles(); };

            ApplicationBar.Opacity = 0.8;
        }

        private void DeleteAppBar()
        {
            ApplicationBar = new ApplicationBar();
            var delete = new ApplicationBarIconButton(new Uri("/icons/appbar.delete.png", UriKind.Relative))
                {Text = AppResources.Delete};

            ApplicationBar.Buttons.Add(delete);

            delete.Click += async delegate
            {
                FileDto[] files = null;
                switch (MainPivot.SelectedIndex)
                {
                    case 0:
                        // With nothing checked, the tap is ignored and check mode stays on.
                        if (DownloadListBox.CheckedItems.Count == 0) return;
                        // The checked items are copied to an array before check mode is switched
                        // off. Switching it off restores the default bar through
                        // ListBoxIsCheckModeActiveChanged.
                        files = DownloadListBox.CheckedItems.Select(f => (FileDto) f).ToArray();
                        DownloadListBox.IsCheckModeActive = false;
                        break;
                    case 1:
                        if (WaitingListBox.CheckedItems.Count == 0) return;
                        files = WaitingListBox.CheckedItems.Select(f => (FileDto) f).ToArray();
                        WaitingListBox.IsCheckModeActive = false;
                        break;
                }
                // Files are deleted from last to first, and each deletion is awaited before the
                // next one starts.
                if (files != null)
                    for (var i = files.Length - 1; i >= 0; i--)
                        await _model.DeleteFile(files[i]);
            };

            ApplicationBar.Opacity = 0.8;
        }


        private void Pivot_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changing pivot page ends check mode on both lists and restores the default bar.
            if (DownloadListBox.IsCheckModeActive || WaitingListBox.IsCheckModeActive)
            {
                DownloadListBox.IsCheckModeActive = false;
                WaitingListBox.IsCheckModeActive = false;
                DefaultAppBar();
            }
        }

        private void ListBoxIsCheckModeActiveChanged(object sender, IsCheckModeActiveChangedEventArgs e)
        {
            // Visible check boxes mean check mode is on, so the bar offers deletion; hidden ones
            // bring back the default actions.
            if (e.CheckBoxesVisible)
                DeleteAppBar();
            else
                DefaultAppBar();
        }

        private void DownloadListBox_OnItemTap(object sender, ListBoxItemTapEventArgs e)
        {
            var file = (FileDto) e.Item.Content;

            // The download URL format receives the account Id and then the file Id, and the result
            // opens in the phone's browser.
            var download = new WebBrowserTask {Uri = new Uri(string.Format(ServiceData.UrlDownloadFile, App.Data.Id.ToString(), file.Id.ToString()))};
            download.Show();
        }
    }
}
