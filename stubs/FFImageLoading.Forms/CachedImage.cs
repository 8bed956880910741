// Stand-in for the Xamarin.FFImageLoading.Forms package, which is not served here: only the members
// the app calls. Sources are converted for real; drawing them is the renderer's part, which the
// phone stand-in does not have.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using TypeConverter = Xamarin.Forms.TypeConverter;
using TypeConverterAttribute = Xamarin.Forms.TypeConverterAttribute;

namespace FFImageLoading.Work
{
    public interface ITransformation
    {
    }
}

namespace FFImageLoading.Forms
{
    public class CachedImage : View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(CachedImage));

        public static readonly BindableProperty AspectProperty =
            BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(CachedImage), Aspect.AspectFit);

        [TypeConverter(typeof(ImageSourceConverter))]
        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public Aspect Aspect
        {
            get { return (Aspect)GetValue(AspectProperty); }
            set { SetValue(AspectProperty, value); }
        }

        public List<Work.ITransformation> Transformations { get; } = new List<Work.ITransformation>();
    }

    /// <summary>
    /// "resource://name" is the embedded resource of the assembly that holds it, an absolute URL is
    /// fetched from there, and anything else is a file.
    /// </summary>
    public class ImageSourceConverter : TypeConverter
    {
        const string ResourceScheme = "resource://";

        public override object ConvertFromInvariantString(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return null;
            if (value.StartsWith(ResourceScheme, StringComparison.OrdinalIgnoreCase))
            {
                var name = value.Substring(ResourceScheme.Length);
                var assembly = AppDomain.CurrentDomain.GetAssemblies()
                    .FirstOrDefault(a => !a.IsDynamic && a.GetManifestResourceNames().Contains(name));
                if (assembly == null)
                    throw new InvalidOperationException("No assembly holds the resource " + name);
                return ImageSource.FromResource(name, assembly);
            }
            if (Uri.TryCreate(value, UriKind.Absolute, out var uri) && uri.Scheme != "file")
                return ImageSource.FromUri(uri);
            return ImageSource.FromFile(value);
        }
    }
}
