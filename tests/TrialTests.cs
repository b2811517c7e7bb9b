/*
 * Tests the trial and purchase licence flows through the app. The trial test starts the app as a
 * new process for each run and backdates the stored usage record between runs. The purchase test
 * runs the app inside the test process so it can set LicenseInformation.Bought. It first creates
 * the account directly on the service, then checks both the service's data and the app's saved
 * model.
 */
using System;
using System.IO;
using Microsoft.Phone.Marketplace;
using Web2Pdf.Portable.DOTs;
using Web2Pdf.WP78.Infrastructure;
using Xunit;

namespace Web2Pdf.Tests
{
    [CollectionDefinition("App in this process", DisableParallelization = true)]
    public class InProcess
    {
    }

    public class TrialTests
    {
        [Fact]
        public void TheReminderShowsOnDayEightAndEndsTheAppOnDaySixteen()
        {
            using (var phone = new Phone())
            {
                Assert.DoesNotContain("message box", phone.Run(Phone.NewAccount));
                var record = phone.Stored("ApplicationUsage.txt");
                Action<int> age = days =>
                {
                    var lines = File.ReadAllLines(record);
                    // The first line of the usage record holds a round-trip date, so age(8)
                    // rewrites it to eight days before now.
                    lines[0] = DateTime.Now.AddDays(-days).ToString("o");
                    File.WriteAllLines(record, lines);
                };

                age(3);
                Assert.DoesNotContain("message box", phone.Run());
                age(8);
                Assert.Contains("message box: Web2Pdf: You are using the trial version.", phone.Run());
                // A second run on the same day shows nothing, so the reminder appears once.
                Assert.DoesNotContain("message box", phone.Run());
                age(16);
                Assert.EndsWith("message box: Web2Pdf: The trial has expired. Buy the app to keep using it. [OKCancel]\napp ended: Trial Expired\n", phone.Run());
            }
        }
    }

    /// <summary>
    /// The one test that runs the app in this process, since only a test's own call may tell the store that the
    /// app is bought.
    /// </summary>
    [Collection("App in this process")]
    public class PurchaseTests
    {
        [Fact]
        public void ABoughtAppExtendsTheLicenceByAYear()
        {
            using (var phone = new Phone())
            {
                // These are the same variables Phone.Run gives its child processes, set here for
                // the in-process app.
                Environment.SetEnvironmentVariable("HOME", phone.Home);
                Environment.SetEnvironmentVariable("WEB2PDF_SERVICE", phone.Service);
                var from = new DateTime(2026, 1, 2, 3, 4, 5);
                var id = Guid.Parse((string)Newtonsoft.Json.Linq.JObject.Parse(phone.Call(System.Net.Http.HttpMethod.Post, "Accounts/New",
                    new AccountDto { FullName = "Ann", ActiveFrom = from, ActiveTo = from.AddDays(15) }))["Id"]);
                new DataModel { Id = id }.SaveToFile();
                LicenseInformation.Bought = true;

                var shown = new StringWriter();
                Device.Phone.Run(new StringReader(""), shown);

                Assert.DoesNotContain("message box", shown.ToString());
                // ActiveTo was from+15 days; a year from ActiveFrom gives 2027-01-02 03:04:05.
                Assert.Equal(from.AddYears(1), (DateTime)phone.Data["Accounts"][id.ToString()]["ActiveTo"]);
                Assert.True(DataModel.FromFile().IsBuy);
            }
        }
    }
}
