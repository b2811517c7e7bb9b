// Stand-in for the control library's trial reminder and its usage record (Telerik.Windows.Controls).
using System;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows;
using Microsoft.Phone.Marketplace;
using Telerik.Windows.Controls.Reminders;

namespace Telerik.Windows.Controls
{
    public enum MessageBoxButtons
    {
        OK,
        OKCancel
    }

    /// <summary>
    /// The usage record, in the app's isolated storage: the first launch and the usages, and when the last
    /// reminder showed, one value a line.
    /// </summary>
    public static class ApplicationUsageHelper
    {
        private const string RecordFile = "ApplicationUsage.txt";

        internal static DateTime FirstLaunch = DateTime.Now;
        internal static int Usages;
        internal static DateTime? LastReminder;
        internal static int UsagesAtLastReminder;

        public static void Init(string version)
        {
            Load();
            Usages++;
            Save();
        }

        public static void OnApplicationActivated()
        {
            Load();
            Usages++;
            Save();
        }

        internal static void Load()
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!store.FileExists(RecordFile)) return;
                using (var reader = new StreamReader(store.OpenFile(RecordFile, FileMode.Open)))
                {
                    FirstLaunch = DateTime.Parse(reader.ReadLine(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                    Usages = int.Parse(reader.ReadLine());
                    var last = reader.ReadLine();
                    LastReminder = last.Length == 0 ? (DateTime?)null : DateTime.Parse(last, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                    UsagesAtLastReminder = int.Parse(reader.ReadLine());
                }
            }
        }

        internal static void Save()
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var writer = new StreamWriter(store.OpenFile(RecordFile, FileMode.Create)))
                writer.Write(FirstLaunch.ToString("o") + "\n" + Usages + "\n" + (LastReminder.HasValue ? LastReminder.Value.ToString("o") : "") + "\n" + UsagesAtLastReminder + "\n");
        }
    }

    public class RadTrialApplicationReminder
    {
        public TimeSpan AllowedTrialPeriod { get; set; }
        public TimeSpan FreePeriod { get; set; }
        public TimeSpan OccurrencePeriod { get; set; }
        public int OccurrenceUsageCount { get; set; }
        public MessageBoxInfoModel TrialExpiredMessageBoxInfo { get; set; }
        public MessageBoxInfoModel TrialReminderMessageBoxInfo { get; set; }
        public event EventHandler ReminderClosed;

        /// <summary>
        /// In trial mode, once AllowedTrialPeriod has passed since the first launch.
        /// </summary>
        public bool IsTrialExpired
        {
            get
            {
                ApplicationUsageHelper.Load();
                return IsTrialMode() && DateTime.Now - ApplicationUsageHelper.FirstLaunch >= AllowedTrialPeriod;
            }
        }

        public bool IsTrialMode()
        {
            return new LicenseInformation().IsTrial();
        }

        /// <summary>
        /// Nothing when bought or within FreePeriod; the expired box once expired; else the trial box when
        /// OccurrencePeriod has passed since the last one and OccurrenceUsageCount usages were made. The box
        /// shows later on the UI thread, and ReminderClosed follows it.
        /// </summary>
        public void Notify()
        {
            // Reads the usage record too.
            var expired = IsTrialExpired;
            var now = DateTime.Now;
            if (!IsTrialMode() || now - ApplicationUsageHelper.FirstLaunch < FreePeriod) return;
            var box = TrialExpiredMessageBoxInfo;
            if (!expired)
            {
                if (ApplicationUsageHelper.LastReminder.HasValue && now - ApplicationUsageHelper.LastReminder.Value < OccurrencePeriod ||
                    ApplicationUsageHelper.Usages - ApplicationUsageHelper.UsagesAtLastReminder < OccurrenceUsageCount) return;
                box = TrialReminderMessageBoxInfo;
                ApplicationUsageHelper.LastReminder = now;
                ApplicationUsageHelper.UsagesAtLastReminder = ApplicationUsageHelper.Usages;
                ApplicationUsageHelper.Save();
            }
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                MessageBox.Show(box.Content, box.Title, box.Buttons == MessageBoxButtons.OK ? MessageBoxButton.OK : MessageBoxButton.OKCancel);
                if (ReminderClosed != null) ReminderClosed(this, EventArgs.Empty);
            });
        }
    }
}

namespace Telerik.Windows.Controls.Reminders
{
    public class MessageBoxInfoModel
    {
        public MessageBoxButtons Buttons { get; set; }
        public string Content { get; set; }
        public string Title { get; set; }
    }
}
