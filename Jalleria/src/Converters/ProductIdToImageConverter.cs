using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using MobileApi;

namespace Jalleria.Converters
{
    /// <summary>
    /// Card image of a product id, the same image a PersonCard of that product shows.
    /// </summary>
    public class ProductIdToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;
            return ImageSource.FromUri(new Uri(new PersonCard { ProductID = value.ToString() }.CardImageUrl));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
