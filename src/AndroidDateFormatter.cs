/*
 * Wraps a format string as a native IFunction, so native controls can turn Calendar values into
 * text with .NET date formatting.
 */
using System;
using Com.Telerik.Android.Common;
using Java.Util;

namespace Telerik.XamarinForms.Common.Android
{
    public class AndroidDateFormatter : Java.Lang.Object, IFunction
    {
        private readonly string format;
        private readonly string nullValue;

        public AndroidDateFormatter(string format)
        {
            this.format = format;
        }

        /// <summary>
        /// Input that is not a Calendar, or a null format, is returned unchanged, which leaves the
        /// formatting to the native side.
        /// </summary>
        public Java.Lang.Object Apply(Java.Lang.Object obj)
        {
            var calendar = obj as Calendar;
            if (calendar != null && format != null)
            {
                return DateTimeTools.ToDateTime(calendar).ToString(format);
            }

            return obj;
        }
    }
}
