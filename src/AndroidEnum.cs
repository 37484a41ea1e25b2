/*
 * Carries an enum value to the Java side as its enum type and member name.
 */
using System;

namespace Telerik.XamarinForms.Common.Android
{
    public class AndroidEnum : Java.Lang.Object
    {
        public AndroidEnum(Type enumType, string memberName)
        {
            this.EnumType = enumType;
            this.MemberName = memberName;
        }

        public Type EnumType { get; private set; }

        public string MemberName { get; private set; }
    }
}
