/*
 * Wraps the folder browser nested in the designer's FolderNameEditor so it can be shown directly:
 * DisplayDialog sets the prompt and shows the dialog, and Path then reads the chosen folder.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace IxtaZo.Designs
{
    public class FolderDialog : FolderNameEditor
    {
        FolderBrowser fDialog = new FolderBrowser();
        public FolderDialog()
        {
        }

        public DialogResult DisplayDialog()
        {
            // The default prompt is a Chinese request to choose a folder.
            return DisplayDialog("请选择一个文件夹");
        }

        public DialogResult DisplayDialog(string description)
        {
            fDialog.Description = description;
            return fDialog.ShowDialog();

        }

        public string Path
        {
            get
            {
                return fDialog.DirectoryPath;
            }
        }

        ~FolderDialog()
        {
            fDialog.Dispose();
        }
    }
}
