/*
 * Converts the values of one CLR type to and from the native type that stands for it.
 */
namespace Telerik.XamarinForms.Common
{
    public interface ITypeConverter<T>
    {
        System.Type NativeType { get; }

        T ConvertToNative(object value);

        object ConvertToObject(T value);
    }
}
