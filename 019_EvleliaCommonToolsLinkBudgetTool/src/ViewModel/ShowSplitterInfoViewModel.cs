/*
 * Supplies a splitter information window with its title and a table of splitter loss rows.
 * InitParam stores the window and title, then replaces LightSplitters with rows deserialized from
 * an XML resource embedded in this assembly. Each assignment goes through Set, so bound views
 * refresh. If reading fails, the error is logged and the table is set to an empty collection.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;
using GalaSoft.MvvmLight;
using log4net;

namespace Evlelia.CommonTools.LinkBudgetTool.ViewModel
{
	public class ShowSplitterInfoViewModel : ViewModelBase
	{
		private static readonly ILog Lgr = LogManager.GetLogger(typeof(ShowSplitterInfoViewModel));

		public Window Win { get; private set; }

		private string _title = string.Empty;

		public string Title
		{
			get { return _title; }
			set { Set("Title", ref _title, value); }
		}

		private ObservableCollection<Model.SplitterLossData> _lightSplitters = new ObservableCollection<Model.SplitterLossData>();

		public ShowSplitterInfoViewModel()
		{
		}

		public ObservableCollection<Model.SplitterLossData> LightSplitters
		{
			get { return _lightSplitters; }
			set { Set("LightSplitters", ref _lightSplitters, value); }
		}

		public void InitParam(Window window, string title)
		{
			this.Win = window;
			this.Title = title;
			this.LightSplitters = GetLightSplitters();
		}

		private ObservableCollection<Model.SplitterLossData> GetLightSplitters()
		{
			// Starts empty so the method still returns a usable collection when anything below
			// throws.
			ObservableCollection<Model.SplitterLossData> lightSplitters = new ObservableCollection<Model.SplitterLossData>();
			try
			{
				Assembly asm = Assembly.GetExecutingAssembly();

				// Manifest resource names are the default namespace plus the folder path, joined
				// by dots. If the name does not match, GetManifestResourceStream returns null,
				// XmlReader.Create then throws, and the catch leaves the list empty.
				using (XmlReader reader = XmlReader.Create(asm.GetManifestResourceStream(@"Evlelia.CommonTools.LinkBudgetTool.Resources.Document.SplitterLossData.xml")))
				{
					// The serializer type is taken from the collection, so the resource root must
					// be the default element XmlSerializer writes for a collection of
					// SplitterLossData, with one child per row.
					XmlSerializer xmlSerializer = new XmlSerializer(lightSplitters.GetType());
					lightSplitters = (ObservableCollection<Model.SplitterLossData>)xmlSerializer.Deserialize(reader);
				}
			}
			catch (Exception ex)
			{
				Lgr.Error(ex.Message);
			}

			return lightSplitters;
		}
	}
}
