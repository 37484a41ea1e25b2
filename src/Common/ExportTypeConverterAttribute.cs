/*
 * Exports from an assembly the native type that stands for a CLR type, so that the type register
 * converts that type through it.
 */
using System;

namespace Telerik.XamarinForms.Common
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportTypeConverterAttribute : Attribute
    {
        public ExportTypeConverterAttribute(Type type, Type nativeType)
        {
            this.Type = type;
            this.NativeType = nativeType;
        }

        public Type Type { get; private set; }

        public Type NativeType { get; private set; }
    }
}
