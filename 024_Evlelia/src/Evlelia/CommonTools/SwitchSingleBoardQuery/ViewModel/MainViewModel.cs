/*
 * Backs the board query view. The constructor deserializes the embedded adaptive data once into a
 * list. Each QueryCommand run clears the bound result collection and adds one row for each list
 * entry whose board name matches the typed text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using Evlelia.CommonTools.SwitchSingleBoardQuery.Model;
using Evlelia.CommonTools.SwitchSingleBoardQuery.Util;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Evlelia.CommonTools.SwitchSingleBoardQuery.ViewModel
{
    /// <summary>
    /// 单板子卡查询：读取内嵌的单板适配数据，按单板名查询其子卡与支持的软件版本
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
        private const string AdaptiveDataResourceName = "Evlelia.CommonTools.SwitchSingleBoardQuery.Resources.AdaptiveData.xml";

        private readonly List<AdaptiveData> adaptiveDatas;

        public MainViewModel()
        {
            using (var stream = Helper.CurAssembly.GetManifestResourceStream(AdaptiveDataResourceName))
            {
                adaptiveDatas = (List<AdaptiveData>)new XmlSerializer(typeof(List<AdaptiveData>)).Deserialize(stream);
            }
            SingleBoardInfos = new ObservableCollection<SingleBoardInfo>();
            // The lambda reads SingleBoard when the command runs, not when the command is created.
            QueryCommand = new RelayCommand(() => Query(SingleBoard));
        }

        private string singleBoard;

        /// <summary>
        /// 查询的单板名
        /// </summary>
        public string SingleBoard
        {
            get { return singleBoard; }
            // Set raises PropertyChanged only when the value actually changes.
            set { Set(ref singleBoard, value); }
        }

        public ObservableCollection<SingleBoardInfo> SingleBoardInfos { get; private set; }

        public RelayCommand QueryCommand { get; private set; }

        public void Query(string board)
        {
            SingleBoardInfos.Clear();
            // Null input becomes empty and spaces are trimmed, so with the ordinal
            // case-insensitive compare " ab12 " matches an entry named "AB12", while an empty name
            // matches only entries whose board name is an empty string.
            var name = (board ?? "").Trim();
            foreach (var data in adaptiveDatas.Where(d => string.Equals(d.SingleBoard, name, StringComparison.OrdinalIgnoreCase)))
            {
                // Duplicate entries give duplicate rows, and the short and full fields get the
                // same values here.
                SingleBoardInfos.Add(new SingleBoardInfo
                {
                    SwitchSerial = data.SwitchSeries,
                    SimpleSwitchSerial = data.SwitchSeries,
                    SingleBoard = data.SingleBoard,
                    FullSingleBoard = data.SingleBoard,
                    ChildrenBoard = data.ChildBoard,
                    SupportSoftVersion = data.SupportSoftVersion,
                    FullSupportSoftVersion = data.SupportSoftVersion
                });
            }
        }
    }
}
