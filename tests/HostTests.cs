/*
 * Tests the image renderer and ImageHelper, the view container and the Function and Procedure
 * callback wrappers, under the density of 2 that Host sets. Image loading runs asynchronously, so
 * the Loaded helper waits until the image's IsLoading property turns false before each check.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Telerik.XamarinForms.Common.Android.Tests
{
    public class HostTests
    {
        public HostTests()
        {
            Host.Init();
        }

        [Fact]
        public async Task RendererLoadsTheImageAndReloadsOnSourceChange()
        {
            var file = Path.GetTempFileName();
            File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
            var image = new Image { Source = ImageSource.FromFile(file), Aspect = Aspect.Fill };
            var renderer = new AndroidImageRenderer();

            // The wait is set up before SetElement so the end of loading cannot be missed.
            var loaded = Loaded(image);
            renderer.SetElement(image);
            await loaded;
            // The bitmap holds the file's bytes, and Aspect.Fill has been applied as FitXy.
            Assert.Equal(new byte[] { 1, 2, 3 }, ((BitmapDrawable)renderer.Control.Drawable).Bitmap.Data);
            Assert.Same(ImageView.ScaleType.FitXy, renderer.Control.GetScaleType());

            loaded = Loaded(image);
            // Changing Source makes the renderer load again, this time from a stream.
            image.Source = ImageSource.FromStream(() => new MemoryStream(new byte[] { 4, 5 }));
            await loaded;
            Assert.Equal(new byte[] { 4, 5 }, ((BitmapDrawable)renderer.Control.Drawable).Bitmap.Data);

            loaded = Loaded(image);
            // A missing file ends loading with no drawable, not with an exception.
            image.Source = ImageSource.FromFile(file + ".missing");
            await loaded;
            Assert.Null(renderer.Control.Drawable);

            // Aspect changes are applied at once, with no loading to wait for.
            image.Aspect = Aspect.AspectFill;
            Assert.Same(ImageView.ScaleType.CenterCrop, renderer.Control.GetScaleType());
        }

        [Fact]
        public async Task GetBitmapDrawableAsyncReadsTheSource()
        {
            var source = ImageSource.FromStream(() => new MemoryStream(new byte[] { 7 }));
            var drawable = await ImageHelper.GetBitmapDrawableAsync(source, Forms.Context);
            Assert.Equal(new byte[] { 7 }, drawable.Bitmap.Data);
            // A missing file gives a null drawable.
            Assert.Null(await ImageHelper.GetBitmapDrawableAsync(ImageSource.FromFile("missing.png"), Forms.Context));
        }

        [Fact]
        public void ViewContainerMeasuresAndLaysOutTheView()
        {
            var view = new StackLayout { WidthRequest = 100, HeightRequest = 50 };
            var container = new RadViewContainer(view, null);

            // An exact width is taken as given. The height request of 50 × 2 = 100 px is capped at
            // the at-most limit of 60.
            container.Measure(MeasureSpec.MakeMeasureSpec(300, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(60, MeasureSpecMode.AtMost));
            Assert.Equal(new[] { 300, 60 }, new[] { container.MeasuredWidth, container.MeasuredHeight });
            // Without tight limits the requests are scaled by the density: 100 × 2 by 50 × 2 gives
            // 200 by 100.
            container.Measure(MeasureSpec.MakeMeasureSpec(500, MeasureSpecMode.AtMost), MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
            Assert.Equal(new[] { 200, 100 }, new[] { container.MeasuredWidth, container.MeasuredHeight });

            // Layout converts pixels back to units: 300 by 60 ÷ 2 gives 150 by 30.
            container.Layout(0, 0, 300, 60);
            Assert.Equal(new Rectangle(0, 0, 150, 30), view.Bounds);

            container = new RadViewContainer(new StackLayout(), null);
            container.Measure(MeasureSpec.MakeMeasureSpec(500, MeasureSpecMode.AtMost), MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
            // A view with no requests fills the at-most width of 500 and is 0 high.
            Assert.Equal(new[] { 500, 0 }, new[] { container.MeasuredWidth, container.MeasuredHeight });

            var parent = new ContentView();
            var label = new Label();
            new RadViewContainer(label, parent);
            // The container puts the view inside a Grid and attaches that Grid to the given
            // parent.
            Assert.Same(parent, Assert.IsType<Grid>(label.Parent).Parent);
        }

        [Fact]
        public void CallbacksRunTheirDelegates()
        {
            // The delegate doubles the integer: 21 gives "42".
            var function = new Function<Java.Lang.Integer, Java.Lang.String>(value => (Java.Lang.String)((int)value * 2).ToString());
            Assert.Equal("42", function.Apply(new Java.Lang.Integer(21)).ToString());

            Java.Lang.Integer received = null;
            var argument = new Java.Lang.Integer(1);
            new Procedure<Java.Lang.Integer>(value => received = value).Apply(argument);
            Assert.Same(argument, received);
        }

        static Task Loaded(Image image)
        {
            var done = new TaskCompletionSource<bool>();
            PropertyChangedEventHandler handler = null;
            handler = (sender, e) =>
            {
                // Only the moment IsLoading turns false counts. The handler then unsubscribes so
                // later loads need a fresh wait.
                if (e.PropertyName == Image.IsLoadingProperty.PropertyName && !image.IsLoading)
                {
                    image.PropertyChanged -= handler;
                    done.TrySetResult(true);
                }
            };
            image.PropertyChanged += handler;
            // WaitAsync fails the test with a timeout after 10 seconds if loading never finishes.
            return done.Task.WaitAsync(TimeSpan.FromSeconds(10));
        }
    }
}
