/*
 * Wraps a value-format description as a native IFunction for native controls. Double input is
 * formatted with the Zero, Single or Plural pattern, chosen by its value. Any other input falls
 * back to its own ToString text, and a null input to the NullValue text.
 */
using System;
using Com.Telerik.Android.Common;

namespace Telerik.XamarinForms.Common.Android
{
    public class AndroidNumberFormatter : Java.Lang.Object, IFunction
    {
        private readonly DataAnnotations.IValueFormat formatter;

        public AndroidNumberFormatter(DataAnnotations.IValueFormat formatter)
        {
            this.formatter = formatter;
        }

        /// <summary>
        /// The checks run in order. A value of 0 uses Zero, exactly 1 uses Single, and every other
        /// value uses Plural. A missing Zero or Single pattern also falls through to Plural. For
        /// example, 1 with Single set takes Single, while 2.5 goes to Plural. When Plural is null
        /// too, the object's text is returned.
        /// </summary>
        public Java.Lang.Object Apply(Java.Lang.Object obj)
        {
            var value = obj as Java.Lang.Double;
            if (this.formatter != null)
            {
                if (value != null)
                {
                    if ((double)value == 0 && this.formatter.Zero != null)
                    {
                        return string.Format(this.formatter.Zero, value);
                    }

                    if ((double)value == 1 && this.formatter.Single != null)
                    {
                        return string.Format(this.formatter.Single, value);
                    }

                    if (this.formatter.Plural != null)
                    {
                        return string.Format(this.formatter.Plural, value);
                    }
                }
                else if (obj == null && this.formatter.NullValue != null)
                {
                    return this.formatter.NullValue;
                }
            }

            return obj != null ? obj.ToString() : null;
        }
    }
}
