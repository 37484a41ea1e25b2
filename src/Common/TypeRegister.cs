/*
 * Generic base of the type register. It keeps the converters exported by loaded assemblies with
 * ExportTypeConverterAttribute, one per CLR type, and uses them first; any other value or type is
 * handed to the Core methods of the platform's single Instance.
 */
using System;
using System.Collections.Generic;

namespace Telerik.XamarinForms.Common
{
    public abstract class TypeRegister<T> where T : class
    {
        static readonly Dictionary<Type, ITypeConverter<T>> converters = new Dictionary<Type, ITypeConverter<T>>();

        public static TypeRegister<T> Instance { get; protected set; }

        public static object GetObject(T value, Type clrType)
        {
            ITypeConverter<T> converter;
            if (clrType != null && converters.TryGetValue(clrType, out converter))
            {
                return converter.ConvertToObject(value);
            }

            return Instance.GetObjectCore(value, clrType);
        }

        public static T GetNativeObject(object value)
        {
            ITypeConverter<T> converter;
            if (value != null && converters.TryGetValue(value.GetType(), out converter))
            {
                return converter.ConvertToNative(value);
            }

            return Instance.GetNativeObjectCore(value);
        }

        public static Type GetNativeType(Type type)
        {
            ITypeConverter<T> converter;
            if (type != null && converters.TryGetValue(type, out converter))
            {
                return converter.NativeType;
            }

            return Instance.GetNativeTypeCore(type);
        }

        /// <summary>
        /// Reads the attributes of attributeType on every loaded assembly and keeps the converter
        /// that Instance builds for each exported CLR type.
        /// </summary>
        public static void RegisterTypeConverters(Type attributeType)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (ExportTypeConverterAttribute attribute in assembly.GetCustomAttributes(attributeType, false))
                {
                    var converter = Instance.GetTypeConverter(attribute.Type, attribute.NativeType);
                    if (converter != null)
                    {
                        converters[attribute.Type] = converter;
                    }
                }
            }
        }

        protected abstract ITypeConverter<T> GetTypeConverter(Type type, Type nativeType);

        protected abstract object GetObjectCore(T value, Type clrType);

        protected abstract T GetNativeObjectCore(object value);

        protected abstract Type GetNativeTypeCore(Type type);
    }
}
