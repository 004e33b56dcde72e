/*
 * Wraps the Windows Forms design-time folder browser so that ordinary code can show it with a
 * prompt and then read the chosen directory.
 */
namespace Evlelia.Util
{
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    public class FolderDialog : FolderNameEditor
    {
        private Evlelia.Util.FolderDialog.FolderBrowser fDialog = new Evlelia.Util.FolderDialog.FolderBrowser();

        public FolderDialog()
        {
        }

        ~FolderDialog()
        {
            this.fDialog.Dispose();
        }

        public DialogResult DisplayDialog()
        {
            return this.DisplayDialog("请选择导出日志的目标文件夹");
        }

        public DialogResult DisplayDialog(string desc)
        {
            // The description is set on the shared browser, so it stays until the next call
            // replaces it.
            this.fDialog.Description = desc;
            return this.fDialog.ShowDialog();
        }

        public string SelectedPath
        {
            get
            {
                return this.fDialog.DirectoryPath;
            }
        }
    }
}
