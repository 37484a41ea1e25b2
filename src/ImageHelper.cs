/*
 * Picks an image-source handler from the exact runtime type of an ImageSource. The handler then
 * loads a bitmap asynchronously, and the bitmap can be wrapped in a BitmapDrawable.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Telerik.XamarinForms.Common.Android
{
    static class ImageHelper
    {
        /// <summary>
        /// Types are matched exactly, so a subclass of these three types, or any other type, gets
        /// null. A null source throws on GetType.
        /// </summary>
        internal static IImageSourceHandler GetHandler(ImageSource source)
        {
            Type sourceType = source.GetType();

            if (sourceType == typeof(FileImageSource))
            {
                return new FileImageSourceHandler();
            }

            if (sourceType == typeof(StreamImageSource))
            {
                return new StreamImagesourceHandler();
            }

            if (sourceType == typeof(UriImageSource))
            {
                return new ImageLoaderSourceHandler();
            }

            return null;
        }

        /// <summary>
        /// When the loader yields no bitmap, this returns null instead of a drawable.
        /// </summary>
        internal static async Task<BitmapDrawable> GetBitmapDrawableAsync(ImageSource source, Context context)
        {
            using (var bitmap = await GetBitmapAsync(source, context))
            {
                return bitmap != null ? new BitmapDrawable(bitmap) : null;
            }
        }

        static async Task<Bitmap> GetBitmapAsync(ImageSource source, Context context)
        {
            IImageSourceHandler handler = GetHandler(source);

            return handler != null ? await handler.LoadImageAsync(source, context) : null;
        }
    }
}
