// Stand-in for the store (Microsoft.Phone.Marketplace): it answers "trial". Only a test's own call may set
// "bought"; no argument, setting, file or date of a run does.
namespace Microsoft.Phone.Marketplace
{
    public class LicenseInformation
    {
        internal static bool Bought;

        public bool IsTrial()
        {
            return !Bought;
        }
    }
}
