/*
 * Holds one tool's display data as an observable object: id, names, text size, icon, executable
 * directory and type. Only IsVisibility goes through Set and raises a change notification; the
 * other members are plain auto-properties.
 */
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight;
using System.ComponentModel.Composition;
using Evlelia.CommonTools.Util;

namespace Evlelia.CommonTools.Model
{
    public class Tool : ObservableObject
    {
        public Tool() { }

        public int ToolId { get; set; }

        public string ToolName { get; set; }

        public string FullToolName { get; set; }

        public int TextSize { get; set; }

        private Visibility _isVisibility; //用于在开始菜单中区分背景

        public Visibility IsVisibility
        {
            get { return _isVisibility; }
            set { Set("IsVisibility", ref _isVisibility, value); }
        }

        public Image ToolIcon { get; set; }

        public string ToolExeDir { get; set; }

        public ToolType ToolType { get; set; }

        public BuiltInToolType BuiltInToolType { get; set; }
    }
}
