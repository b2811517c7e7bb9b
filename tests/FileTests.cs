/*
 * Tests of adding, refreshing, opening and deleting files on the main page. Each test starts from
 * a new account and builds its script by joining command arrays with Concat.
 */
using System.Linq;
using Xunit;

namespace Web2Pdf.Tests
{
    public class FileTests
    {
        /// <summary>
        /// Opens the add page from the app bar, types the address into field 1 and the title into
        /// field 2, and confirms. For example, Add("example.org/a", "Page") gives four commands.
        /// </summary>
        private static string[] Add(string source, string title)
        {
            return new[] { "bar add", "type 1 " + source, "type 2 " + title, "bar ok" };
        }

        [Fact]
        public void AddingAWebPageSavesItAsWaiting()
        {
            using (var phone = new Phone())
            {
                var shown = phone.Run(Phone.NewAccount.Concat(Add("example.org/a", "My/Page")).Concat(new[] { "swipe" }).ToArray());

                Assert.EndsWith("[MainPage]\npivot item: Waiting\n1. MyPage\napp bar: add | select | refresh ... licence\n", shown);
                var file = phone.Data["Files"][phone.AccountId].Single();
                Assert.Equal("http://example.org/a", (string)file["Source"]);
                Assert.Equal("MyPage", (string)file["Title"]);
            }
        }

        [Fact]
        public void AddingChecksTheFieldsAndTheAddress()
        {
            using (var phone = new Phone())
            {
                // An empty title gives the fill-in message, and text with a space gives the
                // address message. The add page stays open with the last input, and nothing is
                // stored.
                var shown = phone.Run(Phone.NewAccount.Concat(Add("example.org", "")).Concat(Add("bad address", "A title")).ToArray());

                Assert.Contains("message box: Web2Pdf: Please fill in every field.", shown);
                Assert.Contains("message box: Web2Pdf: This is not a valid web page address.", shown);
                Assert.EndsWith("[AddPage]\n1. text box: bad address\n2. text box: A title\napp bar: ok\n", shown);
                Assert.Empty(phone.Data["Files"][phone.AccountId]);
            }
        }

        [Fact]
        public void RefreshMovesAConvertedFileToTheFirstList()
        {
            using (var phone = new Phone())
            {
                var shown = phone.Run(Phone.NewAccount.Concat(Add("example.org/a", "Page")).Concat(new[] { "swipe", "bar refresh", "swipe" }).ToArray());

                Assert.Contains("> swipe\n[MainPage]\npivot item: Waiting\n1. Page\n", shown);
                // Refresh reloads the lists while Waiting is shown, and the file has left that
                // list; the final swipe shows it under Download.
                Assert.Contains("> bar refresh\nprogress: Loading...\nprogress cleared\n[MainPage]\npivot item: Waiting\n   (no items)\n", shown);
                Assert.EndsWith("[MainPage]\npivot item: Download\n1. Page\napp bar: add | select | refresh ... licence\n", shown);
            }
        }

        [Fact]
        public void TappingAConvertedFileOpensItsPdf()
        {
            using (var phone = new Phone())
            {
                var shown = phone.Run(Phone.NewAccount.Concat(Add("example.org/a", "Page")).Concat(new[] { "bar refresh", "tap 1" }).ToArray());

                var file = (string)phone.Data["Files"][phone.AccountId].Single()["Id"];
                // The PDF address is built from the account id and the file's stored id.
                Assert.Contains("> tap 1\nbrowser: https://pdfservice.example/files/" + phone.AccountId + "/" + file + ".pdf\n", shown);
            }
        }

        [Fact]
        public void DeletingRemovesTheTickedFiles()
        {
            using (var phone = new Phone())
            {
                var shown = phone.Run(Phone.NewAccount.Concat(Add("example.org/a", "A")).Concat(Add("example.org/b", "B")).Concat(Add("example.org/c", "C"))
                                          .Concat(new[] { "bar refresh", "bar select", "tick 1", "tick 3", "bar delete" }).ToArray());

                // In select mode, ticks 1 and 3 show as [x] and the app bar offers only delete.
                // After delete, only B is left, on screen and in the service's data.
                Assert.Contains("1. [x] A\n2. [ ] B\n3. [x] C\napp bar: delete\n", shown);
                Assert.EndsWith("[MainPage]\npivot item: Download\n1. B\napp bar: add | select | refresh ... licence\n", shown);
                Assert.Equal("B", (string)phone.Data["Files"][phone.AccountId].Single()["Title"]);
            }
        }
    }
}
