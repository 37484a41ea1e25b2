/*
 * The edges that a stroke is drawn along.
 */
namespace Telerik.XamarinForms.Common
{
    public enum Location
    {
        None,
        All,
        Top,
        Bottom,
        Left,
        Right
    }
}
