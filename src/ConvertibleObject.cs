/*
 * Wraps a .NET object in a Java-visible object through a weak reference, so the wrapper never
 * keeps the instance alive; Instance returns default once the object has been collected.
 */
namespace Telerik.XamarinForms.Common.Android
{
    public class ConvertibleObject<O> : Java.Lang.Object, IConvertibleObject<O>
    {
        readonly System.WeakReference instance;

        public ConvertibleObject(O instance)
        {
          this.instance = new System.WeakReference(instance);
        }
        
        public O Instance
        {
            get
            {
                if (instance.IsAlive)
                {
                    return (O)instance.Target;
                }
                return default(O);
            }
        }
    }
}
