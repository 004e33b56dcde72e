/*
 * Stand-in for Microsoft.Practices.ServiceLocation (not served in a version that binds with
 * MvvmLightLibs 5.4): the two members the code calls, forwarded to CommonServiceLocator 2.0.5.
 */
namespace Microsoft.Practices.ServiceLocation
{
    public delegate CommonServiceLocator.IServiceLocator ServiceLocatorProvider();

    public static class ServiceLocator
    {
        public static CommonServiceLocator.IServiceLocator Current
        {
            get { return CommonServiceLocator.ServiceLocator.Current; }
        }

        public static void SetLocatorProvider(ServiceLocatorProvider provider)
        {
            CommonServiceLocator.ServiceLocator.SetLocatorProvider(() => provider());
        }
    }
}
