/*
 * Tests the three tab menu items of DockContentEx. Closing takes documents off the panel without
 * disposing them, so the same instances can be shown again. In the tabbed style the checks read
 * the panel's Documents list. In the system MDI style there are no tabs, so the checks read each
 * document's Visible flag instead.
 */
using System.Linq;
using System.Windows.Forms;
using DranoRen.WinformUI.Docking;
using Xunit;

namespace DranoRen.SecurityManager.Tests
{
    public class DockContentExTests
    {
        [Fact]
        public void TabMenuHidesDocumentsThatCanBeShownAgain()
        {
            using (var form = new Form())
            {
                var panel = new DockPanel { Dock = DockStyle.Fill };
                form.Controls.Add(panel);
                form.Show();
                var docs = ShowDocuments(panel);

                Click(docs[0], "关闭");
                Assert.Equal(new[] { docs[1], docs[2] }, panel.Documents);

                // Showing again re-adds the same instance as the last tab, so the order is now 角色,
                // 部门, 用户 before the other two are closed.
                docs[0].Show(panel);
                Click(docs[0], "除此之外全部关闭");
                Assert.Equal(new[] { docs[0] }, panel.Documents);

                docs[1].Show(panel);
                Click(docs[1], "关闭所有窗口");
                Assert.Empty(panel.Documents);
            }
        }

        [Fact]
        public void TabMenuHidesOtherAndAllDocumentsUnderSystemMdi()
        {
            using (var form = new Form { IsMdiContainer = true })
            {
                // System MDI makes the documents MDI children of the panel's form, which is why
                // that form is an MDI container.
                var panel = new DockPanel { DocumentStyle = DocumentStyle.SystemMdi };
                form.Controls.Add(panel);
                form.Show();
                var docs = ShowDocuments(panel);

                Click(docs[2], "除此之外全部关闭");
                // Only the clicked document, docs[2], stays visible.
                Assert.Equal(new[] { false, false, true }, docs.Select(doc => doc.Visible));

                docs[0].Show(panel);
                Click(docs[0], "关闭所有窗口");
                Assert.DoesNotContain(docs, doc => doc.Visible);
            }
        }

        private static DockContentEx[] ShowDocuments(DockPanel panel)
        {
            var docs = new[] { "用户", "角色", "部门" }.Select(text => new DockContentEx { Text = text }).ToArray();
            foreach (var doc in docs)
            {
                doc.Show(panel);
            }
            return docs;
        }

        private static void Click(DockContentEx document, string text)
        {
            // Single throws if the menu has no item with this text or has more than one.
            // PerformClick raises the item's Click as a user click would.
            document.TabPageContextMenuStrip.Items.Cast<ToolStripItem>().Single(item => item.Text == text).PerformClick();
        }
    }
}
