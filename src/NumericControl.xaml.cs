/*
 * A spin-box user control that keeps a stored value, NumericValue, in mem units and shows it in
 * display units, with up and down buttons and a text box named ValueText. The scales are linear:
 * mem MemMinValue + n × MemIncrement shows as MinValue + n × Increment, and both conversions count
 * whole steps. Exact mem values can carry text labels through SetSpecialTextValue; the setter
 * shows a label instead of a number, the buttons step through the labelled keys when the value is
 * outside MinValue to MaxValue, and the focus handlers map a label back to its key. The
 * NumericValue setter is the one place that updates both the text and the dependency property, and
 * OldValue holds the fallback used when the box is left empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Input;

namespace PelveTro
{
    /// <summary>
    /// 类说明：数字控件
    /// </summary> 
    /// 
    public partial class NumericControl : UserControl, INotifyPropertyChanged
    {
        #region 构造函数
        /// <summary>
        /// 特殊值对应的显示字符串
        /// </summary>
        Dictionary<double, string> specialTextValue = new Dictionary<double, string>();
        public NumericControl()
        {
            InitializeComponent();
            // An empty AllowInputText turns off character filtering, and a LimitText of -1 turns
            // off the length cap in ValueText_TextChanged.
            AllowInputText = string.Empty;
            LimitText = -1;
          
        }
        #endregion

        #region 事件处理
        /// <summary>
        /// 声明PropertyChanged 事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 通知属性改变
        /// </summary>
        /// <param name="propertyName">属性名</param>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        #region 依赖数据属性
        /// <summary>
        /// 数值属性
        /// </summary>
        public static readonly DependencyProperty NumericValueProperty = DependencyProperty.Register("NumericValue",
                                                                                                typeof(double),
                                                                                                typeof(NumericControl),
                                                                                                new PropertyMetadata((double)0xFFFFFFFF,
                                                                                                new PropertyChangedCallback(OnPropertyCallBack)));
            

        /// <summary>
        /// 属性改变之前发生
        /// </summary>
        /// <param name="sender">事件主体</param>
        /// <param name="e">属性值</param>
        private static void OnPropertyCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            //如果属性改变，则会激发属性改变事件
            NumericControl control = (NumericControl)sender;
            // Goes through the setter so the text box follows bound changes; the setter does not
            // set the same value again, so a one-way binding stays. OldValue receives the
            // previous mem value here.
            control.NumericValue = (double)e.NewValue;
            control.OldValue = (double)e.OldValue;
           
        }
        #endregion

        #region 公共属性
        /// <summary>
        /// 获取或设置数值
        /// </summary>
        public double NumericValue
        {
            get
            {
                // Falls back to 0 if reading the dependency property throws.
                try
                {
                    return (double)GetValue(NumericValueProperty);
                }
                catch (Exception)
                {
                    return 0;
                }
            }
            set
            {
                try
                {
                    string valueShow = string.Empty;
                    // A labelled key wins over the number and is matched by exact double equality,
                    // so a mem value that misses a key by rounding shows as a number. Example:
                    // MemMinValue 0, MemIncrement 1, MinValue 10, Increment 0.5 and mem 4 show
                    // "12".
                    if (!specialTextValue.TryGetValue(value, out valueShow))
                    {
                        valueShow = ConvertMemValueToDisplayValue(value).ToString();
                    }
                    ValueText.Text = valueShow;
                    // The text is refreshed even when the value is unchanged, so assigning the
                    // current value redraws its display form; any exception in the setter is
                    // swallowed without a message.
                    if (value != NumericValue)
                    {
                        SetValue(NumericValueProperty, value);
                    }
                }
                catch (Exception)
                {

                }
            }
        }
        /// <summary>
        /// 获取或设置数字最小值
        /// </summary>
        public double MemMinValue { get; set; }
        /// <summary>
        /// 获取或设置数据的增加值
        /// </summary>
        public double MemIncrement { get; set; }
        /// <summary>
        /// 获取或设置显示的增加值
        /// </summary>
        public double Increment { get; set; }
        /// <summary>
        /// 获取或设置数字最大值
        /// </summary>
        public double MaxValue { get; set; }
        /// <summary>
        /// 获取或设置数字最小值
        /// </summary>
        public double MinValue { get; set; }
        /// <summary>
        ///  只允许输入的字符串
        /// </summary>
        public string AllowInputText { get; set; }
        /// <summary>
        /// 设置输入的限制字符串的长度值
        /// </summary>
        public int LimitText { get; set; }
        /// <summary>
        /// 获取或设置旧值
        /// </summary>
        public double OldValue
        {
            get;
            set;            
        }
        #endregion

        #region 公共函数
        /// <summary>
        /// 显示值转换为mem值
        /// </summary>
        /// <param name="displayValue">显示值</param>
        /// <returns></returns>
        private double ConvertDisplayValueToMemValue(double displayValue)
        {
            // Display to mem: floor the step count, then scale. Example: MinValue 10, Increment
            // 0.5, MemMinValue 0, MemIncrement 1, display 12.2 gives 4.4, then 4, so mem is 4. The
            // int cast truncates toward zero, after rounding to six decimals so that a step count
            // such as 2.9999999999999996 counts as 3.
            int stepCount = (int)Math.Round((displayValue - MinValue) / Increment, 6);
            return stepCount * MemIncrement + MemMinValue;
        }

        /// <summary>
        /// mem值转换为显示值
        /// </summary>
        /// <param name="memValue">mem值</param>
        /// <returns>显示值</returns>
        private double ConvertMemValueToDisplayValue(double memValue)
        {
            // Counts whole mem steps above MemMinValue, truncating toward zero after rounding to
            // six decimals, then scales them to display steps above MinValue. With the values
            // above, mem 4.7 gives 4 steps and shows 12, and mem -0.5 gives 0 steps and shows
            // MinValue. MemIncrement must be nonzero for the count to mean anything.
            int stepCount = (int)Math.Round((memValue - this.MemMinValue) / MemIncrement, 6);
            return stepCount * this.Increment + MinValue;
        }
        /// <summary>
        /// 设置特殊字符串值
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="value">值</param>
        public void SetSpecialTextValue(double key, string value)
        {
            // Adds a label or replaces the one already set for that key; labels then show in place
            // of the number and join the keys the buttons walk.
            lock (specialTextValue)
            {
                if (specialTextValue.ContainsKey(key))
                {
                    specialTextValue[key] = value;
                }
                else
                {
                    specialTextValue.Add(key, value);
                }
            }
        }
        /// <summary>
        /// 批量设置特殊字符串值
        /// </summary>
        /// <param name="dicValue">键值集合</param>
        public void SetSpecialTextValue(Dictionary<double,string> dicValue)
        {
            // An empty dictionary changes nothing; each entry is merged as in the single-key
            // overload.
            int count = dicValue.Count;
            if (count <= 0)
            {
                return;
            }
            foreach (KeyValuePair<double, string> item in dicValue)
            {
                lock (specialTextValue)
                {
                    if (specialTextValue.ContainsKey(item.Key))
                    {
                        specialTextValue[item.Key] = item.Value;
                    }
                    else
                    {
                        specialTextValue.Add(item.Key, item.Value);
                    }
                }
            }
        }
        /// <summary>
        /// 根据值获取key
        /// </summary>
        /// <param name="value">值</param>
        /// <param name="key">键</param>
        /// <returns></returns>
        private bool GetKeyFromValue(string value, ref double key )
        {
           
            int count = specialTextValue.Count;
            if (count <= 0)
            {                
                return false;
            }
            bool result = false; 
            // A linear search by label using case-sensitive ordinal comparison; the first match in
            // enumeration order wins, and key keeps the caller's value when nothing matches.
            foreach (KeyValuePair<double, string> item in specialTextValue)
            {               
                if (item.Value == value)
                {
                    key = item.Key;
                    result = true;
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// 查找某个键的索引，以及前后的键，如果键没有找到，前后都会赋值测试的键值
        /// </summary>
        /// <param name="currentKey">当前键</param>
        /// <param name="preKey">测试开始的前一个键</param>
        /// <param name="nextKey">测试开始的后一个的键</param>
        /// <returns>前后键中的第一个键的索引</returns>
        private int FindIndexOfDictionary(double currentKey,ref double preKey, ref double nextKey)
        {
            int indexOf = -1;
            int count = specialTextValue.Count;
            // With no keys, -1 comes back and preKey and nextKey keep the caller's values.
            if (count <= 0)
            {   
                return indexOf;
            }
            // Walking keys in enumeration order, preKey ends as the key before currentKey and
            // nextKey as the one after it. At the first key preKey stays equal to currentKey, and
            // at the last key nextKey does, which the buttons read as the ends of the cycle.
            // Example: keys 1, 2, 3 with currentKey 2 give preKey 1, nextKey 3 and index 1. A key
            // not present leaves both at the last key and the index at count - 1.
            preKey = currentKey;
            nextKey = currentKey;
            bool blnFind = false;
            foreach (double item in specialTextValue.Keys)
            {
                nextKey = item;
                if (blnFind)
                {
                    break;
                }
                if (item != currentKey)
                {
                    preKey = item;
                }
                else
                {
                    blnFind = true;
                }
              
                indexOf += 1;      
            }
            
            return indexOf;
        }
        #endregion
        #region 事件响应函数区
        /// <summary>
        ///按键点击按钮更改数值
        /// </summary>
        /// <param name="sender">主体</param>
        /// <param name="e">RoutedEventArgs事件</param>
        private void UpButton_Click(object sender, RoutedEventArgs e)
        {         
            double currentValue = ConvertMemValueToDisplayValue(NumericValue);
            double theNextValue = currentValue + Increment;
            // Outside MinValue to MaxValue, where labelled keys can lie, Up moves to the next key
            // and, from the last key, to MemMinValue. An out-of-range value that is not a key
            // moves to the last key.
            if (currentValue > MaxValue || currentValue < MinValue)
            {
               
                double preKey = 0;
                double nextKey = 0;
                this.FindIndexOfDictionary(this.NumericValue, ref preKey, ref nextKey);
               
                if (NumericValue == nextKey)
                {
                    NumericValue = MemMinValue;
                }
                else
                {
                    NumericValue = nextKey;
                }
            }
            else if (theNextValue > MaxValue)
            {
                // Example: MinValue 10, MaxValue 12 and Increment 0.5; from display 12 the next
                // 12.5 is past the maximum, so with no labels the value wraps to MemMinValue.
                if (specialTextValue.Count <= 0)
                {
                    NumericValue = MemMinValue;
                }
                else
                {
                    // Stepping up from the maximum goes to the first special key, so Up walks
                    // every key before it wraps to the minimum.
                    NumericValue = specialTextValue.Keys.ElementAt(0);
                }              
            }
            else
            {
                // Steps in mem units; the display moves by Increment as long as the mem value sits
                // on a step.
                NumericValue = NumericValue + MemIncrement;
            }
            // Stores the display value from before the click, overwriting the old mem value the
            // property callback has just put in OldValue whenever the value changed.
            OldValue = currentValue;
        }
        /// <summary>
        /// 按键点击按钮更改数值
        /// </summary>
        /// <param name="sender">主体</param>
        /// <param name="e">RoutedEventArgs事件</param>
        private void DownButton_Click(object sender, RoutedEventArgs e)
        {
            double currentValue = ConvertMemValueToDisplayValue(NumericValue);
            double theNextValue = currentValue - Increment;
            // Mirrors Up: outside the range, Down moves to the previous key and, from the first
            // key, to the mem value of MaxValue; an out-of-range value that is not a key moves to
            // the last key.
            if (currentValue > MaxValue || currentValue < MinValue)
            {
           
                double preKey = 0;
                double nextKey = 0;
                this.FindIndexOfDictionary(this.NumericValue, ref preKey, ref nextKey);
                if (NumericValue == preKey)
                {
                    // Example: MinValue 10, Increment 0.5, MemMinValue 0, MemIncrement 1 and
                    // MaxValue 12 give mem 4.
                    NumericValue = ConvertDisplayValueToMemValue(MaxValue);
                }
                else
                {
                    NumericValue = preKey;
                }
            }
            else if (theNextValue < MinValue)
            {
                if (specialTextValue.Count <= 0)
                {
                    this.NumericValue = ConvertDisplayValueToMemValue(MaxValue);
                }
                else
                {
                    // Stepping down from the minimum goes to the last special key in enumeration
                    // order, so Down walks every key, the reverse of Up, before it wraps to the
                    // maximum.
                    this.NumericValue = specialTextValue.Keys.Last();
                }                
            }
            else
            {
                NumericValue = NumericValue - MemIncrement;
            }
            // As in Up, OldValue ends as the display value from before the click.
            OldValue = currentValue;
        }

        /// <summary>
        /// 输入的值经过验证要不就提示改变
        /// 此时将修改值更新到显示控件上
        /// 同时更新绑定的值
        /// </summary>
        /// <param name="sender">TextBox</param>
        /// <param name="e">数据改变事件</param>
        private void ValueText_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {               
                double result = 0.0;
                // A label in the box selects its key directly and skips parsing, snapping and
                // clamping.
                if (GetKeyFromValue(ValueText.Text, ref result))
                {
                    this.NumericValue = result;
                    return;
                }
                string checkValue = this.ValueText.Text;
                // An emptied box is refilled with OldValue's text, formatted with the current
                // culture, and that text is then parsed like typed input.
                if (checkValue == string.Empty)
                {
                  this.ValueText.Text=Convert.ToString(OldValue);
                }
                // Parses with the current culture; a failure here or below lands in the catch,
                // which sets the mem value of MinValue.
                result = double.Parse(ValueText.Text);
                // Snaps down to a multiple of Increment counted from zero, not from MinValue. The
                // result is then clamped. Example: Increment 0.5, 12.3 becomes 12.0; Increment 0.1,
                // 0.3 stays 0.3.
                result = ((int)Math.Round(result / Increment, 6)) * Increment;
                // Clamping follows snapping, so MinValue and MaxValue themselves are accepted even
                // when they are not multiples of Increment.
                if (result < MinValue)
                {
                    result = MinValue;
                }
                if (result > MaxValue)
                {
                    result = MaxValue;
                }

                NumericValue = ConvertDisplayValueToMemValue(result);
            }
            catch (Exception)
            {
                NumericValue = ConvertDisplayValueToMemValue(MinValue);
            }
        }
        /// <summary>
        /// 输入的值经过验证是或否正确的值
        /// </summary>
        /// <param name="sender">TextBox</param>
        /// <param name="e">PreviewTextInput事件</param>
        private void ValueText_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
         
            string textEntered = e.Text;
            TextBox textBox = sender as TextBox;
            string newString = textBox.Text;
            try
            {
                // An empty AllowInputText means no character filter. It comes first, because the
                // parse below throws on a decimal number or a special label.
                if (this.AllowInputText != string.Empty && !AllowInputText.Contains(textEntered))
                {
                    e.Handled = true;
                }   
                // newString is the text before this keystroke, since e.Text is not applied yet; an
                // integer there becomes OldValue, the fallback ValueText_LostFocus uses for an
                // emptied box.
                if (newString!= string.Empty)
                {
                    OldValue = Convert.ToInt32(newString);
                }
            }
            catch (Exception)
            {
                
            }
        
            
           
        }

        /// <summary>
        /// Records the caret for ValueText_TextChanged to restore when an edit runs over LimitText.
        /// </summary>
        private void ValueText_SelectionChanged(object sender, RoutedEventArgs e)
        {
            this.PreCursor = this.ValueText.SelectionStart;
        }


        private string PreString;
        private int PreCursor;
        private void ValueText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // An edit with no selection that makes the text longer than a positive LimitText is
            // undone by restoring PreString and the caret; any other edit becomes the new
            // PreString.
            if (LimitText >0 && this.ValueText.SelectionLength == 0 && this.ValueText.Text.Length > this.LimitText)
            {
                this.ValueText.Text = this.PreString;
                this.ValueText.SelectionStart = this.PreCursor;
                e.Handled = true;
            }
            else
             {
                   this.PreString = this.ValueText.Text;
             }
        }

        private void ValueText_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                double result = 0.0;
                // Focusing a label sets the mem value to its key, and the setter then shows the
                // same label again.
                if (GetKeyFromValue(ValueText.Text, ref result))
                {
                    this.NumericValue = result;
                    return;
                }
                string checkValue = this.ValueText.Text;
                if (checkValue != string.Empty)
                {
                    OldValue = Convert.ToDouble(checkValue);
                }
            }
            catch (Exception)
            {
                NumericValue = 0;
            }
          
        }
        #endregion
    }
}
