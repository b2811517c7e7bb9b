/*
 * Validates and posts a web page request for PDF conversion: DoCreateFile checks the bound File,
 * normalizes its source URL and title, then sends it with the current account id to the save
 * endpoint. The busy flag and navigator progress are set together and cleared together in a
 * finally block. On success the form object is replaced and the app navigates back.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Web2Pdf.Portable.DOTs;
using Web2Pdf.Portable.RestFul;
using Web2Pdf.WP78.Infrastructure.Alert;
using Web2Pdf.WP78.Infrastructure.Navigator;
using Web2Pdf.WP78.Resources;

namespace Web2Pdf.WP78.ViewModel
{
    public class PageViewModel : ViewModelBase
    {
        private readonly IDialogsService _dialogs;
        private readonly IAppNavigator _navigator;
        private readonly RestClient _restFulClient;
        private bool _inProgress;

        public PageViewModel(RestClient restFulClient, IDialogsService dialogs, IAppNavigator appNavigator)
        {
            _dialogs = dialogs;
            _navigator = appNavigator;
            _restFulClient = restFulClient;
            File = new FileDto();
        }

        public FileDto File { get; set; }

        public async Task DoCreateFile()
        {
            // Both checks run before any progress state is set, so these early returns need no
            // cleanup.
            if (string.IsNullOrEmpty(File.Source) || string.IsNullOrEmpty(File.Title))
            {
                _dialogs.Alert(AppResources.AppName, AppResources.RequiredError);
                return;
            }
            
            if (!File.Source.ToLower().StartsWith("http"))
            {
                File.Source = "http://" + File.Source;
            }

            Uri url;

            if (!Uri.TryCreate(File.Source, UriKind.Absolute, out url))
            {
                _dialogs.Alert(AppResources.AppName, AppResources.InvalidWebpage);
                return;
            }

            string invalidChars = new string(Path.GetInvalidFileNameChars());
            // Escaping makes every invalid character literal inside the class, so "a/b:c" becomes
            // "abc".
            var regexInvalidFileNameChars = new Regex(string.Format("[{0}]", Regex.Escape(invalidChars)));
            File.Title = regexInvalidFileNameChars.Replace(File.Title, "").Trim();

            // The finally block clears both flags on every exit from the try, including the early
            // return below.
            InProgress = true;
            _navigator.ActiveProgress(AppResources.Saving);

            try
            {
                File.Uploaded = DateTime.Now;

                var request = new RestRequest(ServiceData.UrlSaveFile, Method.POST);
                request.AddParameter("account", App.Data.Id.ToString(), ParameterType.UrlSegment);
                request.AddParameter("file", File, ContentType.Json);

                var result = await _restFulClient.Execute<Identity>(request);

                // An empty id counts as failure; File is kept so the user can retry without
                // retyping.
                if (result.Id == Guid.Empty)
                {
                    _dialogs.Alert(AppResources.AppName, AppResources.ErrorWebApi);
                    return;
                }

                // A fresh FileDto clears the form, since the view model instance is reused on
                // later visits.
                File = new FileDto();
                _navigator.GotoBack();
            }
            catch (Exception)
            {
                _dialogs.Alert(AppResources.AppName, AppResources.ErrorWebApi);
            }
            finally
            {
                InProgress = false;
                _navigator.InactiveProgress();
            }

        }

        public bool InProgress
        {
            get { return _inProgress; }
            set
            {
                // Skipping equal values avoids raising PropertyChanged when nothing changed.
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
