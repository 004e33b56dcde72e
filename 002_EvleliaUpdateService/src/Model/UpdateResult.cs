namespace Evlelia.Update.Model
{
    /// <summary>
    /// 一个模块的升级结果：IsSuccessful 为 130016000 表示成功，否则为错误码
    /// </summary>
    public class UpdateResult
    {
        public string ModuleID { get; set; }

        public int IsSuccessful { get; set; }
    }
}
