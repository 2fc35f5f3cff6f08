/*
 * Shows the folder dialog modally and drives it from a WinForms timer, whose ticks run on the UI
 * thread while DisplayDialog's message loop is waiting.
 */
using System.Linq;
using System.Windows.Forms;
using IxtaZo.Designs;
using Xunit;

namespace Tests
{
    public class FolderDialogTests
    {
        /// <summary>
        /// Flattens the control tree depth first, each control before its children.
        /// </summary>
        private static Control[] All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c))).ToArray();
        }

        /// <summary>
        /// Mono's folder dialog opens under Xvfb; the test finds it, chooses a folder in the
        /// dialog's tree as a person would, and presses OK.
        /// </summary>
        [Fact]
        public void FolderDialogShowsItsDescriptionAndGivesBackTheChosenFolder()
        {
            FolderDialog dialog = new FolderDialog();
            string shown = null, chosen = null;
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    // Polls until a form holding a TreeView is open, since DisplayDialog blocks
                    // until the dialog closes.
                    Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => All(f).OfType<TreeView>().Any());
                    if (form == null)
                        return;
                    timer.Stop();
                    shown = string.Join("|", All(form).OfType<Label>().Select(l => l.Text));
                    TreeView tree = All(form).OfType<TreeView>().Single();
                    TreeNode node = tree.Nodes[0];
                    node.Expand();
                    // Picks the first child of the expanded root when there is one, otherwise the
                    // root itself.
                    tree.SelectedNode = node.Nodes.Count > 0 ? node.Nodes[0] : node;
                    // RealPath is read by reflection from the node's runtime type; it is the path
                    // the dialog is expected to hand back.
                    chosen = (string)tree.SelectedNode.GetType().GetProperty("RealPath").GetValue(tree.SelectedNode);
                    All(form).OfType<Button>().Single(b => b.DialogResult == DialogResult.OK || b.Text == "OK").PerformClick();
                };
                timer.Start();
                Assert.Equal(DialogResult.OK, dialog.DisplayDialog("选择备份目录"));
            }
            Assert.Contains("选择备份目录", shown);
            Assert.False(string.IsNullOrEmpty(chosen));
            Assert.Equal(chosen, dialog.Path);
        }
    }
}
