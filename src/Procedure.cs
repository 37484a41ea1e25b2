/*
 * Adapts a .NET action to the native IProcedure callback; Apply casts the Java argument to T with
 * JavaCast and runs the action, returning nothing.
 */
using System;
using Android.Runtime;
using Com.Telerik.Android.Common;
using Java.Lang;

namespace Telerik.XamarinForms.Common.Android
{
    class Procedure<T>: Java.Lang.Object, IProcedure where T: Java.Lang.Object
    {
        private readonly Action<T> action;

        public Procedure(Action<T> action)
        {
            this.action = action;
        }

        public void Apply(Java.Lang.Object parameter)
        {
            action(parameter.JavaCast<T>());
        }
    }
}
