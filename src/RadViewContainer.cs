/*
 * Hosts a shared view inside a native Android view group. The view is wrapped in a layout when
 * needed and rendered through the platform renderer. Measuring turns the native measure specs into
 * a pixel size, built from the view's width and height requests and kept within the parent's
 * limits. Layout then converts the pixel bounds back to device-independent units and lays the
 * shared element out in them. With no view, both passes defer to the base group.
 */
using System;
using Android.Content;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using View = Xamarin.Forms.View;

namespace Telerik.XamarinForms.Common.Android
{
    class RadViewContainer : FormsViewGroup
    {
        readonly IVisualElementRenderer renderer;

        /// <summary>
        /// A view that is not already a Layout goes into a new Grid, so the renderer always gets a
        /// layout. The given parent is then assigned to that layout, which holds the view.
        /// </summary>
        public RadViewContainer(View view, View parent) : base(Forms.Context)
        {
            if (view != null)
            {
                var layout = view as Layout;
                if (layout == null)
                {
                    var grid = new Grid();
                    grid.Children.Add(view);
                    layout = grid;
                }
                layout.Parent = parent;
                this.renderer = Platform.CreateRenderer(layout);
                this.AddView(this.renderer.ViewGroup);
            }
        }

        /// <summary>
        /// Native bounds arrive in pixels. FromPixels converts the width and height before the
        /// element is laid out at origin (0,0). UpdateLayout then pushes the result to the native
        /// views.
        /// </summary>
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            if (this.renderer != null)
            {
                var width = right - left;
                var height = bottom - top;
                var elementWidth = this.Context.FromPixels(width);
                var elementHeight = this.Context.FromPixels(height);

                this.renderer.Element.Layout(new Rectangle(0, 0, elementWidth, elementHeight));

                this.renderer.UpdateLayout();
            }
            else
            {
                base.OnLayout(changed, left, top, right, bottom);
            }
        }

        /// <summary>
        /// Each axis is resolved on its own. Exactly takes the spec size, AtMost takes the smaller
        /// of the request (in pixels) and the spec, and an unspecified mode takes the request. For
        /// example, AtMost 500 px with a request of 300 px measures 300. With no request (-1) the
        /// spec size stands in for it.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            if (this.renderer != null)
            {
                MeasureSpecMode widthMode = MeasureSpec.GetMode(widthMeasureSpec);
                MeasureSpecMode heightMode = MeasureSpec.GetMode(heightMeasureSpec);

                var widthSpec = MeasureSpec.GetSize(widthMeasureSpec);
                var heightSpec = MeasureSpec.GetSize(heightMeasureSpec);
                var elementHeight = this.renderer.Element.HeightRequest < 0 ? heightSpec : (int)this.Context.ToPixels(this.renderer.Element.HeightRequest);
                var elementWidth = this.renderer.Element.WidthRequest < 0 ? widthSpec : (int)this.Context.ToPixels(this.renderer.Element.WidthRequest);

                int measuredWidth = -1;
                if (widthMode == MeasureSpecMode.Exactly)
                {
                    measuredWidth = widthSpec;
                }
                else if (widthMode == MeasureSpecMode.AtMost)
                {
                    measuredWidth = Math.Min(elementWidth, widthSpec);
                }
                else
                {
                    measuredWidth = elementWidth;
                }

                int measuredHeight = -1;
                if (heightMode == MeasureSpecMode.Exactly)
                {
                    measuredHeight = heightSpec;
                }
                else if (heightMode == MeasureSpecMode.AtMost)
                {
                    measuredHeight = Math.Min(elementHeight, heightSpec);
                }
                else
                {
                    measuredHeight = elementHeight;
                }

                this.SetMeasuredDimension(measuredWidth, measuredHeight);
            }
            else
            {
                base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            }
        }
    }
}
