/*
 * Tests round-trip conversions between .NET values and Java objects, type mapping to Java types,
 * the graphics and date helpers, the two formatters and the stroked drawable. Each test
 * constructor calls Host.Init first, so Forms runs at a density of 2 and TelerikForms.Init has
 * already run once. Pixel results below depend on that density. The nested ValueFormat and Notify
 * types give the formatter and the notify base class concrete types to work with.
 */
using System;
using System.ComponentModel;
using CultureInfo = System.Globalization.CultureInfo;
using Android.Graphics;
using Android.Widget;
using Java.Util;
using Telerik.XamarinForms.Common.DataAnnotations;
using Xamarin.Forms;
using Xunit;

namespace Telerik.XamarinForms.Common.Android.Tests
{
    public class ConversionTests
    {
        public ConversionTests()
        {
            // Host's static constructor runs once per process, so each test class can call this
            // without initializing Forms again.
            Host.Init();
        }

        [Fact]
        public void InitLoadsMappingsAndRegistersExportedConverters()
        {
            // The count is read before calling Init so the assertion holds even though Host
            // already called Init once.
            var loads = AndroidTypeMappingsExtensions.LoadCount;
            TelerikForms.Init();
            Assert.Equal(loads + 1, AndroidTypeMappingsExtensions.LoadCount);

            var widget = new Widget();
            var native = widget.ToJavaObject();
            Assert.IsType<WidgetObject>(native);
            // The assembly-level ExportTypeConverter in Host.cs pairs Widget with WidgetObject, so
            // converting back returns the very same Widget instance.
            Assert.Same(widget, native.ToObject(typeof(Widget)));
            Assert.Equal(typeof(WidgetObject), typeof(Widget).ToNativeType());
            Assert.IsType<Java.Lang.Integer>(5.ToJavaObject());
        }

        [Fact]
        public void ValuesConvertBothWays()
        {
            Assert.Equal(Aspect.Fill, Aspect.Fill.ToJavaObject().ToObject());
            Assert.IsType<Java.Math.BigDecimal>(0.1m.ToJavaObject());
            // Asking for decimal? still yields the decimal held by the BigDecimal.
            Assert.Equal(0.1m, 0.1m.ToJavaObject().ToObject(typeof(decimal?)));
            var date = new DateTime(2024, 3, 5, 13, 14, 15);
            Assert.IsType<Calendar>(date.ToJavaObject());
            Assert.Equal(date, date.ToJavaObject().ToObject());
            Assert.Equal((short)1000, new Java.Lang.Short(1000).ToObject());
            // Java bytes are signed, so -1 is expected to come back as the unsigned .NET byte 255.
            Assert.Equal((byte)255, new Java.Lang.Byte(-1).ToObject());
            Assert.Equal("text", "text".ToJavaObject().ToObject());
            // 4000000000 is larger than a Java int can hold, and the test expects it as a Long.
            Assert.IsType<Java.Lang.Long>(4000000000u.ToJavaObject());
            // A plain object with no mapping converts to null, not to a wrapper.
            Assert.Null(new object().ToJavaObject());
            Assert.Null(((Java.Lang.Object)null).ToObject());

            // The current culture is swapped for one that uses a comma as the decimal separator,
            // to check that conversions ignore culture. The finally block restores it for later
            // tests.
            var culture = CultureInfo.CurrentCulture;
            var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            comma.NumberFormat.NumberDecimalSeparator = ",";
            comma.NumberFormat.NumberGroupSeparator = ".";
            CultureInfo.CurrentCulture = comma;
            try
            {
                Assert.Equal(0.1m, 0.1m.ToJavaObject().ToObject());
                // Exponent notation from Java must parse too: 1E-7 is 0.0000001.
                Assert.Equal(0.0000001m, new Java.Math.BigDecimal("1E-7").ToObject());
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }

            var unknown = new Java.Lang.Object();
            // A Java object that cannot become an int is returned wrapped, with the original
            // instance kept.
            var wrapped = Assert.IsType<ConvertibleObject<object>>(unknown.ToObject(typeof(int)));
            Assert.Same(unknown, wrapped.Instance);
        }

        [Fact]
        public void TypesMapToJavaTypes()
        {
            // A nullable enum maps to the same Java type as the enum. ushort maps to Short, uint?
            // maps to Integer, and object has no Java type.
            Assert.Equal(typeof(AndroidEnum), typeof(Aspect?).ToNativeType());
            Assert.Equal(typeof(Java.Lang.Short), typeof(ushort).ToNativeType());
            Assert.Equal(typeof(Java.Lang.Integer), typeof(uint?).ToNativeType());
            Assert.Null(typeof(object).ToNativeType());
            Assert.Equal("java.util.Calendar", typeof(DateTime).ToJavaClass().Name);
        }

        [Fact]
        public void GraphicsValuesConvert()
        {
            var color = new Xamarin.Forms.Color(1, 0.5, 0, 0.2).ToAndroidColor();
            // The channels are scaled to 0–255 and truncated: 0.5 × 255 = 127.5 gives 127, and 0.2
            // × 255 = 51.
            Assert.Equal(new[] { 255, 127, 0, 51 }, new int[] { color.R, color.G, color.B, color.A });
            var paint = new Xamarin.Forms.Color(1, 0.5, 0, 0.2).ToAndroidPaint();
            Assert.Equal(color, paint.Color);

            // With true the size is multiplied by the density of 2 and truncated: 10.9 × 2 = 21.8
            // gives 21, and 20 gives 40. With false, 10.9 only truncates to 10.
            var size = new Xamarin.Forms.Size(10.9, 20).ToAndroidSize(true);
            Assert.Equal(new[] { 21, 40 }, new[] { size.Width, size.Height });
            Assert.Equal(10, new Xamarin.Forms.Size(10.9, 20).ToAndroidSize(false).Width);
            var radSize = new Xamarin.Forms.Size(3, 4).ToAndroidRadSize();
            Assert.Equal(new[] { 3.0, 4.0 }, new[] { radSize.Width, radSize.Height });
            var radPoint = new Xamarin.Forms.Point(5, 6).ToAndroidRadPoint();
            Assert.Equal(new[] { 5.0, 6.0 }, new[] { radPoint.X, radPoint.Y });

            // The doubles become float dash intervals, and a null array yields no effect.
            Assert.Equal(new[] { 2f, 1.5f }, new[] { 2.0, 1.5 }.ToDashPathEffect().Intervals);
            Assert.Null(((double[])null).ToDashPathEffect());

            Assert.Same(ImageView.ScaleType.CenterCrop, Aspect.AspectFill.ToScaleType());
            Assert.Same(ImageView.ScaleType.FitXy, Aspect.Fill.ToScaleType());
            Assert.Same(ImageView.ScaleType.FitCenter, Aspect.AspectFit.ToScaleType());
        }

        [Fact]
        public void DateTimeToolsConvertTimestampsAndCalendars()
        {
            // 1500 ms past the epoch is expected as one whole second, so the half second is
            // dropped.
            Assert.Equal(new DateTime(1970, 1, 1, 0, 0, 1), 1500L.ToDateTime());
            // Going the other way, the 999 ms are dropped as well, leaving exactly one day,
            // 86400000 ms.
            Assert.Equal(86400000L, new DateTime(1970, 1, 2, 0, 0, 0, 999).ToJavaTimestamp());
            Assert.Null(((Java.Lang.Long)null).ToLocalDateTime());
            // The timestamp is read as UTC and then shifted to local time.
            Assert.Equal(new DateTime(1970, 1, 1, 0, 0, 2).ToLocalTime(), new Java.Lang.Long(2000).ToLocalDateTime());

            var calendar = new DateTime(2024, 3, 5, 6, 7, 8).ToJavaCalendar();
            // Java Calendar months start at zero, so March reads as 2.
            Assert.Equal(2, calendar.Get(CalendarField.Month));
            Assert.Equal(new DateTime(2024, 3, 5, 6, 7, 8), calendar.ToDateTime());
        }

        [Fact]
        public void DateFormatterFormatsCalendarsOnly()
        {
            var formatter = new AndroidDateFormatter("yyyy/MM/dd HH:mm");
            Assert.Equal("2024/03/05 06:07", formatter.Apply(new DateTime(2024, 3, 5, 6, 7, 0).ToJavaCalendar()).ToString());
            var other = new Java.Lang.Integer(3);
            // Anything that is not a Calendar is returned unchanged.
            Assert.Same(other, formatter.Apply(other));
        }

        [Fact]
        public void NumberFormatterPicksPatternByValue()
        {
            // Zero, Single and Plural are picked by the value. 0 gives the Zero text, 1 gives
            // Single, and 2.5 gives Plural with the value put in for {0}.
            var formatter = new AndroidNumberFormatter(new ValueFormat { Zero = "none", Single = "{0} item", Plural = "{0} items" });
            Assert.Equal("none", formatter.Apply(new Java.Lang.Double(0)).ToString());
            Assert.Equal("1 item", formatter.Apply(new Java.Lang.Double(1)).ToString());
            Assert.Equal("2.5 items", formatter.Apply(new Java.Lang.Double(2.5)).ToString());
            // An Integer is expected as plain text even though Zero, Single and Plural are set.
            Assert.Equal("7", formatter.Apply(new Java.Lang.Integer(7)).ToString());
            // With no patterns, zero is formatted plainly as "0".
            Assert.Equal("0", new AndroidNumberFormatter(new ValueFormat()).Apply(new Java.Lang.Double(0)).ToString());
            Assert.Null(formatter.Apply(null));
            // Null yields null unless NullValue is set, in which case that text is returned.
            Assert.Equal("empty", new AndroidNumberFormatter(new ValueFormat { NullValue = "empty" }).Apply(null).ToString());
        }

        [Fact]
        public void ConvertibleObjectNotifyRaisesPropertyChanged()
        {
            var instance = new object();
            var notify = new Notify(instance);
            string changed = null;
            notify.PropertyChanged += (sender, e) => changed = e.PropertyName;
            notify.Raise();
            // The event carries the name of the calling member, Raise, not a name passed in.
            Assert.Equal("Raise", changed);
            Assert.Same(instance, notify.Instance);
        }

        [Fact]
        public void StrokedDrawableFillsThenStrokes()
        {
            var canvas = this.Draw(Location.All);
            Assert.Equal(2, canvas.Drawn.Count);
            // The first draw fills the full bounds in red. The second draws a blue stroke 16 px
            // wide, which is 8 × the density of 2, inset by half of it: 0 + 8 and 100 − 8 across,
            // 0 + 8 and 50 − 8 down.
            Assert.Equal(new[] { 0f, 0f, 100f, 50f }, Edges(canvas.Drawn[0].Key));
            Assert.Equal(255, canvas.Drawn[0].Value.Color.R);
            Assert.Equal(new[] { 8f, 8f, 92f, 42f }, Edges(canvas.Drawn[1].Key));
            Assert.Same(Paint.Style.Stroke, canvas.Drawn[1].Value.GetStyle());
            Assert.Equal(16f, canvas.Drawn[1].Value.StrokeWidth);
            Assert.Equal(255, canvas.Drawn[1].Value.Color.B);

            canvas = this.Draw(Location.Bottom);
            // For Location.Bottom the second draw is a filled band of stroke height, 50 − 16 = 34
            // down to 50.
            Assert.Equal(new[] { 0f, 34f, 100f, 50f }, Edges(canvas.Drawn[1].Key));
            Assert.Same(Paint.Style.Fill, canvas.Drawn[1].Value.GetStyle());

            // With Location.None only the fill is drawn.
            Assert.Single(this.Draw(Location.None).Drawn);
        }

        Canvas Draw(Location location)
        {
            // The canvas records each draw as a rectangle paired with its paint, which is what the
            // tests inspect.
            var drawable = new StrokedDrawable(Xamarin.Forms.Color.Red, Xamarin.Forms.Color.Blue, 8, location);
            drawable.Bounds = new global::Android.Graphics.Rect(0, 0, 100, 50);
            var canvas = new Canvas();
            drawable.Draw(canvas);
            return canvas;
        }

        static float[] Edges(RectF rect)
        {
            return new[] { rect.Left, rect.Top, rect.Right, rect.Bottom };
        }

        class ValueFormat : IValueFormat
        {
            public string Zero { get; set; }
            public string Single { get; set; }
            public string Plural { get; set; }
            public string NullValue { get; set; }
        }

        class Notify : ConvertibleObjectNotify<object>
        {
            public Notify(object instance) : base(instance)
            {
            }

            public void Raise()
            {
                // The misspelled name is the base class member as it stands.
                this.OnPropertyCanged();
            }
        }
    }
}
