/*
 * A solid colour background that also paints a stroke, either along all four edges or along one
 * chosen edge. The constructor sets the fill colour, the stroke colour and the converted stroke
 * width. Draw fills the background first and then paints the stroke inside the bounds.
 */
using Android.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Graphics = Android.Graphics;
using Color = Xamarin.Forms.Color;

namespace Telerik.XamarinForms.Common.Android
{
    public class StrokedDrawable : Graphics.Drawables.ColorDrawable
    {
        private readonly float strokeWidth;
        private readonly Location location;
        private readonly Graphics.Paint strokePaint;

        public StrokedDrawable(Color backgroundColor, Color strokeColor, double strokeWidth, Location strokeLocation) : base(backgroundColor.ToAndroid())
        {
            // The given width is in device-independent units and is passed through ToPixels, and
            // all drawing uses the converted value.
            this.strokeWidth = (float)Forms.Context.ToPixels(strokeWidth);
            this.location = strokeLocation;
            this.strokePaint = new Graphics.Paint()
            {
                Color = strokeColor.ToAndroid()
            };

            // Fill style paints the single-edge bands as solid rectangles. Only the All case
            // switches the paint to Stroke.
            this.strokePaint.SetStyle(Graphics.Paint.Style.Fill);
        }

        public override void Draw(Graphics.Canvas canvas)
        {
            base.Draw(canvas);
            
            // A zero or negative width, or Location.None, leaves only the fill.
            if (this.strokeWidth > 0 && this.location != Location.None)
            {
                int height = this.Bounds.Height();
                int width = this.Bounds.Width();

                switch (this.location)
                {
                    case Location.All:
                        // A stroke is centred on its path, so the rectangle is inset by half the
                        // width to keep the whole line inside the bounds. For example, width 4 on
                        // a 100x50 area draws the rect (2,2)-(98,48), which covers pixels 0 to 4
                        // along each edge.
                        float paintOffset = this.strokeWidth / 2;
                        this.strokePaint.SetStyle(Graphics.Paint.Style.Stroke);
                        this.strokePaint.StrokeWidth = this.strokeWidth;
                        canvas.DrawRect(new RectF(paintOffset, paintOffset, width - paintOffset, height - paintOffset), this.strokePaint);
                        break;
                    case Location.Top:
                        canvas.DrawRect(new RectF(0, 0, width, this.strokeWidth), this.strokePaint);
                        break;
                    // Each single-edge case fills a band strokeWidth thick along that edge. For
                    // example, Bottom with height 50 and width 4 fills y from 46 to 50.
                    case Location.Bottom:
                        canvas.DrawRect(new RectF(0, height - this.strokeWidth, width, height), this.strokePaint);
                        break;
                    case Location.Left:
                        canvas.DrawRect(new RectF(0, 0, this.strokeWidth, height), this.strokePaint);
                        break;
                    case Location.Right:
                        canvas.DrawRect(new RectF(width - this.strokeWidth, 0, width, height), this.strokePaint);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
