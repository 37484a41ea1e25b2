/*
 * Renders a shared Image into a native ImageView whose bitmap loads off the UI thread. A change of
 * element or Source queues a load on the thread pool. The load marks the element as loading,
 * clears the view on the UI thread and fetches the bitmap through the handler for that source
 * type. It then posts the result back to the UI thread, where the bitmap is applied only if the
 * element still holds that same source. RadImageView lets the loader suppress one Invalidate call.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Telerik.XamarinForms.Common.Android
{
    public class AndroidImageRenderer : ViewRenderer<Image, ImageView>
    {
        bool isDisposed;

        public AndroidImageRenderer()
        {
            this.AutoPackage = false;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Image> e)
        {
            base.OnElementChanged(e);

            // The native view is created only when there was no previous element. A renderer
            // handed a new element keeps its existing view.
            if (e.OldElement == null)
            {
                var image = new RadImageView(Context);
                this.SetNativeControl(image);
            }

            // Passing the old element lets the load be skipped when both elements have an equal
            // source.
            UpdateBitmap(e.OldElement);
            UpdateAspect();
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == Xamarin.Forms.Image.SourceProperty.PropertyName)
            {
                UpdateBitmap();
            }
            else if (e.PropertyName == Xamarin.Forms.Image.AspectProperty.PropertyName)
            {
                UpdateAspect();
            }
        }

        /// <summary>
        /// The flag stops a second Dispose pass. ApplyBitmap also reads it to ignore loads that
        /// finish after disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (isDisposed)
            {
                return;
            }

            isDisposed = true;

            base.Dispose(disposing);
        }

        /// <summary>
        /// The load is queued on the thread pool, so the caller returns at once. UI work inside the
        /// load is posted back with RunOnUiThread.
        /// </summary>
        void UpdateBitmap(Image previous = null)
        {
            ThreadPool.QueueUserWorkItem(o => this.UpdateBitmapAsync(previous));
        }

        /// <summary>
        /// Only TaskCanceledException and IOException from the handler are caught. Either one
        /// leaves the bitmap null, so ApplyBitmap then sets no image.
        /// </summary>
        async void UpdateBitmapAsync(Image previous)
        {
            Bitmap loadedBitmap = null;
            if (this.Element == null)
            {
                return;
            }
            var source = this.Element.Source;

            if (previous != null && Equals(previous.Source, this.Element.Source))
            {
                // Loaded the same image as before, no need to update
                return;
            }

            var activity = this.Context as Activity;

            // loaded a new image, fire the IsLoading event
            activity.RunOnUiThread(() => ((IImageController)this.Element).SetIsLoading(true));
            // SkipInvalidate makes the view drop its next Invalidate call, once.
            var img = this.Control as RadImageView;
            if (img != null)
            {
                img.SkipInvalidate();
            }

            // Clearing the old image on the UI thread before loading keeps a stale picture from
            // showing while the new one loads.
            activity.RunOnUiThread(this.SetNull);

            if (source != null) // Load the bitmap
                {
                var handler = ImageHelper.GetHandler(source);
                if (handler != null)
                {
                    try
                    {
                        loadedBitmap = await handler.LoadImageAsync(source, this.Context);
                    }
                    catch (TaskCanceledException)
                    {
                    }
                    catch (System.IO.IOException)
                    {
                    }
                }
            }

            // The lambda captures the source read at the start of the load. ApplyBitmap uses it to
            // tell whether Source changed while loading.
            activity.RunOnUiThread(() => this.ApplyBitmap(loadedBitmap, source));
        }

        void ApplyBitmap(Bitmap bitmap, ImageSource source)
        {
            // ReferenceEquals drops results from loads superseded by a newer Source. A missing
            // element or control, or a disposed renderer, also drops the result.
            if (this.Element != null && ReferenceEquals(this.Element.Source, source) && this.Control != null && !this.isDisposed)
            {
                this.Control.SetImageBitmap(bitmap);
                if (bitmap != null)
                {
                    bitmap.Dispose();
                }

                // Moving both size requests up and back by 1 leaves them unchanged. It still
                // raises a change for each property, so the element is measured again for the new
                // image.
                this.Element.HeightRequest += 1;
                this.Element.WidthRequest += 1;
                this.Element.HeightRequest -= 1;
                this.Element.WidthRequest -= 1;

                ((IImageController)this.Element).SetIsLoading(false);
                ((IVisualElementController)this.Element).NativeSizeChanged();
            }
        }

        void UpdateAspect()
        {
            // Aspect is mapped through ToScaleType, and the native enum wrapper is disposed once
            // it has been set.
            using (var scaleType = this.Element.Aspect.ToScaleType())
            {
                this.Control.SetScaleType(scaleType);
            }
        }

        void SetNull()
        {
            if (this.Control != null)
            {
                // The transparent colour resource stands in for an empty image.
                this.Control.SetImageResource(global::Android.Resource.Color.Transparent);
            }
        }
    }

    /// <summary>
    /// An ImageView whose next Invalidate can be suppressed once. The flag resets itself after it
    /// swallows one call.
    /// </summary>
    class RadImageView : ImageView
    {
        bool skipInvalidate = false;

        public RadImageView(Context context) : base(context)
        {
        }

        public void SkipInvalidate()
        {
            this.skipInvalidate = true;
        }

        public override void Invalidate()
        {
            if (this.skipInvalidate)
            {
                this.skipInvalidate = false;
            }
            else
            {
                base.Invalidate();
            }
        }
    }
}
