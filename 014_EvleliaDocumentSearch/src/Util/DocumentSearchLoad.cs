/*
 * Exported through MEF as IBusinessLoad: the shell finds the document portal module here and asks it
 * for its page, menu name, icons, menu level and identify tag. Init registers the view models.
 */
using System.ComponentModel.Composition;
using System.Reflection;
using System.Windows.Controls;
using Evlelia.Common.IFrame;
using Evlelia.Common.Model;
using Evlelia.DocumentSearch.Controls;
using Evlelia.DocumentSearch.Resources.Dictionary;
using Evlelia.DocumentSearch.View;

namespace Evlelia.DocumentSearch.Util
{
    /// <summary>
    /// Export registers this class with MEF under the IBusinessLoad contract, not under its own
    /// type, so the shell must import IBusinessLoad to find it.
    /// </summary>
    [Export(typeof(IBusinessLoad))]
    public class DocumentSearchLoad : IBusinessLoad
    {
        /// <summary>
        /// A single shared object; GetBusinessIdentifyTag returns this same instance on every call,
        /// so the module can be recognised by reference.
        /// </summary>
        public static readonly object DocumentSearchIdentifyTag = new object();

        public void Init()
        {
            DocumentSearchVmLocator.RegisterVmAndServices();
        }

        public void UnInit()
        {
            DocumentSearchVmLocator.Cleanup();
        }

        public UserControl Content
        {
            // Each read of Content builds a new DocumentSearchMainPage rather than returning a
            // cached one.
            get { return new DocumentSearchMainPage(); }
        }

        public ModulePageType Type
        {
            get { return ModulePageType.Document; }
        }

        public bool CanCloseApplication(ref string msg)
        {
            // Always true, so this module never blocks the application from closing and leaves msg
            // unchanged.
            return true;
        }

        public Assembly GetBusinessAssembly()
        {
            // Returns the assembly this code runs in, the one that holds DocumentSearchLoad.
            return Assembly.GetExecutingAssembly();
        }

        public string GetBusinessName()
        {
            return "一锤定音";
        }

        public string GetBusinessIconUrl()
        {
            // Pack URI of an image resource compiled into the Evlelia.DocumentSearch assembly.
            return "pack://application:,,,/Evlelia.DocumentSearch;component/Resources/Images/ico_DocumentSearch.png";
        }

        public Image GetBusinessIcon()
        {
            // A new icon control on each call; GetSelectedBusinessIcon likewise returns a fresh
            // DocumentSearchSelectedIcon.
            return new DocumentSearchIcon();
        }

        public Image GetSelectedBusinessIcon()
        {
            return new DocumentSearchSelectedIcon();
        }

        public object GetBusinessIdentifyTag()
        {
            return DocumentSearchIdentifyTag;
        }

        public int GetBusinessMeunLevel()
        {
            return 10;
        }
    }
}
