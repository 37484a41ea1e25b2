/*
 * Converts a CLR type through the Java type exported for it: TNative is built from the value by
 * its constructor that takes it, and read back through IConvertibleObject.
 */
using System;

namespace Telerik.XamarinForms.Common.Android
{
    public class TypeConverterBase<TClr, TNative> : ITypeConverter<Java.Lang.Object> where TNative : Java.Lang.Object
    {
        public Type NativeType
        {
            get
            {
                return typeof(TNative);
            }
        }

        public Java.Lang.Object ConvertToNative(object value)
        {
            return (TNative)Activator.CreateInstance(typeof(TNative), value);
        }

        public object ConvertToObject(Java.Lang.Object value)
        {
            var convertible = value as IConvertibleObject<TClr>;
            return convertible != null ? (object)convertible.Instance : null;
        }
    }
}
