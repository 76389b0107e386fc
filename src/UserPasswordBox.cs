using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;
using System.ComponentModel;

namespace PelveTro
{
    public class UserPasswordBox : TextBox, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public static readonly DependencyProperty TextValueProperty = DependencyProperty.Register("TextValue", typeof(string), typeof(UserPasswordBox), new PropertyMetadata("Hello World", new PropertyChangedCallback(OnPropertyCallBack)));
        /// <summary>
        /// The same 32 asterisks are shown whatever the stored value's length.
        /// </summary>
        private const string DisplayText = "********************************";
        /// <summary>
        /// True from the moment the mask is shown until the user first edits it.
        /// </summary>
        private bool IsMasked = false;
        private bool IsFirstGotFocuse = false;
        private string PreString;
        private int PreCursor;

        private static void OnPropertyCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            UserPasswordBox u = (UserPasswordBox)sender;
            u.TextValue = (string)e.NewValue;
        }

        public string TextValue
        {
            get { return (string)GetValue(TextValueProperty); }
            set
            {
                // The box never shows the stored value. It lives only in TextValue. An unchanged
                // value is not set again, so the callback's pass through here keeps a binding.
                IsMasked = true;
                Text = DisplayText;
                if (value != TextValue)
                {
                    SetValue(TextValueProperty, value);
                }
            }
        }

        public string AllowInputText { get; set; }
        public int LimitText { get; set; }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            base.OnPreviewTextInput(e);

            string str = e.Text;
            //检查输入是否合法
            if (AllowInputText != null && AllowInputText.Contains(str) == false)
            {
                e.Handled = true;
                return;
            }


            // The first typed character strips the mask, so input starts from empty text instead
            // of being appended to asterisks. Asterisks typed after that are kept.
            if (IsMasked)
            {
                IsMasked = false;
                Text = Text.Replace("*", "");
            }

        }
        protected override void OnSelectionChanged(RoutedEventArgs e)
        {
            base.OnSelectionChanged(e);
            PreCursor = SelectionStart;
        }

        protected override void OnTextChanged(System.Windows.Controls.TextChangedEventArgs e)
        {
            base.OnTextChanged(e);

            // Deleting or pasting into the mask strips what is left of it too, as typing does.
            if (IsMasked && Text != DisplayText)
            {
                IsMasked = false;
                Text = Text.Replace("*", "");
            }

            // Going past the limit with no selection restores the previous text and caret. With
            // LimitText 8, a ninth character is undone. The mask is not held to the limit.
            if (!IsMasked && LimitText > 0 && SelectionLength == 0 && Text.Length > LimitText)
            {
                Text = PreString;
                SelectionStart = PreCursor;
                e.Handled = true;
                return;
            }

            PreString = Text;
        }


        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            //只在输入完成后写入
            if (DisplayText.CompareTo(Text) == 0)
            { return; }
            TextValue = Text;
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            IsFirstGotFocuse = true;
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            // Only the first mouse-up after focus selects everything, so a click replaces the
            // contents. Later clicks just place the caret.
            if (IsFirstGotFocuse)
                this.SelectAll();
            IsFirstGotFocuse = false;
        }

    }

}
