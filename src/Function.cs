/*
 * Adapts a .NET delegate to the native IFunction callback: Apply casts the Java argument to T with
 * JavaCast, runs the delegate and returns its Java result.
 */
using System;
using Android.Runtime;
using Com.Telerik.Android.Common;
using Java.Lang;

namespace Telerik.XamarinForms.Common.Android
{
    class Function<T, TResult>: Java.Lang.Object, IFunction where T: Java.Lang.Object where TResult: Java.Lang.Object
    {
        private readonly Func<T, TResult> function;

        public Function(Func<T, TResult> function)
        {
            this.function = function;
        }

        public Java.Lang.Object Apply(Java.Lang.Object parameter)
        {
            return function(parameter.JavaCast<T>());
        }
    }
}
