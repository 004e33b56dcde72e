/*
 * An abstract base for jump items; its internal constructor lets only this assembly derive from
 * it.
 */
namespace Microsoft.Windows.Shell
{
  public abstract class JumpItem
  {
    internal JumpItem()
    {
    }

    public string CustomCategory { get; set; }
  }

}
