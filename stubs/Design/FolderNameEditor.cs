// Stand-in for the FolderNameEditor of System.Design, whose FolderBrowser.ShowDialog Mono leaves
// unimplemented (it throws NotImplementedException): the FolderBrowser that IxtaZo's
// FolderDialog uses hands its work to Mono's own FolderBrowserDialog. Compiled as source into
// IxtaZo, off Windows only.
using System.ComponentModel;
using System.Drawing.Design;

namespace System.Windows.Forms.Design
{
    public class FolderNameEditor : UITypeEditor
    {
        protected sealed class FolderBrowser : Component
        {
            private readonly FolderBrowserDialog dialog = new FolderBrowserDialog();

            public string Description
            {
                get { return dialog.Description; }
                set { dialog.Description = value; }
            }

            public string DirectoryPath
            {
                get { return dialog.SelectedPath; }
            }

            public DialogResult ShowDialog()
            {
                return dialog.ShowDialog();
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                    dialog.Dispose();
                base.Dispose(disposing);
            }
        }
    }
}
