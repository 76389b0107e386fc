/*
 * A text box that filters typed characters, caps the text length and copies its text into a
 * bindable TextValue dependency property when focus leaves. OnPreviewTextInput drops input outside
 * AllowInputText. OnTextChanged then undoes any change that goes past LimitText, restoring the
 * text and caret recorded from earlier changes and selections. Values that arrive through
 * TextValue are written into Text and get the same length check.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;

namespace PelveTro
{
    public class UserTextBox : TextBox, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region Define Property

        public static readonly DependencyProperty TextValueProperty = DependencyProperty.Register("TextValue", typeof(string), typeof(UserTextBox), new PropertyMetadata("Hello World", new PropertyChangedCallback(OnPropertyCallBack)));
        private int PreCursor;
        private string PreString;
        private string PreStringOld;

        private static void OnPropertyCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            UserTextBox u = (UserTextBox)sender;
            u.TextValue = (string)e.NewValue;
            // PreStringOld holds the last value received through the dependency property, and
            // preStringOld exposes it.
            u.PreStringOld = (string)e.NewValue;
        }

        public string TextValue
        {
            get { return (string)GetValue(TextValueProperty); }
            set
            {
                // Assigning Text runs OnTextChanged, so the length limit also applies to values
                // set here. An unchanged value is not set again, so the callback's pass through
                // here keeps a one-way binding.
                Text = value;
                if (value != TextValue)
                {
                    SetValue(TextValueProperty, value);
                }
            }
        }

        public string AllowInputText { get; set; }
        public int LimitText { get; set; }
        public double MaxValue { get; set; }
        public double MinValue { get; set; }

        public string preString
        {
            get { return PreString; }
            set { PreString = value; }
        }

        public string preStringOld
        {
            get { return PreStringOld; }
            set { PreStringOld = value; }
        }
        #endregion

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            base.OnPreviewTextInput(e);

            string str = e.Text;

            //检查输入是否合法
            if (AllowInputText != null && AllowInputText.Contains(str) == false)
            {
                // Contains tests for a substring, so with AllowInputText "0123456789" a typed "5"
                // passes and "a" is dropped. A null AllowInputText allows all input.
                e.Handled = true;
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

            var textLength = GetTextLen(Text);
            // Nothing is undone while text is selected. With LimitText 8 and no selection, a
            // change that reaches nine counted units is rolled back.
            if (LimitText > 0 && SelectionLength == 0 && textLength > LimitText)
            {
                // Reassigning Text runs this handler again. The restored text fits the limit, so
                // PreString is stored again unchanged.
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
            // Because the value goes through the setter here, the dependency property, and so any
            // binding, is updated only when focus leaves.
            TextValue = Text;
        }

        /// <summary>
        /// Length is counted in bytes of Encoding.Default, not in characters, so a character that
        /// encodes to two bytes uses two units of LimitText. Empty text counts as 0.
        /// </summary>
        private int GetTextLen(string text)
        {
            if (text == string.Empty)
            { return 0; }
            var encode = System.Text.Encoding.Default;
            var btSource = encode.GetBytes(text);
            return btSource.Length;
        }
    }
}
