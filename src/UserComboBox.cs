/*
 * Keeps the combo box selection and a numeric ItemData dependency property in step. Setting
 * ItemData selects the item carrying that value, and picking an item writes its value back. Both
 * directions pass through the ItemData setter, and both cast items to UserComboBoxItem.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace PelveTro
{
    public class UserComboBox : ComboBox, INotifyPropertyChanged
    {

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }




        public static readonly DependencyProperty ItemDataProperty = DependencyProperty.Register("ItemData", typeof(double), typeof(UserComboBox), new PropertyMetadata((double)uint.MaxValue, new PropertyChangedCallback(OnPropertyCallBack)));

        private static void OnPropertyCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            UserComboBox u = (UserComboBox)sender;
            // The callback runs the value through the CLR setter so the selection follows bound
            // values too. The setter does not set an unchanged value again, so this does not loop
            // and a one-way binding stays.
            u.ItemData = (double)e.NewValue;
        }

        public double ItemData
        {
            get { return (double)GetValue(ItemDataProperty); }
            set
            {
                // Setting SelectedIndex raises OnSelectionChanged, which calls this setter again
                // with the same value. The equality check below ends that round. A value that no
                // item carries gives -1 and clears the selection.
                SelectedIndex = GetIndexFromItemData(value);
                if (value != ItemData)
                {
                    SetValue(ItemDataProperty, value);
                }
            }
        }

        private int GetIndexFromItemData(double value)
        {
            var temp = Items;
            UserComboBoxItem tempItem;
            var result = -1;
            int i = 0, j = temp.Count;
            // This is a linear scan for the first match. The uint item data is compared exactly as
            // a double, so 3.0 matches an item holding 3 and 3.5 matches none. An empty list or no
            // match leaves i equal to j, so the result stays -1.
            for (i = 0; i < j; i++)
            {
                tempItem = (UserComboBoxItem)temp[i];
                if (tempItem.ItemData == value) break;
            }

            if (i < j) result = i;

            return result;
        }

        protected override void OnSelectionChanged(System.Windows.Controls.SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (e.AddedItems.Count > 0)
            {
                UserComboBoxItem item = e.AddedItems[0] as UserComboBoxItem;
                ItemData = item.ItemData;
            }

        }

    }


    class UserComboBoxItem : ComboBoxItem
    {
        public uint ItemData { get; set; }
    }

}
