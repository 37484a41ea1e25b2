/*
 * Sets up the process once for the tests: Forms is initialized with an activity at a density of 2,
 * then TelerikForms.Init runs. The assembly attribute registers the Widget to WidgetObject
 * converter that the conversion tests read back. LoadCount records each call to Load.
 */
using System;
using Android.App;
using Telerik.XamarinForms.Common;
using Telerik.XamarinForms.Common.Android;
using Xamarin.Forms.Platform.Android;

[assembly: ExportTypeConverter(typeof(Telerik.XamarinForms.Common.Android.Tests.Widget), typeof(Telerik.XamarinForms.Common.Android.Tests.WidgetObject))]

namespace Telerik.XamarinForms.Common.Android.Tests
{
    /// <summary>Does the host's part once: Forms.Init with a density of 2, then the start-up call.</summary>
    static class Host
    {
        static Host()
        {
            Forms.Init(new Activity { Density = 2 });
            TelerikForms.Init();
        }

        /// <summary>
        /// Left empty on purpose: calling it makes the static constructor run.
        /// </summary>
        public static void Init()
        {
        }
    }

    public class Widget
    {
    }

    public class WidgetObject : ConvertibleObject<Widget>
    {
        public WidgetObject(Widget widget) : base(widget)
        {
        }
    }

    static class AndroidTypeMappingsExtensions
    {
        /// <summary>
        /// The tests expect each TelerikForms.Init call to raise this by one.
        /// </summary>
        public static int LoadCount;

        static void Load()
        {
            LoadCount++;
        }
    }
}
