/*
 * Contract of a module that the shell loads through MEF ([Export(typeof(IBusinessLoad))]): its
 * start/stop, page, menu entry (name, icons, level) and whether the application may close.
 */
using System.Reflection;
using System.Windows.Controls;
using Evlelia.Common.Model;

namespace Evlelia.Common.IFrame
{
    public interface IBusinessLoad
    {
        void Init();
        void UnInit();
        UserControl Content { get; }
        ModulePageType Type { get; }
        /// <summary>False (with msg set) while the module has work that closing would lose.</summary>
        bool CanCloseApplication(ref string msg);
        Assembly GetBusinessAssembly();
        string GetBusinessName();
        string GetBusinessIconUrl();
        Image GetBusinessIcon();
        Image GetSelectedBusinessIcon();
        object GetBusinessIdentifyTag();
        int GetBusinessMeunLevel();
    }
}
