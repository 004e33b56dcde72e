using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// 有关程序集的常规信息通过下列
// 特性集控制。更改这些特性值可修改
// 与程序集关联的信息。
[assembly: AssemblyTitle("Evlelia.Console")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyProduct("Evlelia.Console")]
[assembly: ComVisible(false)]
// 版本信息由下面四个值组成:
//
//      主版本
//      次版本
//      生成号
//      修订号
//
[assembly: AssemblyCompany("ZenveLin")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
[assembly: AssemblyVersion("0.0.0.1")]

namespace Evlelia.Console.Util
{
   internal class AssemblyHelper
   {
      public const string AssemblyName = "Evlelia.Console";
   }
}
