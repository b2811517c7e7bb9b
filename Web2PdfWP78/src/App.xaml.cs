using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Reminders;
using Web2Pdf.Portable.DOTs;
using Web2Pdf.WP78.Infrastructure;
using Web2Pdf.WP78.Resources;

namespace Web2Pdf.WP78
{
    public partial class App : Application
    {
        /// <summary>
        /// Created on first read of TrialReminder and then shared for the app's lifetime; every
        /// caller sees the same reminder state.
        /// </summary>
        private static RadTrialApplicationReminder _trialReminder;

        /// <summary>
        /// Component for displaying trial application reminder notifications.
        /// </summary>
        public static RadTrialApplicationReminder TrialReminder
        {
            get
            {
                // The reminder settings: the trial allows 15 days, the first 5 days are free of
                // reminders, and after that a reminder shows at most once a day on 1 usage. With
                // these numbers, day 3 shows nothing, day 8 shows the Trial box and day 16 shows
                // the TrialExpired box.
                return _trialReminder ?? (_trialReminder = new RadTrialApplicationReminder
                                                               {
                                                                   AllowedTrialPeriod = TimeSpan.FromDays(15),
                                                                   FreePeriod = TimeSpan.FromDays(5),
                                                                   OccurrencePeriod = TimeSpan.FromDays(1),
                                                                   OccurrenceUsageCount = 1,

                                                                   TrialExpiredMessageBoxInfo = new MessageBoxInfoModel
                                                                                                  {
                                                                                                      Buttons =
                                                                                                          MessageBoxButtons.
                                                                                                          OKCancel,
                                                                                                      Content =
                                                                                                          AppResources.
                                                                                                          TrialExpired,
                                                                                                      Title =
                                                                                                          AppResources.
                                                                                                          AppName,
                                                                                                  },

                                                                   TrialReminderMessageBoxInfo =
                                                                       new MessageBoxInfoModel
                                                                           {
                                                                               Buttons =
                                                                                   MessageBoxButtons.OKCancel,
                                                                               Content =
                                                                                   AppResources.Trial,
                                                                               Title = AppResources.AppName,
                                                                           }
                                                               });
            }
        }

        /// <summary>
        /// Provides easy access to the root frame of the Phone Application.
        /// </summary>
        /// <returns>The root frame of the Phone Application.</returns>
        public PhoneApplicationFrame RootFrame { get; private set; }

        /// <summary>
        /// Loaded once in the constructor and never null afterwards, because FromFile falls back to
        /// a new instance.
        /// </summary>
        public static DataModel Data { get; private set; }
        /// <summary>
        /// Starts null and holds whatever AccountDto a caller assigns; nothing in App sets it.
        /// </summary>
        public static AccountDto Account { get; set; }

        /// <summary>
        /// Constructor for the Application object.
        /// </summary>
        public App()
        {
            // Global handler for uncaught exceptions. 
            UnhandledException += ApplicationUnhandledException;

            // Read before InitializeComponent so the purchase record is available before any page
            // or lifetime event runs. A serialization failure here is thrown from the constructor
            // and stops startup.
            Data = DataModel.FromFile();
            // Standard Silverlight initialization
            InitializeComponent();

            // Phone-specific initialization
            InitializePhoneApplication();

            // Show graphics profiling information while debugging.
            if (Debugger.IsAttached)
            {
                // Display the current frame rate counters.
                Current.Host.Settings.EnableFrameRateCounter = true;

                // Prevent the screen from turning off while under the debugger by disabling
                // the application's idle detection.
                // Caution:- Use this under debug mode only. Application that disables user idle detection will continue to run
                // and consume battery power when the user is not using the phone.
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }
        }

        // Code to execute when the application is launching (eg, from Start)

        private void ApplicationLaunching(object sender, LaunchingEventArgs e)
        {
            // Called only on a fresh launch. Activation from the background goes through
            // ApplicationActivated instead.
            ApplicationUsageHelper.Init("1.0");
        }

        // Code to execute when the application is activated (brought to foreground)

        private void ApplicationActivated(object sender, ActivatedEventArgs e)
        {
            // Keeps usage tracking going when the app returns from the background without a new
            // launch.
            ApplicationUsageHelper.OnApplicationActivated();
        }

        // Code to execute if a navigation fails
        private static void RootFrameNavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            // Only breaks under a debugger. Otherwise the failure is ignored and the frame stays
            // where it was.
            if (Debugger.IsAttached)
            {
                // A navigation has failed; break into the debugger
                Debugger.Break();
            }
        }

        // Code to execute on Unhandled Exceptions
        private static void ApplicationUnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // e.Handled is never set, so outside the debugger the exception still ends the app.
            if (Debugger.IsAttached)
            {
                // An unhandled exception has occurred; break into the debugger
                Debugger.Break();
            }
        }

        #region Phone application initialization

        // Avoid double-initialization
        private bool _phoneApplicationInitialized;

        // Do not add any additional code to this method
        private void InitializePhoneApplication()
        {
            // The guard makes a second call a no-op, so the frame and its handlers are never
            // created twice.
            if (_phoneApplicationInitialized)
                return;

            // Create the frame but don't set it as RootVisual yet; this allows the splash
            // screen to remain active until the application is ready to render.
            RootFrame = new RadPhoneApplicationFrame();
            // RootVisual is assigned only after the first navigation completes, so the splash
            // screen stays up until the first page is ready.
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            // Handle navigation failures
            RootFrame.NavigationFailed += RootFrameNavigationFailed;

            // Ensure we don't initialize again
            _phoneApplicationInitialized = true;
        }

        // Do not add any additional code to this method
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // Set the root visual to allow the application to render
            RootVisual = RootFrame;

            // Remove this handler since it is no longer needed
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        #endregion
    }
}
