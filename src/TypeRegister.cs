/*
 * Translates values and types between .NET and Java for the native Android controls, acting as the
 * single Java-side instance of the generic TypeRegister base. GetObjectCore turns a Java object
 * into a CLR value, GetNativeObjectCore goes the other way, and GetNativeTypeCore maps a CLR type
 * to the Java class used for it. GetTypeConverter builds converters by reflection. Enums travel as
 * AndroidEnum carrying the enum type and member name, decimals as BigDecimal and dates as
 * Calendar. The static constructor must publish the instance into the base before Init registers
 * converters.
 */
using Java.Util;
using Telerik.XamarinForms.Common;
using DateTime = System.DateTime;
using JavaArrayList = Java.Util.ArrayList;
using JavaBoolean = Java.Lang.Boolean;
using JavaCharacter = Java.Lang.Character;
using JavaDate = Java.Util.Date;
using JavaDouble = Java.Lang.Double;
using JavaFloat = Java.Lang.Float;
using JavaInteger = Java.Lang.Integer;
using JavaLong = Java.Lang.Long;
using JavaString = Java.Lang.String;
using NullableByte = System.Nullable<byte>;
using NullableBoolean = System.Nullable<bool>;
using NullableChar = System.Nullable<char>;
using NullableDouble = System.Nullable<double>;
using NullableFloat = System.Nullable<float>;
using NullableInt = System.Nullable<int>;
using NullableLong = System.Nullable<long>;
using NullableShort = System.Nullable<short>;
using NullableDateTime = System.Nullable<System.DateTime>;
using NullableDecimal = System.Nullable<decimal>;
using SByte = System.SByte;
using UInt16 = System.UInt16;
using UInt32 = System.UInt32;
using NullableSByte = System.Nullable<sbyte>;
using NullableUInt16 = System.Nullable<ushort>;
using NullableUInt32 = System.Nullable<uint>;
using Type = System.Type;
using System;
using System.Globalization;

namespace Telerik.XamarinForms.Common.Android
{
    public class TypeRegister : TypeRegister<Java.Lang.Object>
    {
        /// <summary>
        /// Sole instance, created once in the static constructor; the private constructor keeps any
        /// other from being made.
        /// </summary>
        static readonly TypeRegister instance;

        /// <summary>
        /// An explicit static constructor runs before any static member of this class is first
        /// used, so calling Init guarantees the base's Instance already points at this register.
        /// </summary>
        static TypeRegister()
        {
            instance = new TypeRegister();
            TypeRegister<Java.Lang.Object>.Instance = instance;
        }

        private TypeRegister()
        {

        }

        /// <summary>
        /// Registers the converters marked with ExportTypeConverterAttribute; call it once at
        /// startup so that both the instance and the converters are in place.
        /// </summary>
        public static void Init()
        {
            TypeRegister<Java.Lang.Object>.RegisterTypeConverters(typeof(ExportTypeConverterAttribute));
        }
        
        /// <summary>
        /// Closes the open generic TypeConverterBase over the CLR and Java types and creates it
        /// through its parameterless constructor. For example, int with Java.Lang.Integer gives
        /// TypeConverterBase&lt;int, Integer&gt;. The as cast yields null rather than throwing if
        /// that type does not implement ITypeConverter of Java.Lang.Object.
        /// </summary>
        protected override ITypeConverter<Java.Lang.Object> GetTypeConverter(Type type, Type nativeType)
        {
            var convType = typeof(TypeConverterBase<,>).MakeGenericType(type, nativeType);
            return Activator.CreateInstance(convType) as ITypeConverter<Java.Lang.Object>;
        }

        /// <summary>
        /// Tests the Java value against each known wrapper class in turn and returns the first
        /// match as a CLR value. clrType only decides whether a Nullable of the matched primitive
        /// is built. Anything unmatched is wrapped in ConvertibleObject, which holds it only
        /// weakly.
        /// </summary>
        protected override object GetObjectCore(Java.Lang.Object value, System.Type clrType)
        {
            if (value == null)
            {
                return null;
            }
            // An AndroidEnum made by GetNativeObjectCore stores the enum type and the member name
            // from ToString, so parsing that name restores the original value.
            if (value is AndroidEnum)
            {
                var androidEnum = value as AndroidEnum;
                return Enum.Parse(androidEnum.EnumType, androidEnum.MemberName);
            }

            // The BigDecimal's text form is parsed instead of reading a double, so decimal digits
            // do not pass through binary floating point; 0.1 stays exactly 0.1.
            if (value is Java.Math.BigDecimal)
            {
                var decimalValue = decimal.Parse(((Java.Math.BigDecimal)value).ToString(), NumberStyles.Float, CultureInfo.InvariantCulture);

                if (clrType == typeof(NullableDecimal))
                {
                    return new NullableDecimal(decimalValue);
                }

                return decimalValue;
            }
            // Any char sequence, not only Java.Lang.String, becomes a .NET string through the Java
            // object's explicit string conversion.
            if (value is Java.Lang.ICharSequence)
            {
                return (string)value;
            }
            if (value is Java.Lang.Boolean)
            {
                var boolValue = (bool)value;
                if (clrType == typeof(NullableBoolean))
                {
                    return new NullableBoolean(boolValue);
                }

                return boolValue;
            }

            // The Java byte is read as an int and then narrowed, so a signed Java byte of -1 comes
            // back as 255.
            if (value is Java.Lang.Byte)
            {
                var byteValue = ((byte)((int)(value)));
                if (clrType == typeof(NullableByte))
                {
                    return new NullableByte(byteValue);
                }
                return byteValue;
            }

            if (value is Java.Lang.Integer)
            {
                var intValue = (int)value;
                if (clrType == typeof(NullableInt))
                {
                    return new NullableInt(intValue);
                }
                return intValue;
            }

            if (value is Java.Lang.Short)
            {
                var shortValue = (short)value;
                if (clrType == typeof(NullableShort))
                {
                    return new NullableShort(shortValue);
                }
                return shortValue;
            }

            if (value is Java.Lang.Long)
            {
                var longValue = (long)value;
                if (clrType == typeof(NullableLong))
                {
                    return new NullableLong(longValue);
                }
                return longValue;
            }

            if (value is Java.Lang.Double)
            {
                var doubleValue = (double)value;
                if (clrType == typeof(NullableDouble))
                {
                    return new NullableDouble(doubleValue);
                }
                return doubleValue;
            }

            if (value is Java.Lang.Float)
            {
                var floatValue = (float)value;
                if (clrType == typeof(NullableFloat))
                {
                    return new NullableFloat(floatValue);
                }
                return floatValue;
            }

            if (value is Java.Lang.Character)
            {
                var charValue = (char)value;
                if (clrType == typeof(NullableChar))
                {
                    return new NullableChar(charValue);
                }
                return charValue;
            }

            // Fields are copied one by one by ToDateTime, so the result keeps the calendar's own
            // field values at whole-second precision.
            if (value is Java.Util.Calendar)
            {
                var calendarValue = ((Java.Util.Calendar)value).ToDateTime();
                if (clrType == typeof(NullableDateTime))
                {
                    return new NullableDateTime(calendarValue);
                }
                return calendarValue;
            }

            // Unrecognized Java objects are returned wrapped rather than converted, and clrType is
            // not consulted here.
            return new ConvertibleObject<object>(value);
        }

        /// <summary>
        /// Maps a CLR value to its Java counterpart. Smaller integers are widened so their full
        /// range fits a signed Java type, and any type not listed yields null rather than a
        /// wrapper.
        /// </summary>
        protected override Java.Lang.Object GetNativeObjectCore(object value)
        {
            if (value == null)
            {
                return null;
            }

            if (value is string)
            {
                return (Java.Lang.String)(string)value;
            }
            // Stores the type and the member name so that the Enum.Parse step in GetObjectCore can
            // rebuild the value.
            if (value is System.Enum)
            {
                return new AndroidEnum(value.GetType(), value.ToString());
            }
            if (value is bool)
            {
                return (JavaBoolean)(bool)value;
            }
            if (value is SByte)
            {
                return (Java.Lang.Object)(SByte)value;
            }
            // A byte such as 200 would not fit a signed Java byte, so it is sent as Integer 200.
            if (value is byte)
            {

                return (Java.Lang.Object)(int)((byte)value);
            }
            if (value is int)
            {
                return (JavaInteger)(int)value;
            }
            if (value is short)
            {
                return (Java.Lang.Object)(int)((short)value);
            }
            if (value is UInt16)
            {
                return (Java.Lang.Object)(int)((UInt16)value);
            }
            // A uint such as 4,000,000,000 exceeds Integer's maximum of 2,147,483,647, so it is
            // widened to Long.
            if (value is UInt32)
            {
                return (Java.Lang.Object)(long)((UInt32)value);
            }
            if (value is long)
            {
                return (JavaLong)(long)value;
            }
            if (value is double)
            {
                return (JavaDouble)(double)value;
            }
            if (value is float)
            {
                return (JavaFloat)(float)value;
            }
            if (value is char)
            {
                return (JavaCharacter)(char)value;
            }
            // Converted field by field through ToJavaCalendar, to whole seconds.
            if (value is DateTime)
            {
                return ((DateTime)value).ToJavaCalendar();
            }
            // Built from the decimal's text so no binary rounding occurs; this is the inverse of
            // the BigDecimal branch in GetObjectCore.
            if (value is decimal)
            {
                return new Java.Math.BigDecimal(((decimal)value).ToString(CultureInfo.InvariantCulture));
            }

            return null;
        }

        /// <summary>
        /// Returns the Java class that stands for a CLR type and treats each listed Nullable the
        /// same as its underlying type. Null input or an unlisted type returns null.
        /// </summary>
        protected override Type GetNativeTypeCore(Type type)
        {
            if (type == null)
            {
                return null;
            }

            // GetUnderlyingType is null for non-nullable types, so the test covers both plain and
            // nullable enums.
            var underlyingType = Nullable.GetUnderlyingType(type);
            if (type.IsEnum || (underlyingType != null && underlyingType.IsEnum))
            {
                return typeof(AndroidEnum);
            }

            if (type == typeof(string))
            {
                return typeof(Java.Lang.String);
            }
            if (type == typeof(bool) || type == typeof(NullableBoolean))
            {
                return typeof(Java.Lang.Boolean);
            }
            // Signed and unsigned bytes both map to Java.Lang.Byte.
            if (type == typeof(sbyte) || type == typeof(byte) || type == typeof(NullableSByte) || type == typeof(NullableByte))
            {
                return typeof(Java.Lang.Byte);
            }
            if (type == typeof(int) || type == typeof(NullableInt))
            {
                return typeof(Java.Lang.Integer);
            }
            if (type == typeof(short) || type == typeof(NullableShort))
            {
                return typeof(Java.Lang.Short);
            }
            if (type == typeof(UInt16) || type == typeof(NullableUInt16))
            {
                return typeof(Java.Lang.Short);
            }
            if (type == typeof(UInt32) || type == typeof(NullableUInt32))
            {
                return typeof(Java.Lang.Integer);
            }
            if (type == typeof(long) || type == typeof(NullableLong))
            {
                return typeof(Java.Lang.Long);
            }
            if (type == typeof(double) || type == typeof(NullableDouble))
            {
                return typeof(Java.Lang.Double);
            }
            if (type == typeof(float) || type == typeof(NullableFloat))
            {
                return typeof(Java.Lang.Float);
            }
            if (type == typeof(char) || type == typeof(NullableChar))
            {
                return typeof(Java.Lang.Character);
            }
            if (type == typeof(DateTime) || type == typeof(NullableDateTime))
            {
                return typeof(Java.Util.Calendar);
            }
            if (type == typeof(decimal) || type == typeof(NullableDecimal))
            {
                return typeof(Java.Math.BigDecimal);
            }
            return null;
        }
    }
}
