/*
 * Stand-in for the SharpVectors library, which no package registry here serves: only the one
 * control the XAML uses. The SVG named by Source is read from the application's resources, drawn
 * by the Svg package and shown in the Viewbox.
 */
using Svg;
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Imaging;

[assembly: XmlnsDefinition("http://sharpvectors.codeplex.com/svgc/", "SharpVectors.Converters")]

namespace SharpVectors.Converters
{
    public class SvgViewbox : Viewbox
    {
        private Uri source;

        public Uri Source
        {
            get { return source; }
            set
            {
                source = value;
                using (Stream svg = Application.GetResourceStream(source).Stream)
                using (System.Drawing.Bitmap bitmap = SvgDocument.Open<SvgDocument>(svg).Draw())
                using (MemoryStream png = new MemoryStream())
                {
                    bitmap.Save(png, ImageFormat.Png);
                    png.Position = 0;
                    BitmapImage image = new BitmapImage();
                    image.BeginInit();
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.StreamSource = png;
                    image.EndInit();
                    Child = new Image { Source = image };
                }
            }
        }
    }
}
