using System.Windows;
using Microsoft.Phone.Controls;
using Web2Pdf.WP78.ViewModel;

namespace Web2Pdf.WP.Views
{
    public partial class Login : PhoneApplicationPage
    {
        /// <summary>
        /// The page binds to LoginViewModel through the Locator resource.
        /// </summary>
        public Login()
        {
            InitializeComponent();
        }
    }
}
