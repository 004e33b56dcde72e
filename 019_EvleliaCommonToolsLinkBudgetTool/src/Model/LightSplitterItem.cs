/*
 * Bindable state for one selectable splitter entry: a header number, its loss rows, the selected
 * row index, a distance text, and the typical value and error range shown for it. Every setter
 * uses MVVM Light's Set with a property expression, which raises PropertyChanged only when the
 * value actually changes.
 */
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using Evlelia.Common.Utils;

namespace Evlelia.CommonTools.LinkBudgetTool.Model
{
	public class LightSplitterItem : ViewModelBase, ISelectable
	{
		private ObservableCollection<SplitterLossData> _lightSplitters = new ObservableCollection<SplitterLossData>();
		private bool _isSelected;
		private int _header;

		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				Set(() => IsSelected, ref _isSelected, value);
			}
		}

		public int Header
		{
			get { return _header; }
			set
			{
				Set(() => Header, ref _header, value);
			}
		}

		public ObservableCollection<SplitterLossData> LightSplitters
		{
			get { return _lightSplitters; }
			set
			{
				Set(() => LightSplitters, ref _lightSplitters, value);
			}
		}

		//选中的项对应的数组的下标
		private int _selectedIndex;

		/// <summary>
		/// Setting SelectedIndex does not update TypicalValue or ErrorRange inside this class;
		/// whoever changes the selection must copy them from the matching row.
		/// </summary>
		public int SelectedIndex
		{
			get { return _selectedIndex; }
			set
			{
				Set(() => SelectedIndex, ref _selectedIndex, value);

			}
		}

		//距离
		private string _distance;

		/// <summary>
		/// Kept as text and starts as null, while TypicalValue and ErrorRange start as empty
		/// strings.
		/// </summary>
		public string Distance
		{
			get { return _distance; }
			set
			{
				Set(() => Distance, ref _distance, value);
			}
		}


		private string _typicalValue = string.Empty;
		public string TypicalValue
		{
			get { return _typicalValue; }
			set
			{
				Set(() => TypicalValue, ref _typicalValue, value);
			}
		}

		private string _errorRange = string.Empty;
		public string ErrorRange
		{
			get { return _errorRange; }
			set
			{
				Set(() => ErrorRange, ref _errorRange, value);
			}
		}
	}
}
