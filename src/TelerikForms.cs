/*
 * Initialises the shared type register at startup. It then searches the assemblies Xamarin.Forms
 * reports for those whose name starts with the suite's namespace prefix. On every type named
 * AndroidTypeMappingsExtensions it calls the static non-public Load method, so each assembly
 * registers its Android mappings.
 */
using System;
using System.Reflection;
using System.Linq;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Common.Android
{
	public static class TelerikForms
	{
		public static void Init()
		{
            TypeRegister.Init();

            // Device.GetAssemblies is reached through reflection by name, and First throws if no
            // such method exists.
            var method = typeof(Device).GetRuntimeMethods().Where(c => c.Name == "GetAssemblies").First();
			var assemblies = method.Invoke(null, null) as Assembly[];
			foreach (var item in assemblies)
			{
				if (item.FullName.StartsWith("Telerik.XamarinForms"))
				{
					var types = item.GetTypes();
					foreach (var type in types)
					{
						if (type.Name == "AndroidTypeMappingsExtensions")
						{
							var loadMethod = type.GetMethod("Load",
								BindingFlags.Static | BindingFlags.NonPublic);

							loadMethod.Invoke(null, new object[] { });
						}
					}

				}
			}
		}
	}
}
