// Stand-in for the control library (Telerik.Windows.Controls): the frame, the data-bound list box with its
// check mode and item taps, and the trial reminder with its usage record. Written from this app's calls.
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace Telerik.Windows.Controls
{
    public class RadPhoneApplicationFrame : PhoneApplicationFrame
    {
    }

    public class RadDataBoundListBoxItem : ContentControl
    {
    }

    public static class InteractionEffectManager
    {
        public static IList<Type> AllowedTypes { get; } = new List<Type>();
    }

    public class IsCheckModeActiveChangedEventArgs : EventArgs
    {
        public bool CheckBoxesVisible { get; internal set; }
    }

    public class ListBoxItemTapEventArgs : EventArgs
    {
        public RadDataBoundListBoxItem Item { get; internal set; }
    }

    public class RadDataBoundListBox : ItemsControl
    {
        private bool _isCheckModeActive;

        public bool IsCheckModeEnabled { get; set; }
        public List<object> CheckedItems { get; } = new List<object>();
        public event EventHandler<IsCheckModeActiveChangedEventArgs> IsCheckModeActiveChanged;
        public event EventHandler<ListBoxItemTapEventArgs> ItemTap;

        /// <summary>
        /// Turning check mode off clears the ticked items.
        /// </summary>
        public bool IsCheckModeActive
        {
            get { return _isCheckModeActive; }
            set
            {
                if (_isCheckModeActive == value || !IsCheckModeEnabled) return;
                _isCheckModeActive = value;
                if (!value) CheckedItems.Clear();
                if (IsCheckModeActiveChanged != null)
                    IsCheckModeActiveChanged(this, new IsCheckModeActiveChangedEventArgs { CheckBoxesVisible = value });
            }
        }

        internal void Tap(object item)
        {
            if (ItemTap != null) ItemTap(this, new ListBoxItemTapEventArgs { Item = new RadDataBoundListBoxItem { Content = item } });
        }
    }
}
