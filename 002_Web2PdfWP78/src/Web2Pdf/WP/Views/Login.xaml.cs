using System.Windows;
using Microsoft.Phone.Controls;
using Web2Pdf.WP78.ViewModel;

namespace Web2Pdf.WP.Views
{
    public partial class Login : PhoneApplicationPage
    {
        /// <summary>
        /// The page defines no DataContext or content, so it has nothing to bind yet.
        /// </summary>
        public Login()
        {
            InitializeComponent();
        }
    }
}
