/*
 * Stand-in for the parts of Mono.Android (the Android OS binding) that the library uses, on a
 * machine without Android. Views keep their measured size and bounds, a Canvas keeps what was
 * drawn so that it can be read back, and a Bitmap holds the bytes its loader read, undecoded.
 */
using System;
using System.Collections.Generic;

namespace Android.Runtime
{
    public static class Extensions
    {
        /// <summary>Throws InvalidCastException when the object is not a TResult.</summary>
        public static TResult JavaCast<TResult>(this Java.Lang.Object instance) where TResult : Java.Lang.Object
        {
            return (TResult)instance;
        }
    }
}

namespace Android
{
    public static class Resource
    {
        public static class Color
        {
            public const int Transparent = 17170445;
        }
    }
}

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        /// <summary>Pixels per device-independent unit.</summary>
        public float Density { get; set; } = 1;
    }
}

namespace Android.App
{
    public class Activity : Android.Content.Context
    {
        /// <summary>There is no UI thread here: the action runs at once on the caller's thread.</summary>
        public void RunOnUiThread(Action action)
        {
            action();
        }
    }
}

namespace Android.Util
{
    public sealed class Size : Java.Lang.Object
    {
        public Size(int width, int height)
        {
            this.Width = width;
            this.Height = height;
        }

        public int Width { get; private set; }

        public int Height { get; private set; }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b, int a)
        {
            this.R = (byte)r;
            this.G = (byte)g;
            this.B = (byte)b;
            this.A = (byte)a;
        }

        public byte R { get; private set; }
        public byte G { get; private set; }
        public byte B { get; private set; }
        public byte A { get; private set; }
    }

    public class Paint : Java.Lang.Object
    {
        Style style = Style.Fill;

        public Paint()
        {
        }

        public Paint(Paint paint)
        {
            this.Color = paint.Color;
            this.StrokeWidth = paint.StrokeWidth;
            this.style = paint.style;
        }

        public Color Color { get; set; }

        public float StrokeWidth { get; set; }

        public void SetARGB(int a, int r, int g, int b)
        {
            this.Color = new Color(r, g, b, a);
        }

        public void SetStyle(Style style)
        {
            this.style = style;
        }

        public Style GetStyle()
        {
            return this.style;
        }

        public sealed class Style : Java.Lang.Object
        {
            public static readonly Style Fill = new Style();
            public static readonly Style Stroke = new Style();
        }
    }

    public class DashPathEffect : Java.Lang.Object
    {
        public DashPathEffect(float[] intervals, float phase)
        {
            this.Intervals = intervals;
            this.Phase = phase;
        }

        public float[] Intervals { get; private set; }

        public float Phase { get; private set; }
    }

    public class Bitmap : Java.Lang.Object
    {
        public Bitmap(byte[] data)
        {
            this.Data = data;
        }

        public byte[] Data { get; private set; }
    }

    public sealed class Rect
    {
        public Rect(int left, int top, int right, int bottom)
        {
            this.Left = left;
            this.Top = top;
            this.Right = right;
            this.Bottom = bottom;
        }

        public int Left, Top, Right, Bottom;

        public int Width() { return this.Right - this.Left; }

        public int Height() { return this.Bottom - this.Top; }
    }

    public sealed class RectF
    {
        public RectF(float left, float top, float right, float bottom)
        {
            this.Left = left;
            this.Top = top;
            this.Right = right;
            this.Bottom = bottom;
        }

        public float Left, Top, Right, Bottom;
    }

    /// <summary>Keeps each rectangle drawn with a copy of its paint, in order.</summary>
    public class Canvas : Java.Lang.Object
    {
        public List<KeyValuePair<RectF, Paint>> Drawn { get; } = new List<KeyValuePair<RectF, Paint>>();

        public void DrawRect(RectF rect, Paint paint)
        {
            this.Drawn.Add(new KeyValuePair<RectF, Paint>(rect, new Paint(paint)));
        }
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        public Rect Bounds { get; set; } = new Rect(0, 0, 0, 0);

        public abstract void Draw(Canvas canvas);
    }

    public class ColorDrawable : Drawable
    {
        readonly Color color;

        public ColorDrawable(Color color)
        {
            this.color = color;
        }

        /// <summary>Fills the bounds with the colour.</summary>
        public override void Draw(Canvas canvas)
        {
            canvas.DrawRect(new RectF(this.Bounds.Left, this.Bounds.Top, this.Bounds.Right, this.Bounds.Bottom), new Paint { Color = this.color });
        }
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap)
        {
            this.Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; private set; }

        /// <summary>
        /// Draws nothing in this stub, unlike Android, which draws the bitmap into the bounds, so a
        /// Canvas records no rectangle for it.
        /// </summary>
        public override void Draw(Canvas canvas)
        {
        }
    }
}

namespace Android.Views
{
    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 1 << 30,
        AtMost = 2 << 30
    }

    /// <summary>Packs the mode into the top two bits and the size into the rest, as Android does.</summary>
    public static class MeasureSpec
    {
        const int ModeMask = 3 << 30;

        public static int MakeMeasureSpec(int size, MeasureSpecMode mode)
        {
            return (size & ~ModeMask) | (int)mode;
        }

        public static MeasureSpecMode GetMode(int measureSpec)
        {
            return (MeasureSpecMode)(measureSpec & ModeMask);
        }

        public static int GetSize(int measureSpec)
        {
            return measureSpec & ~ModeMask;
        }
    }

    public class View : Java.Lang.Object
    {
        public View(Android.Content.Context context)
        {
            this.Context = context;
        }

        public Android.Content.Context Context { get; private set; }

        public int MeasuredWidth { get; private set; }

        public int MeasuredHeight { get; private set; }

        public int Left { get; private set; }

        public int Top { get; private set; }

        public int Right { get; private set; }

        public int Bottom { get; private set; }

        /// <summary>
        /// Does nothing in this stub, whereas Android schedules a redraw of the view.
        /// </summary>
        public virtual void Invalidate()
        {
        }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            this.OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }

        public void Layout(int left, int top, int right, int bottom)
        {
            var changed = left != this.Left || top != this.Top || right != this.Right || bottom != this.Bottom;
            this.Left = left;
            this.Top = top;
            this.Right = right;
            this.Bottom = bottom;
            this.OnLayout(changed, left, top, right, bottom);
        }

        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // Takes each spec's size whatever its mode, while Android's default uses the suggested
            // minimum size when the mode is Unspecified.
            this.SetMeasuredDimension(MeasureSpec.GetSize(widthMeasureSpec), MeasureSpec.GetSize(heightMeasureSpec));
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
        {
            this.MeasuredWidth = measuredWidth;
            this.MeasuredHeight = measuredHeight;
        }
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Android.Content.Context context) : base(context)
        {
        }

        public void AddView(View child)
        {
            // Only adds the child to a list: unlike Android, the child gets no parent, and this
            // group never measures or lays it out.
            this.children.Add(child);
        }
    }
}

namespace Android.Widget
{
    using Android.Graphics;
    using Android.Graphics.Drawables;

    public class ImageView : Android.Views.View
    {
        ScaleType scaleType = ScaleType.FitCenter;

        public ImageView(Android.Content.Context context) : base(context)
        {
        }

        /// <summary>Null after a resource id is set: resources are not loaded here.</summary>
        public Drawable Drawable { get; private set; }

        public void SetImageBitmap(Bitmap bitmap)
        {
            this.Drawable = bitmap != null ? new BitmapDrawable(bitmap) : null;
        }

        public void SetImageResource(int resId)
        {
            this.Drawable = null;
        }

        public void SetScaleType(ScaleType scaleType)
        {
            this.scaleType = scaleType;
        }

        public ScaleType GetScaleType()
        {
            return this.scaleType;
        }

        public sealed class ScaleType : Java.Lang.Object
        {
            public static readonly ScaleType CenterCrop = new ScaleType();
            public static readonly ScaleType FitXy = new ScaleType();
            public static readonly ScaleType FitCenter = new ScaleType();
        }
    }
}
