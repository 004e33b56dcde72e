namespace Evlelia.Controls {
    
    
    /// <summary>
    /// ToolTipType
    /// </summary>
    public enum ToolTipType {
        
        /// <summary>
        /// 在目标控件左上方
        /// </summary>
        Left,
        
        /// <summary>
        /// 在目标控件右上方
        /// </summary>
        Right,
    }
}
