// Stand-in for the Xceed WPF toolkit controls (the package is not served): only what the XAML uses.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    public class WatermarkTextBox : TextBox
    {
        public object Watermark { get; set; }
    }

    public enum DateTimeFormat { Custom }

    public class DateTimePicker : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(DateTime?), typeof(DateTimePicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((DateTimePicker)d).Text = ((DateTime?)e.NewValue)?.ToString(((DateTimePicker)d).FormatString)));
        public DateTime? Value { get => (DateTime?)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public DateTimeFormat Format { get; set; }
        public string FormatString { get; set; }

        // Typed text that parses in FormatString sets Value; other text leaves Value as it was.
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (Text != Value?.ToString(FormatString) && DateTime.TryParseExact(Text, FormatString, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime date))
                Value = date;
        }
    }
}
