using System;

namespace Evlelia.CommonTools.LinkBudgetTool.Model
{
	//分光器损耗数据的表格结构
	[Serializable]
	public class SplitterLossData
	{
		//规格
		public string Spec { get; set; }

		//典型值
		public string TypicalValue { get; set; }

		//误差范围
		public string ErrorRange { get; set; }
	}
}
