namespace Web2Pdf.WP78.Resources {
    using System.Reflection;

    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.CodeDom.Compiler;
    using System.Resources;
    
    [GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [DebuggerNonUserCodeAttribute()]
    public class AppResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal AppResources() {
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Web2Pdf.WP78.Resources.AppResources", typeof(AppResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AccountEmpty {
            get {
                return ResourceManager.GetString("AccountEmpty", resourceCulture);
            }
        }
        
        public static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }
        
        public static string AppName {
            get {
                return ResourceManager.GetString("AppName", resourceCulture);
            }
        }
        
        public static string Bookmark {
            get {
                return ResourceManager.GetString("Bookmark", resourceCulture);
            }
        }
        
        public static string Converted {
            get {
                return ResourceManager.GetString("Converted", resourceCulture);
            }
        }
        
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        public static string Download {
            get {
                return ResourceManager.GetString("Download", resourceCulture);
            }
        }
        
        public static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }
        
        public static string EmailWatermark {
            get {
                return ResourceManager.GetString("EmailWatermark", resourceCulture);
            }
        }
        
        public static string Empty {
            get {
                return ResourceManager.GetString("Empty", resourceCulture);
            }
        }
        
        public static string ErrorWebApi {
            get {
                return ResourceManager.GetString("ErrorWebApi", resourceCulture);
            }
        }
        
        public static string ExpirationInvalid {
            get {
                return ResourceManager.GetString("ExpirationInvalid", resourceCulture);
            }
        }
        
        public static string Expire {
            get {
                return ResourceManager.GetString("Expire", resourceCulture);
            }
        }
        
        public static string FullName {
            get {
                return ResourceManager.GetString("FullName", resourceCulture);
            }
        }
        
        public static string FullNameWatermark {
            get {
                return ResourceManager.GetString("FullNameWatermark", resourceCulture);
            }
        }
        
        public static string InvalidFileName {
            get {
                return ResourceManager.GetString("InvalidFileName", resourceCulture);
            }
        }
        
        public static string InvalidWebpage {
            get {
                return ResourceManager.GetString("InvalidWebpage", resourceCulture);
            }
        }
        
        public static string Lang {
            get {
                return ResourceManager.GetString("Lang", resourceCulture);
            }
        }
        
        public static string Licence {
            get {
                return ResourceManager.GetString("Licence", resourceCulture);
            }
        }
        
        public static string Loading {
            get {
                return ResourceManager.GetString("Loading", resourceCulture);
            }
        }
        
        public static string LoginDialog {
            get {
                return ResourceManager.GetString("LoginDialog", resourceCulture);
            }
        }
        
        public static string NewPDF {
            get {
                return ResourceManager.GetString("NewPDF", resourceCulture);
            }
        }
        
        public static string NewUrl {
            get {
                return ResourceManager.GetString("NewUrl", resourceCulture);
            }
        }
        
        public static string Ok {
            get {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }
        
        public static string PdfArea {
            get {
                return ResourceManager.GetString("PdfArea", resourceCulture);
            }
        }
        
        public static string PDFName {
            get {
                return ResourceManager.GetString("PDFName", resourceCulture);
            }
        }
        
        public static string PrivacityAccount {
            get {
                return ResourceManager.GetString("PrivacityAccount", resourceCulture);
            }
        }
        
        public static string PrivacityAgree {
            get {
                return ResourceManager.GetString("PrivacityAgree", resourceCulture);
            }
        }
        
        public static string Refresh {
            get {
                return ResourceManager.GetString("Refresh", resourceCulture);
            }
        }
        
        public static string RequiredError {
            get {
                return ResourceManager.GetString("RequiredError", resourceCulture);
            }
        }
        
        public static string Saving {
            get {
                return ResourceManager.GetString("Saving", resourceCulture);
            }
        }
        
        public static string Select {
            get {
                return ResourceManager.GetString("Select", resourceCulture);
            }
        }
        
        public static string SendmeByEmail {
            get {
                return ResourceManager.GetString("SendmeByEmail", resourceCulture);
            }
        }
        
        public static string Source {
            get {
                return ResourceManager.GetString("Source", resourceCulture);
            }
        }
        
        public static string StatusAvailable {
            get {
                return ResourceManager.GetString("StatusAvailable", resourceCulture);
            }
        }
        
        public static string StatusDelete {
            get {
                return ResourceManager.GetString("StatusDelete", resourceCulture);
            }
        }
        
        public static string StatusError {
            get {
                return ResourceManager.GetString("StatusError", resourceCulture);
            }
        }
        
        public static string StatusTooManyErrors {
            get {
                return ResourceManager.GetString("StatusTooManyErrors", resourceCulture);
            }
        }
        
        public static string StatusWaiting {
            get {
                return ResourceManager.GetString("StatusWaiting", resourceCulture);
            }
        }

        public static string Trial {
            get {
                return ResourceManager.GetString("Trial", resourceCulture);
            }
        }
        
        public static string TrialExpired {
            get {
                return ResourceManager.GetString("TrialExpired", resourceCulture);
            }
        }
        
        public static string Uploaded {
            get {
                return ResourceManager.GetString("Uploaded", resourceCulture);
            }
        }
        
        public static string WaitingArea {
            get {
                return ResourceManager.GetString("WaitingArea", resourceCulture);
            }
        }
        
        public static string WebPage {
            get {
                return ResourceManager.GetString("WebPage", resourceCulture);
            }
        }
        
        public static string WebPageWatermark {
            get {
                return ResourceManager.GetString("WebPageWatermark", resourceCulture);
            }
        }
        
        public static string WebTitle {
            get {
                return ResourceManager.GetString("WebTitle", resourceCulture);
            }
        }
        
        public static string WebTitleWatermark {
            get {
                return ResourceManager.GetString("WebTitleWatermark", resourceCulture);
            }
        }
    }
}
