/*
 * A native object that carries a .NET instance.
 */
namespace Telerik.XamarinForms.Common
{
    public interface IConvertibleObject<O>
    {
        O Instance { get; }
    }
}
