/*
 * Format patterns for a number, chosen by its value: zero, exactly one, any other, or no value.
 */
namespace Telerik.XamarinForms.Common.DataAnnotations
{
    public interface IValueFormat
    {
        string Zero { get; }

        string Single { get; }

        string Plural { get; }

        string NullValue { get; }
    }
}
