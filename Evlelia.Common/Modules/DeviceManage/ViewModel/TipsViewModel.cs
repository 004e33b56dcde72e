/*
 * The tips window of a module page: a title and tips (tip title -> text). A text may hold
 * <img src="/Assembly.Resources.TipImages.name.png" /> tags: each names an embedded resource of the
 * module assembly given to InitParams and is shown as a picture under the text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Evlelia.Common.Utils;
using GalaSoft.MvvmLight;
using log4net;

namespace Evlelia.Common.Modules.DeviceManage.ViewModel
{
    public class TipsViewModel : ViewModelBase
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(TipsViewModel));
        /// <summary>
        /// Captures the double-quoted src value of an img tag, case-insensitive, with or without
        /// the closing slash; the same pattern later strips the tags from the text.
        /// </summary>
        private static readonly Regex ImgTag = new Regex("<img\\s+src\\s*=\\s*\"([^\"]*)\"\\s*/?>", RegexOptions.IgnoreCase);

        public class TipItem
        {
            public string Title { get; set; }
            public string Text { get; set; }
            public List<ImageSource> Images { get; set; }
            public bool IsExpanded { get; set; }
        }

        public TipsViewModel(string title)
        {
            Title = title;
            Tips = new List<TipItem>();
        }

        public string Title { get; private set; }

        public List<TipItem> Tips { get; private set; }

        /// <summary>
        /// Replaces Tips as a whole and raises the change, so a bound view redraws; a null
        /// dictionary gives no tips, and a missing assembly gives tips without pictures.
        /// </summary>
        public void InitParams(Dictionary<string, string> tips, string assemblyName, bool isExpandAll = true)
        {
            Assembly assembly = FindAssembly(assemblyName);
            var items = new List<TipItem>();
            foreach (KeyValuePair<string, string> tip in tips ?? new Dictionary<string, string>())
            {
                string text = tip.Value ?? string.Empty;
                var images = new List<ImageSource>();
                foreach (Match m in ImgTag.Matches(text))
                {
                    // The leading slash is dropped to get the manifest resource name:
                    // /A.Resources.TipImages.x.png looks up A.Resources.TipImages.x.png; a tag
                    // whose resource is not found adds no picture.
                    ImageSource image = LoadImage(assembly, m.Groups[1].Value.TrimStart('/'));
                    if (image != null)
                    {
                        images.Add(image);
                    }
                }
                // After the tags are removed, each line is trimmed and blank lines dropped, so " a
                // \n<img src=\"/x\"/>\n b" becomes "a\nb".
                string plain = string.Join("\n", ImgTag.Replace(text, string.Empty)
                    .Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0));
                // With isExpandAll false, only the first tip enumerated starts expanded, since
                // items.Count is 0 only for it.
                items.Add(new TipItem { Title = tip.Key, Text = plain, Images = images, IsExpanded = isExpandAll || items.Count == 0 });
            }
            Tips = items;
            RaisePropertyChanged(() => Tips);
        }

        private static Assembly FindAssembly(string assemblyName)
        {
            if (string.IsNullOrEmpty(assemblyName)) return null;
            // Matched by simple name, so Mod.dll and Mod find the same loaded assembly; if none is
            // loaded, the name as given, extension included, is looked for in Helper.CurDir.
            string name = Path.GetFileNameWithoutExtension(assemblyName);
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name);
            if (assembly == null)
            {
                string path = Path.Combine(Helper.CurDir, assemblyName);
                try
                {
                    assembly = File.Exists(path) ? Assembly.LoadFrom(path) : null;
                }
                catch (Exception ex)
                {
                    // A load failure is logged and gives null, which leaves the tips without
                    // pictures.
                    Lgr.Error(ex);
                }
            }
            return assembly;
        }

        private static ImageSource LoadImage(Assembly assembly, string resourceName)
        {
            if (assembly == null) return null;
            using (Stream s = assembly.GetManifestResourceStream(resourceName))
            {
                if (s == null)
                {
                    Lgr.Info("tip image not found: " + resourceName);
                    return null;
                }
                var image = new BitmapImage();
                image.BeginInit();
                // OnLoad reads the whole stream during EndInit, so the picture stays valid after
                // the using block disposes the stream; Freeze lets other threads use it.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = s;
                image.EndInit();
                image.Freeze();
                return image;
            }
        }
    }
}
