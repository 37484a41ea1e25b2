/*
 * Stand-in for the Java runtime classes of Mono.Android (Java.Lang, Java.Math, Java.Util) on a
 * machine without Android. The wrappers hold the .NET value and convert both ways as C# casts do
 * on the real binding; Calendar keeps its fields in a DateTime read as UTC.
 */
using System;
using System.Globalization;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public Object()
        {
        }

        internal Object(object value)
        {
            this.Value = value;
        }

        internal object Value { get; private set; }

        public void Dispose()
        {
            this.Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public override string ToString()
        {
            return this.Value != null ? Convert.ToString(this.Value, CultureInfo.InvariantCulture) : base.ToString();
        }

        public static implicit operator Object(bool value) { return new Boolean(value); }
        public static implicit operator Object(sbyte value) { return new Byte(value); }
        public static implicit operator Object(int value) { return new Integer(value); }
        public static implicit operator Object(long value) { return new Long(value); }
        public static implicit operator Object(float value) { return new Float(value); }
        public static implicit operator Object(double value) { return new Double(value); }
        public static implicit operator Object(char value) { return new Character(value); }
        public static implicit operator Object(string value) { return value == null ? null : new String(value); }

        public static explicit operator bool(Object value) { return Convert.ToBoolean(value.Value); }
        public static explicit operator sbyte(Object value) { return Convert.ToSByte(value.Value); }
        public static explicit operator short(Object value) { return Convert.ToInt16(value.Value); }
        public static explicit operator int(Object value) { return Convert.ToInt32(value.Value); }
        public static explicit operator long(Object value) { return Convert.ToInt64(value.Value); }
        public static explicit operator float(Object value) { return Convert.ToSingle(value.Value); }
        public static explicit operator double(Object value) { return Convert.ToDouble(value.Value); }
        public static explicit operator char(Object value) { return Convert.ToChar(value.Value); }
        public static explicit operator string(Object value) { return value == null ? null : value.ToString(); }
    }

    public interface ICharSequence
    {
    }

    public sealed class String : Object, ICharSequence
    {
        public String(string value) : base(value) { }
    }

    public sealed class Boolean : Object
    {
        public Boolean(bool value) : base(value) { }
    }

    public sealed class Character : Object
    {
        public Character(char value) : base(value) { }
    }

    public abstract class Number : Object
    {
        internal Number(object value) : base(value) { }

        public long LongValue()
        {
            return Convert.ToInt64(this.Value);
        }
    }

    public sealed class Byte : Number
    {
        public Byte(sbyte value) : base(value) { }
    }

    public sealed class Short : Number
    {
        public Short(short value) : base(value) { }
    }

    public sealed class Integer : Number
    {
        public Integer(int value) : base(value) { }
    }

    public sealed class Long : Number
    {
        public Long(long value) : base(value) { }
    }

    public sealed class Float : Number
    {
        public Float(float value) : base(value) { }
    }

    public sealed class Double : Number
    {
        public Double(double value) : base(value) { }
    }

    public sealed class Class : Object
    {
        readonly Type type;

        Class(Type type)
        {
            this.type = type;
        }

        /// <summary>The Java name: the namespace in lower case, then the class name.</summary>
        public string Name
        {
            get { return this.type.Namespace.ToLowerInvariant() + "." + this.type.Name; }
        }

        public static Class FromType(Type type)
        {
            return new Class(type);
        }
    }
}

namespace Java.Math
{
    /// <summary>Keeps the text it was made from, as Java's toString does; text that is not a number throws.</summary>
    public sealed class BigDecimal : Java.Lang.Object
    {
        public BigDecimal(string value) : base(value) { decimal.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture); }
    }
}

namespace Java.Util
{
    public enum CalendarField
    {
        Year = 1,
        Month = 2,
        DayOfMonth = 5,
        HourOfDay = 11,
        Minute = 12,
        Second = 13
    }

    public sealed class Date : Java.Lang.Object
    {
        public Date(long time)
        {
            this.Time = time;
        }

        /// <summary>Milliseconds since 1970-01-01 UTC.</summary>
        public long Time { get; private set; }
    }

    public sealed class Calendar : Java.Lang.Object
    {
        static readonly long MinMilliseconds = (DateTime.MinValue - DateTime.UnixEpoch).Ticks / TimeSpan.TicksPerMillisecond;
        static readonly long MaxMilliseconds = (DateTime.MaxValue - DateTime.UnixEpoch).Ticks / TimeSpan.TicksPerMillisecond;

        DateTime value = DateTime.UtcNow;

        /// <summary>A new calendar at the current time, as Java's getInstance.</summary>
        public static Calendar Instance
        {
            get { return new Calendar(); }
        }

        /// <summary>Dates outside DateTime's range are held at its ends.</summary>
        public Date Time
        {
            set { this.value = DateTime.UnixEpoch.AddMilliseconds(System.Math.Clamp(value.Time, MinMilliseconds, MaxMilliseconds)); }
        }

        /// <summary>The month counts from 0; values past a field's range roll into the next, as in Java.</summary>
        public void Set(int year, int month, int date, int hourOfDay, int minute, int second)
        {
            this.value = new DateTime(year, 1, 1).AddMonths(month).AddDays(date - 1).AddHours(hourOfDay).AddMinutes(minute).AddSeconds(second);
        }

        public int Get(CalendarField field)
        {
            switch (field)
            {
                case CalendarField.Year: return this.value.Year;
                case CalendarField.Month: return this.value.Month - 1;
                case CalendarField.DayOfMonth: return this.value.Day;
                case CalendarField.HourOfDay: return this.value.Hour;
                case CalendarField.Minute: return this.value.Minute;
                default: return this.value.Second;
            }
        }
    }

    public class ArrayList : Java.Lang.Object
    {
    }
}

namespace Java.Text
{
    /// <summary>Stands for the namespace, which the library imports but does not use.</summary>
    public sealed class DateFormat : Java.Lang.Object
    {
    }
}

namespace Java.Interop
{
    /// <summary>Stands for the namespace, which the library imports but does not use.</summary>
    public interface IJavaPeerable
    {
    }
}
