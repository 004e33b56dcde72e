/*
 * Skin helper of the tool: SetResources merges the skin dictionary into the application's
 * resources (this tool ships only the Metal skin).
 */
using System;
using System.Windows;

namespace Evlelia.CommonTools.PartsApplyQuery.Util
{
    internal class Helper
    {
        public static void SetResources()
        {
            var dict = Application.LoadComponent(new Uri("/PartsApplyQuery;component/Themes/MetalSkinDictionary.xaml", UriKind.Relative)) as ResourceDictionary;
            Application.Current.Resources.MergedDictionaries.Add(dict);
        }
    }
}
