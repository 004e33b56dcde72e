/*
 * Static helpers that find the folder this assembly was loaded from, read a skin name and a
 * version string from XML files in its Conf subfolder, and merge the matching skin dictionary into
 * the application resources. It also checks numeric text and keystrokes. SetResources reads the
 * skin through LoadConfigFile and maps it through SkinTypeEnumToDict. ReSetResources swaps the
 * last merged dictionary for the stored skin, so it expects one to have been merged already. Static
 * fields initialize in declaration order on first use, so DiskDir and the config paths depend on
 * BasePath being set first.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;

namespace Evlelia.CommonTools.LinkBudgetTool.Utils
{
	public class Helper
	{
		//程序集名称，以反射的方式获取
		public static readonly Assembly CurAssembly = Assembly.GetExecutingAssembly();
		public const string AssemblyName = "LinkBudgetTool";

		//形如：file:///d:/evlelia/trunk/src/tools/EvleliaTools/OrganizationFrameNew/bin/Debug/Plugins/
		public static readonly string BasePath = Path.GetDirectoryName(new Uri(CurAssembly.CodeBase).LocalPath).Replace("\\", "/") + "/";//以/结尾。形如：在WCF中：/temp/115195279251390385/0/3.0.0.0_68aa6c48_19f5fb19fb9_1620b5c/这样的路径

		public static readonly string DiskDir = System.IO.Path.GetDirectoryName(BasePath.Replace("/", "\\"));//使用文件系统的路径*.dll，比如：f:\evlelia\trunk\src\tools\EvleliaTools\OrganizationFrameNew\bin\Debug\Plugins

		//配置文件
		private static readonly string ConfigFileAbsolatePath = Path.Combine(DiskDir, "Conf", "EvleliaConfigEx.xml");
		private const string ConfigFileName = @"EvleliaConfigEx.xml";
		private const string ConfigFileRelativePath = @"Conf";

		//版本号配置文件
		private static readonly string VerConfigFileAbsolatePath = Path.Combine(DiskDir, "Conf", "EvleliaVersionConfig.xml");

		private const string VerConfigFileName = @"EvleliaVersionConfig.xml";

		//皮肤设置
		public static void SetResources()
		{
			// An unknown or missing skin name still yields the Metal dictionary.
			ResourceDictionary rd = SkinTypeEnumToDict(LoadConfigFile());
			// Each call adds another dictionary. For duplicate keys, the one merged last wins.
			Application.Current.Resources.MergedDictionaries.Add(rd);
		}

		public static void ReSetResources()
		{
			// Loaded before the removal, so if loading throws, the current skin stays in place.
			ResourceDictionary rd = SkinTypeEnumToDict(LoadConfigFile());
			var mergedDictionaries = Application.Current.Resources.MergedDictionaries;
			// Throws if there are no merged dictionaries. Otherwise it removes whatever was added
			// last, whichever skin that was.
			Application.Current.Resources.MergedDictionaries.RemoveAt(mergedDictionaries.Count - 1);
			Application.Current.Resources.MergedDictionaries.Add(rd);
		}

		public static string LoadConfigFile()
		{
			string type = "Metal";
			// When the file is absent, the default Metal is returned.
			if (File.Exists(ConfigFileAbsolatePath))
			{
				XElement root = XElement.Load(ConfigFileAbsolatePath);
				// If the file has no SkinInfo element, Element returns null and reading Value
				// throws; nothing here catches it.
				type = root.Element("SkinInfo").Value;
			}

			return type;
		}

		public static string GetBiaoGanVersion()
		{
			string version = "";
			// Any failure, such as malformed XML or a missing VersionInfo element, leaves the
			// empty string as the result.
			try
			{
				if (File.Exists(VerConfigFileAbsolatePath))
				{
					XElement root = XElement.Load(VerConfigFileAbsolatePath);
					version = root.Element("VersionInfo").Value;
				}
			}
			catch (Exception)
			{
			}

			return version;
		}

		/// <summary>
		///     验证输入文本是否为正整数
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		public static bool ValidationIsPureNumbers(string text)
		{
			bool flag = false;

			// The star also allows zero digits, so an empty string returns true. "120" passes,
			// while "-3" and "1.5" fail. A null text makes IsMatch throw.
			Regex exp = new Regex(@"^[0-9]*$");

			if (exp.IsMatch(text))
			{
				flag = true;
			}
			else
			{
				flag = false;
			}

			return flag;
		}

		/// <summary>
		///     验证输入文本是否为浮点数
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		public static bool IsInputDoubleNumbers(string text)
		{
			bool flag = false;

			// "-12.5" and "7" pass, while "12.", ".5", "+3" and "1e3" fail. In .NET, \d also
			// matches non-ASCII Unicode digits.
			Regex exp = new Regex(@"^(-?\d+)(\.\d+)?$");

			if (exp.IsMatch(text))
			{
				flag = true;
			}
			else
			{
				flag = false;
			}

			return flag;
		}


		/// <summary>
		///     验证输入文本是否为数字
		/// </summary>
		/// <param name="e"></param>
		/// <returns></returns>
		public static bool IsInputNumber(KeyEventArgs e)
		{
			// Allowed keys are the top-row and keypad digits, Delete, Backspace, the left and
			// right arrows, and both period keys.
			if ((((e.Key >= Key.D0) && (e.Key <= Key.D9)) ||
				 ((e.Key >= Key.NumPad0) && (e.Key <= Key.NumPad9))) ||
				 ((e.Key == Key.Delete) || (e.Key == Key.Back) || (e.Key == Key.Left) ||
				  (e.Key == Key.Right) || (e.Key == Key.OemPeriod) || (e.Key == Key.Decimal)))
			{
				// Any modifier blocks an allowed key; for example, Shift+D1 is rejected. Marking
				// Handled stops the key when this runs from a preview key handler.
				if (e.KeyboardDevice.Modifiers != ModifierKeys.None)
				{
					e.Handled = true;
				}
				else
				{
					return true;
				}
			}
			else
			{
				// Keys outside the allowed set are marked handled, and the method returns false.
				e.Handled = true;
			}

			return false;
		}

		public static ResourceDictionary SkinTypeEnumToDict(string type)
		{
			ResourceDictionary rd;
			try
			{
				// Matching is exact and case-sensitive, so "metal" falls to the default Metal
				// skin.
				switch (type)
				{
					case "StarrySkin":
						rd = Application.LoadComponent(new Uri(@"/Themes/StarrySkySkinDictionary.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary;
						break;

					case "Metal":
						rd = Application.LoadComponent(new Uri(@"/Themes/MetalSkinDictionary.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary;
						break;

					case "Digital":
						rd = Application.LoadComponent(new Uri(@"/Themes/DigitalSkinDictionary.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary;
						break;

					case "LanXiang":
						rd = Application.LoadComponent(new Uri(@"/Themes/LanXiangSkinDictionary.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary;
						break;

					case "Watch":
						rd = Application.LoadComponent(new Uri(@"/Themes/WatchSkinDictionary.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary;
						break;

					case "Purple":
						rd = Application.LoadComponent(new Uri(@"/Themes/PurpleSkinDictionary.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary;
						break;

					default:
						rd = Application.LoadComponent(new Uri(@"/Themes/MetalSkinDictionary.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary;
						break;
				}
			}
			catch (Exception)
			{
				// Any load failure falls back to Metal. If Metal itself fails to load here, that
				// exception reaches the caller.
				rd = Application.LoadComponent(new Uri(@"/Themes/MetalSkinDictionary.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary;
			}

			return rd;
		}
	}
}
