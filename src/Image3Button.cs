/*
 * Defines a button that carries three string properties for its normal, hover and pressed
 * backgrounds. They are dependency properties, so they can be set from XAML, styles or bindings.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Effects;
using System.Windows.Controls.Primitives;

namespace PelveTro
{
    public class Image3Button : Button
    {
        /// <summary>
        /// Registered without metadata, so the default is null and changing the value triggers no
        /// callback of its own.
        /// </summary>
        public static readonly DependencyProperty NormalBgProperty = DependencyProperty.Register("NormalBg", typeof(string), typeof(Image3Button));
        public string NormalBg
        {
            get { return (string)GetValue(NormalBgProperty); }
            set { SetValue(NormalBgProperty, value); }
        }

        public static readonly DependencyProperty HoverBgProperty = DependencyProperty.Register("HoverBg", typeof(string), typeof(Image3Button));
        public string HoverBg
        {
            get { return (string)GetValue(HoverBgProperty); }
            set { SetValue(HoverBgProperty, value); }
        }

        public static readonly DependencyProperty PressedBgProperty = DependencyProperty.Register("PressedBg", typeof(string), typeof(Image3Button));
        public string PressedBg
        {
            get { return (string)GetValue(PressedBgProperty); }
            set { SetValue(PressedBgProperty, value); }
        }
    }
}
