/*
 * Loads the saved account from a REST service, may extend its license, then fetches the account's
 * files and splits them into converted and waiting lists for binding. The constructor starts
 * LoadAccount on a background task only when a saved id exists. LoadFiles and DeleteFile share the
 * _files list, and both lists are rebuilt from it as new collections, so bindings update through
 * property-change notifications. Every public operation shows a progress indicator, hides it in
 * finally, and turns any exception into an alert.
 */
using GalaSoft.MvvmLight;
using System;
using System.Collections.Generic;
using System.Linq;
using Web2Pdf.Portable.RestFul;
using Web2Pdf.WP78.Infrastructure.Alert;
using Web2Pdf.WP78.Infrastructure.Navigator;
using Web2Pdf.Portable.DOTs;
using System.Collections.ObjectModel;
using Web2Pdf.WP78.Resources;
using System.Threading.Tasks;
using System.Windows;

namespace Web2Pdf.WP78.ViewModel
{
    public class MainViewModel : ViewModelBase
    {
        /// <summary>
        /// Raised after App.Account is set, and any update has finished, but before the files are
        /// fetched.
        /// </summary>
        public EventHandler OnAccountLoaded;

        readonly IDialogsService _dialogs;
        readonly IAppNavigator _navigator;
        readonly RestClient _restFulClient;

        /// <summary>
        /// Last fetched list of all files; PdfFiles and WaitingFiles are filtered from it.
        /// </summary>
        IList<FileDto> _files;

        /// <summary>
        /// Files whose ConvertedDate has a value.
        /// </summary>
        ObservableCollection<FileDto> _pdfFiles;
        public ObservableCollection<FileDto> PdfFiles
        {
            get
            {
                return _pdfFiles;
            }
            private set
            {
                _pdfFiles = value;
                RaisePropertyChanged(() => PdfFiles);
            }
        }

        /// <summary>
        /// Files whose ConvertedDate is still null.
        /// </summary>
        ObservableCollection<FileDto> _waitingFiles;
        public ObservableCollection<FileDto> WaitingFiles
        {
            get
            {
                return _waitingFiles;
            }
            private set
            {
                _waitingFiles = value;
                RaisePropertyChanged(() => WaitingFiles);
            } 
        }

        public MainViewModel(RestClient restFulClient, IDialogsService dialogs, IAppNavigator appNavigator)
            : base()
        {
            _dialogs = dialogs;
            _navigator = appNavigator;
            _restFulClient = restFulClient;

            // Without a saved id there is no account to request, so nothing loads.
            if (App.Data.Id != Guid.Empty)
            {
                Task.Factory.StartNew(LoadAccount);
            }
        }

        private async void LoadAccount()
        {
            try
            {
                _navigator.ActiveProgress(AppResources.Loading);

                RestRequest request = new RestRequest(ServiceData.UrlLoadAccount, Portable.RestFul.Method.GET);
                request.AddParameter("id", App.Data.Id.ToString(), ParameterType.GetOrPost);

                App.Account = await _restFulClient.Execute<AccountDto>(request);

                // Runs only for an unbought account outside trial mode, so UpdateAccount takes the
                // one-year branch and then marks the data as bought.
                if (!App.Data.IsBuy && !App.TrialReminder.IsTrialMode())
                {
                    await UpdateAccount();
                }

                OnAccountLoaded(this, EventArgs.Empty);

                await LoadFiles();
            }
            catch(Exception)
            {
                // This runs on a background task, so the alert is marshalled to the UI thread.
                Deployment.Current.Dispatcher.BeginInvoke(ErrorWebAPI);
            }
            finally
            {
                _navigator.InactiveProgress();
            }
        }

        async Task UpdateAccount()
        {
            // Provisional end date sent to the server: ActiveFrom plus 15 days in trial mode,
            // otherwise ActiveFrom plus one year.
            App.Account.ActiveTo = App.TrialReminder.IsTrialMode()
                ? App.Account.ActiveFrom.AddDays(15)
                : App.Account.ActiveFrom.AddYears(1);
            
            RestRequest request = new RestRequest(ServiceData.UrlUpdateAccount, Portable.RestFul.Method.PUT);
            request.AddParameter("account", App.Account, ContentType.Json);

            License license = await _restFulClient.Execute<License>(request);

            // The license is kept and saved only when the server returns a non-empty id and an end
            // date.
            if (license.Id != Guid.Empty && license.ActiveTo.HasValue)
            {
                App.Account.ActiveTo = license.ActiveTo.Value;
                // The new id goes into the saved data so later requests use it.
                App.Account.Id = App.Data.Id = license.Id;
                App.Data.IsBuy = !App.TrialReminder.IsTrialMode();
                App.Data.SaveToFile();
            }
        }

        public async Task ReLoadFiles()
        {
            try
            {
                _navigator.ActiveProgress(AppResources.Loading);
                await LoadFiles();
            }
            catch(Exception)
            {
                Deployment.Current.Dispatcher.BeginInvoke(ErrorWebAPI);
            }
            finally
            {
                _navigator.InactiveProgress();
            }
        }

        async Task LoadFiles()
        {
            RestRequest request = new RestRequest(ServiceData.UrlLoadFiles, Portable.RestFul.Method.GET);
            request
                .AddParameter("account", App.Data.Id.ToString(), ParameterType.UrlSegment);

            // Materialized so DeleteFile can later remove entries from the same list.
            _files = (await _restFulClient
                .Execute<IEnumerable<FileDto>>(request)).ToList();            

            // The collections are replaced on the UI thread because bound properties change here.
            Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    PdfFiles = new ObservableCollection<FileDto>(_files.Where(f => f.ConvertedDate.HasValue));
                    WaitingFiles = new ObservableCollection<FileDto>(_files.Where(f => !f.ConvertedDate.HasValue));
                });
        }

        public async Task DeleteFile(FileDto file)
        {
            try
            {
                _navigator.ActiveProgress(AppResources.StatusDelete);

                RestRequest request = new RestRequest(ServiceData.UrlDeleteFile, Portable.RestFul.Method.DELETE);
                request
                    .AddParameter("account", App.Data.Id.ToString(), ParameterType.UrlSegment)
                    .AddParameter("file", file.Id.ToString(), ContentType.Text, ParameterType.GetOrPost);
                
                await _restFulClient.Execute(request);
                
                // The local list changes only after the DELETE call returns without throwing, so a
                // failed delete leaves both lists as they were.
                _files.Remove(file);

                PdfFiles = new ObservableCollection<FileDto>(_files.Where(f => f.ConvertedDate.HasValue));
                WaitingFiles = new ObservableCollection<FileDto>(_files.Where(f => !f.ConvertedDate.HasValue));
            }
            catch (Exception)
            {
                // This path shows the alert directly instead of going through the dispatcher.
                _dialogs.Alert(AppResources.AppName, AppResources.ErrorWebApi);
            }
            finally
            {
                _navigator.InactiveProgress();
            }
        }

        /// <summary>
        /// Queued through Dispatcher.BeginInvoke by the background loading paths.
        /// </summary>
        void ErrorWebAPI()
        {
            _dialogs.Alert(AppResources.AppName, AppResources.ErrorWebApi);
        }
    }
}
