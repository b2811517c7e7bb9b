/*
 * Declares the dialog contract: a plain alert and an OK/cancel question with callbacks.
 */
using System;

namespace Web2Pdf.WP78.Infrastructure.Alert
{
    public interface IDialogsService
    {
        void Alert(string title, string mssg);
        void Question(string title, string question, Action onOk, Action onCancel);
    }
} 
