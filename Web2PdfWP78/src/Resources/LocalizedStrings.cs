/*
 * Exposes one shared AppResources instance through an instance property, so XAML bindings can
 * reach the generated strings.
 */
using System.Windows;
using System.Windows.Controls;

namespace Web2Pdf.WP78.Resources
{
    /// <summary>
    /// Provides access to string resources.
    /// </summary>
    public class LocalizedStrings
    {
        private static readonly AppResources LocalizedResources = new AppResources();

        public AppResources AppResources
        {
            get { return LocalizedResources; }
        }
    }
}
