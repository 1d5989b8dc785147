using System.Windows;

namespace Dravovel.Supplementary
{
    /// <summary>
    /// Attached properties that buttons built in code carry: the icon style shown on the button
    /// and the data item that the button acts on.
    /// </summary>
    public static class Attached
    {
        public static readonly DependencyProperty ImageIconProperty =
            DependencyProperty.RegisterAttached("ImageIcon", typeof(Style), typeof(Attached));

        public static readonly DependencyProperty ButtonDataProperty =
            DependencyProperty.RegisterAttached("ButtonData", typeof(object), typeof(Attached));

        public static Style GetImageIcon(DependencyObject element) => (Style)element.GetValue(ImageIconProperty);
        public static void SetImageIcon(DependencyObject element, Style value) => element.SetValue(ImageIconProperty, value);
        public static object GetButtonData(DependencyObject element) => element.GetValue(ButtonDataProperty);
        public static void SetButtonData(DependencyObject element, object value) => element.SetValue(ButtonDataProperty, value);
    }
}
