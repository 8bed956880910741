// Stand-in for the Xamarin.FFImageLoading.Transformations package, which is not served here: the
// pixels are the renderer's, so this only marks the image to be drawn as a circle.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : ITransformation
    {
    }
}
