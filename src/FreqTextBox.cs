/*
 * A TextBox for frequencies: the bound value, TextValue, is kept in base units and shown divided
 * by one million with six decimals, and typed text is converted back when focus leaves. Characters
 * are filtered by AllowInputText as they arrive, and LimitText caps the length by restoring the
 * last accepted text. On lost focus the text is parsed, multiplied by one million and checked
 * against the ranges from SetFreqRange and AddFreqRange; a value outside every range is dropped
 * and the current value shown again. The TextValue setter is the one path that updates both Text
 * and the dependency property, and the property callback routes binding changes through it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Globalization;

namespace PelveTro
{
    public class FreqTextBox : TextBox, INotifyPropertyChanged
    {
        /// <summary>
        /// 聲明PropertyChanged 事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 通知屬性改變
        /// </summary>
        /// <param name="propertyName">屬性名</param>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));             
            }
        }

        public static readonly DependencyProperty TextValueProperty = DependencyProperty.Register("TextValue",
                                                                                     typeof(double),
                                                                                     typeof(FreqTextBox),
                                                                                     new PropertyMetadata((double)0xFFFFFFFF,
                                                                                     new PropertyChangedCallback(OnPropertyCallBack)));
        #region
        /// <summary>
        /// Maps each inclusive lower bound to its inclusive upper bound. It stays null until
        /// SetFreqRange gets a nonempty dictionary, and while null every value counts as in range.
        /// </summary>
        private Dictionary<double, double> TextValueRange;
        /// <summary>
        /// PreString and PreCursor hold the last text accepted by OnTextChanged and the caret from
        /// the last selection change, which OnTextChanged puts back when an edit runs over
        /// LimitText.
        /// </summary>
        private string PreString;
        private int PreCursor;
       
        /// <summary>
        /// A fixed en-US format without user overrides, so the decimal separator is a period for
        /// both display and parsing whatever the user's culture.
        /// </summary>
        private NumberFormatInfo LanguageFormat = new CultureInfo("en-US", false).NumberFormat;
        /// <summary>
        /// 構造
        /// </summary>
        public FreqTextBox()
        {
            // Turns the input method editor off for this box.
            InputMethod.SetIsInputMethodEnabled(this, false);
        }
        private static void OnPropertyCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            //如果屬性改變，則會激發屬性改變事件
            FreqTextBox control = (FreqTextBox)sender;
            // Routes bound changes through the setter so Text follows them. The setter does not
            // set the same value again, so this does not loop and a one-way binding stays.
            control.TextValue = (double)e.NewValue;
        }
       
        /// <summary>
        /// 獲取或設置頻率數值
        /// </summary>
        public double TextValue
        {
            get { return (double)GetValue(TextValueProperty); }
            set
            {
                // Text is rewritten on every set, even when the value is unchanged; OnLostFocus
                // relies on this to put the current value back over rejected text.
                Text = GetDisplay(value);              
                if (value != TextValue)
                {
                    SetValue(TextValueProperty, value);
                }
            }
        }
  
        /// <summary>
        ///  只允許輸入的字符串
        /// </summary>
        public string AllowInputText { get; set; }
        /// <summary>
        /// 設置輸入的限制字符串的長度值
        /// </summary>
        public int LimitText { get; set; }
        /// <summary>
        /// 設置範圍
        /// </summary>
        /// <param name="freqRange"></param>
        public void SetFreqRange(Dictionary<double, double> freqRange)
        {
            int count = freqRange.Count;
            // An empty dictionary leaves the current ranges in place; otherwise they are replaced
            // by a fresh copy of the given entries.
            if (count <= 0)
            {
                return;
            }
            if (TextValueRange != null)
            {
                TextValueRange.Clear();
            }
            TextValueRange = new Dictionary<double, double>();
            foreach (KeyValuePair<double, double> item in freqRange)
            {
                lock (TextValueRange)
                {
                    if (TextValueRange.ContainsKey(item.Key))
                    {
                        TextValueRange[item.Key] = item.Value;
                    }
                    else
                    {
                        TextValueRange.Add(item.Key, item.Value);
                    }
                }
            }
        }
        /// <summary>
        ///  增加範圍
        /// </summary>
        /// <param name="freqRange"></param>
        public void AddFreqRange(Dictionary<double, double> freqRange)
        {
            // Merges into the existing ranges: a lower bound already present gets the new upper
            // bound. TextValueRange must already exist, so SetFreqRange with at least one entry
            // has to run first; before that the lock on the null field throws.
            int count = freqRange.Count;
            if (count <= 0)
            {
                return;
            }

            foreach (KeyValuePair<double, double> item in freqRange)
            {
                lock (TextValueRange)
                {
                    if (TextValueRange.ContainsKey(item.Key))
                    {
                        TextValueRange[item.Key] = item.Value;
                    }
                    else
                    {
                        TextValueRange.Add(item.Key, item.Value);
                    }
                }
            }
        }
        /// <summary>
        /// 獲取所要顯示的字符串
        /// </summary>
        /// <param name="value">數值</param>
        /// <returns>字符串</returns>
        public string GetDisplay(double value)
        {
            // Divides by one million and keeps six decimals: 146025000 shows as "146.025000".
            return (value / 1000000).ToString("F6", LanguageFormat);
        }

        /// <summary>
        /// 返回mem中數值
        /// </summary>
        /// <param name="text">顯示字符串</param>
        /// <returns>浮點數</returns>
        public double GetMemValue(string text)
        {            
            #region 實現

            double megahertz = 0;
            // Only digits and a period are accepted; a sign, spaces, thousands separators or an
            // empty string make TryParse fail and leave megahertz at 0, so such text becomes the
            // value 0 rather than an error. Example: "146.025" gives about 146025000.
            double.TryParse(text, NumberStyles.AllowDecimalPoint, LanguageFormat, out megahertz);
            return megahertz * 1000000;
            #endregion
        }

        /// <summary>
        /// 判斷新的值是否超限值
        /// </summary>
        /// <param name="newValue">新值</param>
        /// <returns>true 超過限制值 false 沒有超過限制值</returns>
        private bool IsOutOfRange(double newValue)
        {
            #region 實現
            if (TextValueRange == null || TextValueRange.Count <= 0)
            {
                return false;
            }
            bool inRange = false;

            // In range when any one entry contains the value, both bounds included. Example: with
            // {136000000: 174000000}, 174000000 is accepted and 174000001 is out of range.
            foreach (KeyValuePair<double, double> item in TextValueRange)
            {
                if (newValue >= item.Key)
                {
                    if (newValue <= item.Value)
                    {
                        inRange = true;
                        break;
                    }
                }

            }
            return !inRange;
            #endregion
        }

        /// <summary>
        /// PreviewTextInput事件
        /// </summary>
        /// <param name="e">TextCompositionEventArgs 事件</param>
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            base.OnPreviewTextInput(e);
            #region 實現  

           
            string textEntered = e.Text;
            // A null AllowInputText accepts everything. Otherwise the entered text must occur as a
            // substring of AllowInputText, and marking the event handled drops the input before it
            // reaches Text.
            if (this.AllowInputText!=null && !this.AllowInputText.Contains(textEntered))
            {
                e.Handled = true;
            }
        
            #endregion
        }

   
        protected override void OnSelectionChanged(RoutedEventArgs e)
        {
            base.OnSelectionChanged(e);
            this.PreCursor = this.SelectionStart;
        }
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            // Only an edit with no selection that runs over LimitText is undone; a LimitText of
            // zero or less disables the check. Setting Text back raises TextChanged again and
            // re-enters this method with the restored text.
            if (this.LimitText > 0&& this.SelectionLength == 0 && this.Text.Length > this.LimitText)
            {
                this.Text = this.PreString;
                this.SelectionStart = this.PreCursor;
                e.Handled = true;
            }
            else
            {
                this.PreString = this.Text;
            }
        }
        /// <summary>
        /// 失去焦點操作設置新值
        /// </summary>
        /// <param name="e">RoutedEventArgs事件</param>
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            #region 實現
           double newValue= GetMemValue(this.Text);
           // Out-of-range input assigns the current value to itself; the setter then rewrites Text
           // from it and skips SetValue, so the typed text is discarded and nothing reaches the
           // binding. Unparsable text arrives here as 0 and is judged like any other value.
           if (IsOutOfRange(newValue))
           {              
               TextValue = TextValue;
           }
           else
           {
               TextValue = newValue;
           }
            #endregion
        }
        #endregion
    }
}
