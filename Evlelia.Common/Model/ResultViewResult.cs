namespace Evlelia.Common.Model
{
    /// <summary>Answer of the three-way question (INotifyService.ShowThreeState); NO is what a failed question gives in 012.</summary>
    public enum ResultViewResult
    {
        Yes,
        No,
        Cancle,
        NO
    }
}
