/*
 * WPF value converters that turn device types, booleans, ints and doubles into the image paths,
 * Visibility values, enabled flags and text that bindings show, and some of them back again. Each
 * class stands alone and keeps no state, so one instance can serve any number of bindings. The
 * device-type converters unbox value straight to emDeviceType, so a null value throws rather than
 * reaching a default case. Four of the seven ConvertBack methods return a fixed value or null
 * without reading their input; BOOLToVisibility, IntTypeToDouble and DoubleValueConverter read the
 * target-side value.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace PelveTro
{
    [ValueConversion(typeof(emDeviceType), typeof(string))]
    public class DeviceTypeToImageConverter : IValueConverter
    {
        #region 从机图标转换

        /// <summary>
        /// Maps each device type to a relative image path. RepeaterSubMaster reuses the master
        /// image, and any value without its own case gets the slave image.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //value为要转换的对象，parameter 为转换的参数
            emDeviceType type = (emDeviceType)value;
            switch (type)
            {
                case emDeviceType.Site:
                    return "Images/Index.png";
                case emDeviceType.Radio:
                    return "Images/Radio.png";
                case emDeviceType.RepeaterMaster:
                    return "Images/RepeaterMaster.png";
                case emDeviceType.RepeaterSlave:
                    return "Images/RepeaterSlave.png";
                case emDeviceType.RepeaterSubMaster:
                    return "Images/RepeaterMaster.png";
                case emDeviceType.RepeaterSlaveData:
                    return "Images/RepeaterSlaveData.png";
                default:
                    return "Images/RepeaterSlave.png";
            }
        }

        /// <summary>
        /// Returns RepeaterMaster whatever path comes back, so a two-way binding through this
        /// converter always writes RepeaterMaster to its source.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return emDeviceType.RepeaterMaster;
        }
        #endregion
    }
    [ValueConversion(typeof(emDeviceType), typeof(Visibility))]
    public class DeviceTypeToVisibility: IValueConverter
    {
        #region 
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A missing parameter yields null instead of a Visibility, and value is not read at
            // all.
            if (parameter == null)
            {
                return null;
            }
            int tParameter = -1;
            // TryParse overwrites the -1 with 0 when the parameter is not an integer, so text such
            // as "a" acts like any number other than 2 or 4.
            int.TryParse(parameter.ToString(), out tParameter);            
            //value为要转换的对象，parameter 为转换的参数
            emDeviceType type = (emDeviceType)value;
            // Parameter 2 or 4 shows the repeater types and hides Site; any other parameter does
            // the opposite. Example: parameter "4" gives Collapsed for Site and Visible for
            // RepeaterSlaveData. Types without a case stay collapsed for every parameter.
            switch (type)
            {
                case emDeviceType.Site:
                    if (tParameter == 2 || tParameter == 4)
                    {
                        return Visibility.Collapsed;
                    }
                    else
                    {
                        return Visibility.Visible;
                    }
                   
                case emDeviceType.RepeaterMaster:
                case emDeviceType.RepeaterSubMaster:
                    if (tParameter == 2 || tParameter == 4)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                    
                case emDeviceType.RepeaterSlave:
                case emDeviceType.RepeaterSlaveData:
                    if (tParameter == 2 || tParameter == 4)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                   
                default:
                    return Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
        #endregion
    }

    [ValueConversion(typeof(int), typeof(double))]
    public class IntTypeToDouble : IValueConverter
    {
        #region 
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                #region 实现
                // Unboxing needs exactly a boxed int; a long, a string or null throws, and the
                // catch turns that into a console message and a null result.
                return (double)((int)value);
                #endregion
            }
            catch (Exception exp)
            {
                Console.WriteLine(exp.Message);
                return null;
            }
        }

        /// <summary>
        /// The cast truncates toward zero: 3.9 becomes 3 and -3.9 becomes -3. A value that is not a
        /// boxed double, null included, throws and yields null after a console message.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                #region 实现
                //返回数值向模型赋值
                return (int)((double)value);
                #endregion
            }
            catch (Exception exp)
            {
                Console.WriteLine(exp.Message);
                return null;
            }
        }
        #endregion
    }

    [ValueConversion(typeof(emDeviceType), typeof(Visibility))]
    public class DeviceTypeToBOOL : IValueConverter
    {
        #region
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //value为要转换的对象，parameter 为转换的参数
            emDeviceType type = (emDeviceType)value;

            // Returns a Visibility, not a bool: Visible for master and sub-master repeaters,
            // Hidden otherwise. Hidden keeps the element's layout space, unlike the Collapsed used
            // by the other visibility converters here.
            switch (type)
            {
                case emDeviceType.RepeaterMaster:
                case emDeviceType.RepeaterSubMaster:
                    return Visibility.Visible;
                default:
                    return Visibility.Hidden;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
        #endregion
    }

    [ValueConversion(typeof(emDeviceType), typeof(bool))]
    public class DeviceTypeToBOOL_ForEnable : IValueConverter
    {
        #region
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //value为要转换的对象，parameter 为转换的参数
            emDeviceType type = (emDeviceType)value;

            // The same split as DeviceTypeToBOOL as a flag: master and sub-master repeaters get
            // false and every other type true, so a control bound through it is disabled exactly
            // where that converter shows its element.
            switch (type)
            {
                case emDeviceType.RepeaterMaster:
                case emDeviceType.RepeaterSubMaster:
                    return false;
                default:
                    return true;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
        #endregion
    }

    [ValueConversion(typeof(Boolean), typeof(Visibility))]
    public class BOOLToVisibility : IValueConverter
    {
        #region
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //value为要转换的对象，parameter 为转换的参数
            Boolean visible = (Boolean)value;

            // False gives Collapsed, so the element also gives up its layout space.
            if(visible)
            {
                return Visibility.Visible;
            }
            else
            {
                return Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility nVisible = (Visibility)value;
            // Only Visible maps back to true; Hidden and Collapsed both give false, which matches
            // Convert for the two values it produces.
            if (nVisible == Visibility.Visible)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
    }

    [ValueConversion(typeof(double), typeof(string))]
    public class DoubleValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //返回由模型向视图显示的值
            try
            {
                // Formats with the thread's current culture, not the culture argument; a null
                // value throws inside the try and shows as "0".
                return value.ToString();
            }
            catch(Exception)
            {
                return "0";
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // double.Parse reads the text with the current culture as well, matching Convert's
            // formatting; a value that is not a string fails the cast and lands in the catch too.
            try
            {
                //返回数值向模型赋值
                return double.Parse((string)value);
            }
            catch(Exception)
            {
                // Null or unparsable text leaves the model's value as it was.
                return Binding.DoNothing;
            }
        }
    }
}
