/*
 * Exported through MEF as an IBusinessLoad, so the host finds the console module and asks it for
 * its page, menu name, icons, menu level and identify tag. Init hands off to ConsoleInit.
 * CanCloseApplication checks the shared script run status to decide whether the application may
 * close.
 */
using System;

using System.ComponentModel.Composition;
using Evlelia.Common.IFrame;
using System.Reflection;
using System.Windows.Controls;
using Evlelia.Common.Model;
using Evlelia.Console.Model;
using Evlelia.Console.Controls;

namespace Evlelia.Console.Util
{
   [Export(typeof (IBusinessLoad))]
   public class ConsoleLoad : IBusinessLoad
   {
      public void Init ()
      {
         ConsoleInit.Instance.Init ();
      }

      public void UnInit ()
      {
      }

      public UserControl Content 
      {
         // Each read builds a new ConsoleMainPage, so callers never share one view instance.
         get { return new View.ConsoleMainPage (); }
      }

      public ModulePageType Type 
      {
         get { return ModulePageType.CommonPage; }
      }

      public bool CanCloseApplication (ref string msg)
      {
         // While a script is running, msg is set to a notice and false refuses the close;
         // otherwise msg is left unchanged.
         if (ConsoleConsts.CurScriptRunInfo.ScriptRunStatus == ScriptRunStatus.Running)
         {
            msg = "控制台模块，脚本正在运行中！";
            return false;
         }
         return true;
      }

      public Assembly GetBusinessAssembly ()
      {
         return Assembly.GetExecutingAssembly ();
      }
      public String GetBusinessName ()
      {
         // 业务菜单
         return "控制台"; 
      }
      public String GetBusinessIconUrl ()
      {
         // Pack URI for an image resource inside this assembly, with the assembly name taken from
         // AssemblyHelper.
         return String.Format ("pack://application:,,,/{0};component/Resources/Images/ico_Examine.png", AssemblyHelper.AssemblyName); 
      }
      public Int32 GetBusinessMeunLevel ()
      {
         // 业务菜单
         return 50; 
      }
      public Image GetBusinessIcon ()
      {
          return new ConsoleIcon ();
      }
       public Image GetSelectedBusinessIcon()
       {
           return new ConsoleSelectedIcon();
       }
      public object GetBusinessIdentifyTag ()
      {
         return Helper.ConsoleIdentifyTag;
      }
   }
}
