// Stand-in for the control library's trial reminder and its usage record (Telerik.Windows.Controls).
using System;
using Microsoft.Phone.Marketplace;
using Telerik.Windows.Controls.Reminders;

namespace Telerik.Windows.Controls
{
    public enum MessageBoxButtons
    {
        OK,
        OKCancel
    }

    public static class ApplicationUsageHelper
    {
        public static void Init(string version)
        {
        }

        public static void OnApplicationActivated()
        {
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

        public bool IsTrialExpired
        {
            get { return false; }
        }

        public bool IsTrialMode()
        {
            return new LicenseInformation().IsTrial();
        }

        public void Notify()
        {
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
