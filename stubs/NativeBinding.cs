/*
 * Stand-in for the binding of the suite's native Java library: the callback interfaces and the
 * size and point values that its controls take.
 */
namespace Com.Telerik.Android.Common
{
    public interface IFunction
    {
        Java.Lang.Object Apply(Java.Lang.Object p0);
    }

    public interface IProcedure
    {
        void Apply(Java.Lang.Object p0);
    }
}

namespace Com.Telerik.Android.Common.Math
{
    public class RadSize : Java.Lang.Object
    {
        public RadSize(double width, double height)
        {
            this.Width = width;
            this.Height = height;
        }

        public double Width { get; private set; }

        public double Height { get; private set; }
    }

    public class RadPoint : Java.Lang.Object
    {
        public RadPoint(double x, double y)
        {
            this.X = x;
            this.Y = y;
        }

        public double X { get; private set; }

        public double Y { get; private set; }
    }
}
