/*
 * xUnit tests that drive the app through a Phone harness. Each test runs text commands such as
 * type, tap, tick, back and swipe, then checks the transcript that Run returns along with the
 * service data and the stored files. A later Run on the same phone starts the app again with the
 * stored account, as the expected transcripts beginning at the main page show.
 */
using System;
using System.Linq;
using System.Net.Http;
using Web2Pdf.Portable.DOTs;
using Xunit;

namespace Web2Pdf.Tests
{
    public class AccountTests
    {
        [Fact]
        public void NewUserStartShowsTheMainPageThenTheLoginPage()
        {
            using (var phone = new Phone())
            {
                var shown = phone.Run();

                // With no account stored, the main page is navigated to first and the login page
                // is shown over it. The numbers shown are the indexes that the type, tick and tap
                // commands use.
                Assert.Contains("-- /MainPage.xaml\n-- /Views/Login.xaml\n[Login]", shown);
                Assert.Contains("1. text box: \n", shown);
                Assert.Contains("2. text box: \n", shown);
                Assert.Contains("3. check box: [ ] I accept the privacy policy", shown);
                Assert.Contains("4. button: ok", shown);
            }
        }

        [Fact]
        public void CreatingAnAccountNeedsTheTickedBoxThenSavesTheNewId()
        {
            using (var phone = new Phone())
            {
                // The first tap 4 comes before the box is ticked, so it must give the fill-in
                // message; only the second tap saves.
                var shown = phone.Run("type 1 Ann Smith", "type 2 ann@example.org", "tap 4", "tick 3", "tap 4");

                Assert.Contains("message box: Web2Pdf: Please fill in every field.", shown);
                Assert.Contains("> tap 4\nprogress: Saving...\nprogress cleared\n-- /MainPage.xaml\n", shown);
                // The new account must be in the service's data under the id the phone recorded,
                // and that id must also be written to the local data file.
                Assert.Equal("Ann Smith", (string)phone.Data["Accounts"][phone.AccountId]["FullName"]);
                Assert.Contains(phone.AccountId, System.IO.File.ReadAllText(phone.Stored("datamodel.dat")));
            }
        }

        [Fact]
        public void BackWithNoAccountEndsTheApp()
        {
            using (var phone = new Phone())
            {
                var shown = phone.Run("back", "tap 4");

                Assert.EndsWith("message box: Web2Pdf: No account was created, so the app will close. [OK]\napp ended: Account not created\n", shown);
            }
        }

        [Fact]
        public void StartWithAnAccountLoadsItsFilesIntoTheTwoLists()
        {
            using (var phone = new Phone())
            {
                phone.Run(Phone.NewAccount);
                // The first file is saved and then fetched by GetAll before the second is saved.
                // The expected lists show the fetched file under Download and the later one under
                // Waiting.
                phone.Call(HttpMethod.Post, "Files/Save/" + phone.AccountId, new FileDto { Title = "Converted" });
                phone.Call(HttpMethod.Get, "Files/GetAll/" + phone.AccountId);
                phone.Call(HttpMethod.Post, "Files/Save/" + phone.AccountId, new FileDto { Title = "Waiting" });

                var shown = phone.Run("swipe");

                Assert.StartsWith("-- /MainPage.xaml\nprogress: Loading...\nprogress cleared\n[MainPage]\npivot item: Download\n1. Converted\napp bar: add | select | refresh ... licence\n> swipe\n" +
                                  "[MainPage]\npivot item: Waiting\n1. Waiting\n", shown);
            }
        }

        [Fact]
        public void TheLicenceMenuSavesTheChangedAccount()
        {
            using (var phone = new Phone())
            {
                phone.Run(Phone.NewAccount);

                var shown = phone.Run("bar licence", "type 1 Ann Brown", "tap 4");

                Assert.Contains("1. text box: Ann Smith\n", shown);
                Assert.EndsWith("-- /MainPage.xaml\nprogress: Loading...\nprogress cleared\n[MainPage]\npivot item: Download\n   (no items)\napp bar: add | select | refresh ... licence\n", shown);
                var account = phone.Data["Accounts"][phone.AccountId];
                Assert.Equal("Ann Brown", (string)account["FullName"]);
                // Saving from the licence page must give an ActiveTo exactly 15 days after
                // ActiveFrom.
                Assert.Equal(((DateTime)account["ActiveFrom"]).AddDays(15), (DateTime)account["ActiveTo"]);
            }
        }

        [Fact]
        public void AFailedCallShowsErrorWebApiAndClearsTheProgress()
        {
            using (var phone = new Phone())
            {
                phone.Run(Phone.NewAccount);
                // With the service stopped, the loading call at the next start fails. The error
                // box must appear before the progress is cleared, and no app bar may be shown.
                phone.StopService();

                var shown = phone.Run();

                Assert.Contains("progress: Loading...\nmessage box: Web2Pdf: The PDF service could not be reached. Please try again later. [OK]\nprogress cleared\n", shown);
                Assert.DoesNotContain("app bar:", shown);
            }
        }
    }
}
