/*
 * Extension methods that convert between shared values and native Android values. Conversions of
 * objects and types defer to the TypeRegister for Java objects. Colours, paints, sizes, points and
 * dash arrays are built directly. An Aspect maps to an ImageView scale type.
 */
using System;
using Com.Telerik.Android.Common.Math;
using global::Android.Graphics;
using Java.Lang;
using Class = Java.Lang.Class;
using Color = Xamarin.Forms.Color;
using Java.Text;
using Java.Interop;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Telerik.XamarinForms.Common.Android
{
    public static class AndroidTypeConversionExtensions
    {
        /// <summary>
        /// When clrType is omitted, null is passed, and the register chooses the target type
        /// itself.
        /// </summary>
        public static object ToObject(this global::Java.Lang.Object javaObj, System.Type clrType = null)
        {
            return Telerik.XamarinForms.Common.TypeRegister<global::Java.Lang.Object>.GetObject(javaObj, clrType);
        }

        public static global::Java.Lang.Object ToJavaObject(this object obj)
        {
           return Telerik.XamarinForms.Common.TypeRegister<global::Java.Lang.Object>.GetNativeObject(obj);
        }

        public static System.Type ToNativeType(this System.Type type)
        {
            return Telerik.XamarinForms.Common.TypeRegister<global::Java.Lang.Object>.GetNativeType(type);
        }

        /// <summary>
        /// Each channel is a 0 to 1 double scaled to 0 to 255 and truncated. For example, 0.5 gives
        /// 127 and 1.0 gives 255. The arguments go in R, G, B, A order.
        /// </summary>
        public static global::Android.Graphics.Color ToAndroidColor(this Xamarin.Forms.Color color)
        {
            return new global::Android.Graphics.Color((int)(color.R * 255), (int)(color.G * 255), (int)(color.B * 255), (int)(color.A * 255));
        }

        public static global::Android.Graphics.Paint ToAndroidPaint(this Xamarin.Forms.Color color)
        {
            var paint = new Paint();
            // SetARGB takes alpha first, so the argument order differs from ToAndroidColor.
            paint.SetARGB((int)(color.A * 255), (int)(color.R * 255), (int)(color.G * 255), (int)(color.B * 255));
            return paint;
        }

        public static Com.Telerik.Android.Common.Math.RadSize ToAndroidRadSize(this Xamarin.Forms.Size size)
        {
            return new Com.Telerik.Android.Common.Math.RadSize(size.Width, size.Height);
        }

        /// <summary>
        /// With toPixels set, both dimensions are converted from device units to pixels. Either way
        /// they are truncated to int, so 10.9 becomes 10.
        /// </summary>
        public static global::Android.Util.Size ToAndroidSize(this Xamarin.Forms.Size size, bool toPixels)
        {
            return new global::Android.Util.Size((int)(toPixels ? Forms.Context.ToPixels(size.Width) : size.Width), (int)(toPixels ? Forms.Context.ToPixels(size.Height) : size.Height));
        }

        public static Com.Telerik.Android.Common.Math.RadPoint ToAndroidRadPoint(this Xamarin.Forms.Point point)
        {
            return new Com.Telerik.Android.Common.Math.RadPoint(point.X, point.Y);
        }

        /// <summary>
        /// A null array returns null. Otherwise the entries become alternating on and off lengths
        /// with a phase of 0.
        /// </summary>
        public static global::Android.Graphics.DashPathEffect ToDashPathEffect(this double[] array)
        {
            var result = array.ToFloatArray();
            if (result == null)
            {
                return null;
            }

            return new global::Android.Graphics.DashPathEffect(result, 0);
        }

        public static float[] ToFloatArray(this double[] array)
        {
            if (array == null)
            {
                return null;
            }

            return System.Array.ConvertAll(array, s => (float)s);
        }

        /// <summary>
        /// Only AspectFill and Fill have their own cases. AspectFit and any other value fall to
        /// FitCenter.
        /// </summary>
        internal static global::Android.Widget.ImageView.ScaleType ToScaleType(this Xamarin.Forms.Aspect aspect)
        {
            switch (aspect)
            {
                case Aspect.AspectFill:
                    return global::Android.Widget.ImageView.ScaleType.CenterCrop;
                case Aspect.Fill:
                    return global::Android.Widget.ImageView.ScaleType.FitXy;
                default:
                    return global::Android.Widget.ImageView.ScaleType.FitCenter;
            }
        }

        /// <summary>
        /// Looks up the registered native type for the CLR type and wraps it as a Java Class.
        /// </summary>
        internal static Class ToJavaClass(this System.Type type)
        {
            return Class.FromType(Telerik.XamarinForms.Common.TypeRegister<Java.Lang.Object>.GetNativeType(type));
        }
    }
}
