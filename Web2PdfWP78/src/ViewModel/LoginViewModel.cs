/*
 * Backs an account form: the constructor loads App.Account, or a new account, and pre-ticks
 * privacy acceptance when that account already has an Id. UpdateCommand runs DoSaveAccount, which
 * checks the required fields, shows progress, then creates or updates the account by posting it
 * through the RestClient. A valid Id returned by the server is copied into both Account and
 * App.Data, which is then saved to file. Any exception shows an alert and keeps the page open;
 * otherwise it navigates back.
 */
using System;
using System.Windows.Input;
using Web2Pdf.WP78.Infrastructure.Alert;
using Web2Pdf.WP78.Infrastructure.Navigator;
using Web2Pdf.WP78.Resources;
using Web2Pdf.Portable.DOTs;
using Web2Pdf.Portable.RestFul;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System.Threading.Tasks;

namespace Web2Pdf.WP78.ViewModel
{
    public class LoginViewModel: ViewModelBase
    {      
        readonly ICommand _updateCommand;
        readonly IDialogsService _dialogs;
        readonly IAppNavigator _navigator;
        readonly RestClient _restFulClient;

        public LoginViewModel(RestClient restFulClient, IDialogsService dialogs, IAppNavigator appNavigator)
        {
            _updateCommand = new RelayCommand(DoSaveAccount);
            _dialogs = dialogs;
            _navigator = appNavigator;

            _restFulClient = restFulClient;
            Account = App.Account ?? new AccountDto();
            // A non-empty Id means the account was saved before, so privacy acceptance is treated
            // as already given.
            if (Account.Id != Guid.Empty)
            {
                AcceptPrivacity = true;
            }
        }

        private async void DoSaveAccount()
        {
            if (!AcceptPrivacity || String.IsNullOrEmpty(Account.FullName) || String.IsNullOrEmpty(Account.Email))
            {
                _dialogs.Alert(AppResources.AppName, AppResources.RequiredError);
                return;
            }

            InProgress = true;
            _navigator.ActiveProgress(AppResources.Saving);
            try
            {
                // The choice depends on App.Data.Id, not Account.Id, so an account loaded with an
                // Id is still created anew if App.Data has none.
                if (App.Data.Id == Guid.Empty)
                {
                    await CreateAccount();
                }
                else
                {
                    await UpdateAccount();
                }
            }
            catch (Exception)
            {
                _dialogs.Alert(AppResources.AppName, AppResources.ErrorWebApi);
                // The finally block still runs on this return, so progress is cleared, but
                // GotoBack is skipped.
                return;
            }
            finally
            {
                _navigator.InactiveProgress();
                InProgress = false;
            }
            _navigator.GotoBack();
        }

        private async Task CreateAccount()
        {
            Account.Lang = AppResources.Lang;
            Account.BuyId = String.Format("WP-{0}", Guid.NewGuid());
            Account.ActiveFrom = DateTime.Now;
            // In trial mode the account runs 15 days from now; otherwise it runs one year from
            // now.
            Account.ActiveTo = App.TrialReminder.IsTrialMode() ? DateTime.Now.AddDays(15.0) : DateTime.Now.AddYears(1);
            Account.DeleteTime = 24;

            var request = new RestRequest(ServiceData.UrlCreateAccount, Method.POST);
            request.AddParameter("account", Account);
            var resultId = await _restFulClient.Execute<Identity>(request);
            if (!resultId.Id.Equals(Guid.Empty))
            {
                Account.Id = App.Data.Id = resultId.Id;
                App.Data.SaveToFile();
            }
            else
            {
                // An empty Id resets ActiveTo to the default DateTime and saves nothing, yet the
                // page still navigates back because no exception was thrown.
                Account.ActiveTo = new DateTime();
            }
        }

        private async Task UpdateAccount()
        {
            // The period is counted from the stored ActiveFrom rather than from now, so repeated
            // saves don't extend it.
            Account.ActiveTo = App.TrialReminder.IsTrialMode() ? Account.ActiveFrom.AddDays(15.0) : Account.ActiveFrom.AddYears(1);
            Account.DeleteTime = 24;

            var request = new RestRequest(ServiceData.UrlUpdateAccount, Method.POST);
            request.AddParameter("account", Account);
            var license = await _restFulClient.Execute<License>(request);
            // Both checks must pass; otherwise the locally computed ActiveTo stays and App.Data is
            // left unchanged.
            if (!license.Id.Equals(Guid.Empty) && license.ActiveTo.HasValue)
            {
                Account.ActiveTo = license.ActiveTo.Value;
                Account.Id = App.Data.Id = license.Id;
                App.Data.SaveToFile();
            }
        }

        public ICommand UpdateCommand
        {
            get { return _updateCommand; }
        }

        public AccountDto Account { get; set; }
        public bool AcceptPrivacity { get; set; }

        private bool _inProgress;
        public bool InProgress 
		{
            get { return _inProgress; }
            set
            {
                // Returning early avoids raising PropertyChanged when the value is unchanged.
                if (_inProgress == value)
                {
                    return;
                }
                _inProgress = value;
                RaisePropertyChanged(() => InProgress);
            }
        }
    }
}
