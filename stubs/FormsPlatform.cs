/*
 * Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android) on a machine
 * without Android: start-up, pixel conversion, renderers and the image-source handlers, which
 * read the file, the stream or the uri into a Bitmap.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Xamarin.Forms.Internals;
using VisualElement = Xamarin.Forms.VisualElement;

namespace Xamarin.Forms.Platform.Android
{
    public static class Forms
    {
        public static Context Context { get; private set; }

        public static void Init(Context activity)
        {
            Context = activity;
            Device.PlatformServices = new PlatformServices();
        }

        /// <summary>Only what the library reaches through Device is served.</summary>
        class PlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired { get { return false; } }
            public string RuntimePlatform { get { return Device.Android; } }
            public OSAppTheme RequestedTheme { get { return OSAppTheme.Unspecified; } }
            public Assembly[] GetAssemblies() { return AppDomain.CurrentDomain.GetAssemblies(); }
            /// <summary>
            /// Runs the action at once on the caller's thread, while Xamarin.Forms on Android posts
            /// it to the main thread and returns.
            /// </summary>
            public void BeginInvokeOnMainThread(Action action) { action(); }
            public Ticker CreateTicker() { throw new NotSupportedException(); }
            public string GetHash(string input) { throw new NotSupportedException(); }
            public string GetMD5Hash(string input) { throw new NotSupportedException(); }
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) { throw new NotSupportedException(); }
            public Color GetNamedColor(string name) { throw new NotSupportedException(); }
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) { throw new NotSupportedException(); }
            public IIsolatedStorageFile GetUserStoreForApplication() { throw new NotSupportedException(); }
            public void OpenUriAction(Uri uri) { throw new NotSupportedException(); }
            public void StartTimer(TimeSpan interval, Func<bool> callback) { throw new NotSupportedException(); }
            public void QuitApplication() { throw new NotSupportedException(); }
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) { throw new NotSupportedException(); }
        }
    }

    public static class ContextExtensions
    {
        public static double ToPixels(this Context self, double dp)
        {
            return dp * self.Density;
        }

        public static double FromPixels(this Context self, double pixels)
        {
            return pixels / self.Density;
        }
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self)
        {
            return new global::Android.Graphics.Color((int)(self.R * 255), (int)(self.G * 255), (int)(self.B * 255), (int)(self.A * 255));
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            this.OldElement = oldElement;
            this.NewElement = newElement;
        }

        public TElement OldElement { get; private set; }

        public TElement NewElement { get; private set; }
    }

    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }

        global::Android.Views.ViewGroup ViewGroup { get; }

        void UpdateLayout();
    }

    public class FormsViewGroup : global::Android.Views.ViewGroup
    {
        public FormsViewGroup(Context context) : base(context)
        {
        }
    }

    /// <summary>Renders an element into itself; UpdateLayout lays it out at the element's bounds in pixels.</summary>
    public class VisualElementRenderer<TElement> : FormsViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        public VisualElementRenderer() : base(Forms.Context)
        {
        }

        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element
        {
            get { return this.Element; }
        }

        public global::Android.Views.ViewGroup ViewGroup
        {
            get { return this; }
        }

        public void SetElement(VisualElement element)
        {
            var oldElement = this.Element;
            if (oldElement != null)
            {
                oldElement.PropertyChanged -= this.OnElementPropertyChanged;
            }

            this.Element = (TElement)element;
            element.PropertyChanged += this.OnElementPropertyChanged;
            this.OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, this.Element));
        }

        public void UpdateLayout()
        {
            var bounds = this.Element.Bounds;
            this.Layout((int)this.Context.ToPixels(bounds.Left), (int)this.Context.ToPixels(bounds.Top), (int)this.Context.ToPixels(bounds.Right), (int)this.Context.ToPixels(bounds.Bottom));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }

    public class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : global::Android.Views.View
    {
        public bool AutoPackage { get; set; } = true;

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            this.Control = control;
            this.AddView(control);
        }
    }

    public static class Platform
    {
        public static IVisualElementRenderer CreateRenderer(VisualElement element)
        {
            // Always makes a bare VisualElementRenderer with no native control, whereas
            // Xamarin.Forms picks the renderer registered for the element's type.
            var renderer = new VisualElementRenderer<VisualElement>();
            renderer.SetElement(element);
            return renderer;
        }
    }

    public interface IImageSourceHandler
    {
        Task<Bitmap> LoadImageAsync(ImageSource imagesource, Context context, CancellationToken cancelationToken = default(CancellationToken));
    }

    /// <summary>Null when the file does not exist, as Android's decoder gives.</summary>
    public sealed class FileImageSourceHandler : IImageSourceHandler
    {
        public async Task<Bitmap> LoadImageAsync(ImageSource imagesource, Context context, CancellationToken cancelationToken = default(CancellationToken))
        {
            var file = ((FileImageSource)imagesource).File;
            return File.Exists(file) ? new Bitmap(await File.ReadAllBytesAsync(file, cancelationToken)) : null;
        }
    }

    public sealed class StreamImagesourceHandler : IImageSourceHandler
    {
        public async Task<Bitmap> LoadImageAsync(ImageSource imagesource, Context context, CancellationToken cancelationToken = default(CancellationToken))
        {
            using (var stream = await ((IStreamImageSource)imagesource).GetStreamAsync(cancelationToken))
            using (var data = new MemoryStream())
            {
                await stream.CopyToAsync(data, cancelationToken);
                // Any bytes make a Bitmap in this stub, whereas Android's decoder gives null for
                // data that is not an image.
                return new Bitmap(data.ToArray());
            }
        }
    }

    public sealed class ImageLoaderSourceHandler : IImageSourceHandler
    {
        public async Task<Bitmap> LoadImageAsync(ImageSource imagesource, Context context, CancellationToken cancelationToken = default(CancellationToken))
        {
            using (var client = new HttpClient())
            {
                return new Bitmap(await client.GetByteArrayAsync(((UriImageSource)imagesource).Uri, cancelationToken));
            }
        }
    }
}
