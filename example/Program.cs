/*
 * Does the host's part, as an Android app and Xamarin.Forms would, then calls each part of the
 * library once on input made here and prints what comes back.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Java.Util;
using Telerik.XamarinForms.Common;
using Telerik.XamarinForms.Common.Android;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportTypeConverter(typeof(Note), typeof(NoteObject))]

/// <summary>
/// The assembly attribute above pairs Note with NoteObject. Once converters are registered,
/// TypeRegister finds Note in its own table before falling back to Instance.
/// </summary>
class Note
{
    public string Text;
}

class NoteObject : ConvertibleObject<Note>
{
    /// <summary>
    /// TypeConverterBase makes its native object through Activator.CreateInstance, passing the CLR
    /// value as the argument, and that needs a constructor like this one that takes the value.
    /// </summary>
    public NoteObject(Note note) : base(note)
    {
    }
}

static class AndroidTypeMappingsExtensions
{
    /// <summary>
    /// Load is private, so only reflection can reach it; the line it prints shows in the output
    /// whether it ran.
    /// </summary>
    static void Load()
    {
        Console.WriteLine("Start-up: AndroidTypeMappingsExtensions.Load called by TelerikForms.Init");
    }
}

class ValueFormat : Telerik.XamarinForms.Common.DataAnnotations.IValueFormat
{
    public string Zero { get { return "no items"; } }
    public string Single { get { return "{0} item"; } }
    public string Plural { get { return "{0} items"; } }
    public string NullValue { get { return "none"; } }
}

static class Program
{
    static async Task Main()
    {
        // Forms.Init must come first: it sets Forms.Context, which ImageHelper is given below. Its
        // density of 2 makes ContextExtensions.ToPixels double every value, so 10 dp is 20 px.
        Forms.Init(new Activity { Density = 2 });
        TelerikForms.Init();

        var note = new Note { Text = "exported" };
        // The second native object is read back with Note as the CLR type, which is the key that
        // TypeRegister.GetObject looks up among the exported converters.
        Console.WriteLine("Exported converter: Note -> {0} -> {1}", note.ToJavaObject().GetType().Name, ((Note)note.ToJavaObject().ToObject(typeof(Note))).Text);
        foreach (var value in new object[] { Aspect.Fill, 12.50m, new DateTime(2024, 3, 5, 6, 7, 8), (short)1000, "text", 'c', 200u })
        {
            var native = value.ToJavaObject();
            // Passing the original type lets the reverse conversion make, say, a short rather than
            // an int from a Java number.
            Console.WriteLine("Round trip: {0} -> {1} -> {2}", value, native.GetType().Name, native.ToObject(value.GetType()));
        }
        Console.WriteLine("Unknown Java object -> {0}", new Java.Lang.Object().ToObject().GetType().Name);
        Console.WriteLine("Native types: int? -> {0}, DateTime -> {1}", typeof(int?).ToNativeType().Name, typeof(DateTime).ToJavaClass().Name);

        var color = Xamarin.Forms.Color.FromRgba(1, 0.5, 0, 1).ToAndroidColor();
        var size = new Xamarin.Forms.Size(10.9, 20).ToAndroidSize(true);
        Console.WriteLine("Graphics: colour {0},{1},{2},{3}; size in pixels {4}x{5}; dashes {6}; AspectFill -> CenterCrop {7}", color.R, color.G, color.B, color.A, size.Width, size.Height,
            string.Join(" ", new[] { 4.0, 2.0 }.ToDashPathEffect().Intervals), Aspect.AspectFill.ToScaleType() == global::Android.Widget.ImageView.ScaleType.CenterCrop);

        var calendar = new DateTime(2024, 3, 5, 6, 7, 8).ToJavaCalendar();
        // Java months count from zero, so the third month prints as 2.
        Console.WriteLine("Dates: Java month {0}; back {1}; 1500 ms -> {2}", calendar.Get(CalendarField.Month), calendar.ToDateTime(), 1500L.ToDateTime());
        Console.WriteLine("Date formatter: {0}", new AndroidDateFormatter("dddd d MMMM yyyy").Apply(calendar));
        var numbers = new AndroidNumberFormatter(new ValueFormat());
        Console.WriteLine("Number formatter: {0} / {1} / {2} / {3}", numbers.Apply(new Java.Lang.Double(0)), numbers.Apply(new Java.Lang.Double(1)), numbers.Apply(new Java.Lang.Double(3)), numbers.Apply(new Java.Lang.Integer(5)));

        // The int casts go through Java.Lang.Object's explicit operators, and the string becomes a
        // Java String by implicit conversion before the downcast; 7 gives 'squared 49'.
        var function = new Function<Java.Lang.Integer, Java.Lang.String>(value => (Java.Lang.String)("squared " + (int)value * (int)value));
        var procedure = new Procedure<Java.Lang.String>(value => Console.WriteLine("Function and procedure: got '{0}'", value));
        procedure.Apply(function.Apply(new Java.Lang.Integer(7)));

        var notify = new ConvertibleObjectNotify<Note>(note);
        Console.WriteLine("Notify wrapper holds '{0}'", notify.Instance.Text);

        var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "example-image.bin");
        // The stub Bitmap keeps the bytes undecoded, so the byte counts printed below show which
        // source each load read.
        File.WriteAllBytes(file, new byte[] { 1, 2, 3, 4 });
        var image = new Image { Source = ImageSource.FromFile(file), Aspect = Aspect.AspectFill };
        var renderer = new AndroidImageRenderer();
        // The three renders attach the element, then switch to a two-byte stream, then to a
        // missing file, for which the stub file handler gives null.
        await Render(image, () => renderer.SetElement(image), renderer);
        await Render(image, () => image.Source = ImageSource.FromStream(() => new MemoryStream(new byte[] { 9, 8 })), renderer);
        await Render(image, () => image.Source = ImageSource.FromFile(file + ".missing"), renderer);

        var drawable = await ImageHelper.GetBitmapDrawableAsync(ImageSource.FromFile(file), Forms.Context);
        Console.WriteLine("Image helper: BitmapDrawable of {0} bytes", drawable.Bitmap.Data.Length);

        var view = new StackLayout { WidthRequest = 100, HeightRequest = 50 };
        var container = new RadViewContainer(view, null);
        // The width may grow to at most 1000 px, while the Unspecified height spec sets no limit.
        container.Measure(MeasureSpec.MakeMeasureSpec(1000, MeasureSpecMode.AtMost), MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
        container.Layout(0, 0, container.MeasuredWidth, container.MeasuredHeight);
        Console.WriteLine("View container: measured {0}x{1} px; view laid out at {2}", container.MeasuredWidth, container.MeasuredHeight, view.Bounds);

        var stroked = new StrokedDrawable(Xamarin.Forms.Color.White, Xamarin.Forms.Color.Black, 4, Location.All) { Bounds = new global::Android.Graphics.Rect(0, 0, 100, 50) };
        var canvas = new Canvas();
        // The stub Canvas records each DrawRect with a copy of its paint, so the loop below lists
        // every rectangle the drawable drew.
        stroked.Draw(canvas);
        foreach (var drawn in canvas.Drawn)
        {
            Console.WriteLine("Stroked drawable: rect ({0},{1})-({2},{3}) width {4}", drawn.Key.Left, drawn.Key.Top, drawn.Key.Right, drawn.Key.Bottom, drawn.Value.StrokeWidth);
        }
    }

    /// <summary>Runs the change and waits for IsLoading to go back to false.</summary>
    static async Task Render(Image image, Action change, AndroidImageRenderer renderer)
    {
        var done = new TaskCompletionSource<bool>();
        PropertyChangedEventHandler handler = (sender, e) =>
        {
            if (e.PropertyName == Image.IsLoadingProperty.PropertyName && !image.IsLoading)
            {
                // TrySetResult is used so that a second finished load before the handler is
                // removed does not throw.
                done.TrySetResult(true);
            }
        };
        // The handler is subscribed before the change: otherwise a load that finishes inside
        // change() would be missed and the await would never end.
        image.PropertyChanged += handler;
        change();
        // If the change starts no load, IsLoading never falls back to false and this await never
        // returns.
        await done.Task;
        image.PropertyChanged -= handler;
        var bitmap = renderer.Control.Drawable as BitmapDrawable;
        Console.WriteLine("Image renderer: {0}: {1}, scale type CenterCrop {2}", image.Source, bitmap != null ? "bitmap of " + bitmap.Bitmap.Data.Length + " bytes" : "no image",
            renderer.Control.GetScaleType() == global::Android.Widget.ImageView.ScaleType.CenterCrop);
    }
}
