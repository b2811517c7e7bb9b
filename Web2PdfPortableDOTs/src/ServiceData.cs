/*
 * Groups the service endpoint addresses as string constants in a sealed class with no other
 * members, so callers read them statically; callers must fill in the placeholders themselves.
 */
using System;

namespace Web2Pdf.Portable.DOTs
{
    public sealed class ServiceData
    {
        #region Url Formats
        public const string UrlLoadAccount      = "https://pdfservice.example/api/web2pdf/Accounts/Load";
        public const string UrlCreateAccount    = "https://pdfservice.example/api/web2pdf/Accounts/New";
        public const string UrlUpdateAccount    = "https://pdfservice.example/api/web2pdf/Accounts/UpdateLicense";
        /// <summary>
        /// The named {account} token only works with text replacement; passing these strings to
        /// string.Format throws FormatException.
        /// </summary>
        public const string UrlLoadFiles        = "https://pdfservice.example/api/web2pdf/Files/GetAll/{account}";
        public const string UrlSaveFile         = "https://pdfservice.example/api/web2pdf/Files/Save/{account}";
        public const string UrlDeleteFile       = "https://pdfservice.example/api/web2pdf/Files/Delete/{account}";
        /// <summary>
        /// This format and the two below it use indexed slots such as {0} and {1}, which fit
        /// string.Format.
        /// </summary>
        public const string UrlDownloadFile     = "https://pdfservice.example/files/{0}/{1}.pdf";
        public const string UrlSkydrive         = "https://pdfservice.example/SkyDrive/Index/{0}/{1}";
        public const string UrlHelp             = "https://pdfservice.example/help/index/{0}";
        #endregion Url Formats
    }
}
