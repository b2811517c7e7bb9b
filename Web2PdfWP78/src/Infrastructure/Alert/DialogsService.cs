/*
 * Shows modal system message boxes: a plain OK alert, and an OK/Cancel question that runs one of
 * two callbacks after the box closes.
 */
using System.Windows;

namespace Web2Pdf.WP78.Infrastructure.Alert
{
    public class DialogsService : IDialogsService
    {
        public void Alert(string title, string mssg)
        {
            MessageBox.Show(mssg, title, MessageBoxButton.OK);
        }

        public void Question(string title, string question, System.Action onOk, System.Action onCancel)
        {
            var res = MessageBox.Show(question, title, MessageBoxButton.OKCancel);
            if (res == MessageBoxResult.OK)
            {
                onOk();
                return;
            }
            // Any result other than OK takes the cancel path.
            onCancel();
        }
    }
}
