// 替身：代替制造商的停靠窗口库（无法获得），在普通 Windows Forms 上用 TabControl（系统 MDI 样式用 MDI 子窗体）实现，只含本项目调用的成员。
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DranoRen.WinformUI.Docking
{
    /// <summary>
    /// 文档的显示方式。
    /// </summary>
    public enum DocumentStyle
    {
        DockingWindow,
        SystemMdi
    }

    /// <summary>
    /// 可停靠的内容。
    /// </summary>
    public interface IDockContent
    {
        DockContentHandler DockHandler { get; }
    }

    /// <summary>
    /// 停靠面板：每个文档占一个选项卡；右键单击选项卡时激活该文档并弹出其选项卡菜单。
    /// </summary>
    public class DockPanel : Control
    {
        private readonly TabControl _tabControl = new TabControl { Dock = DockStyle.Fill };

        public DockPanel()
        {
            Controls.Add(_tabControl);
            _tabControl.MouseUp += TabControl_MouseUp;
        }

        public DocumentStyle DocumentStyle { get; set; }

        public IEnumerable<IDockContent> Documents
        {
            get { return _tabControl.TabPages.Cast<TabPage>().Select(page => (IDockContent)page.Tag).ToList(); }
        }

        public IDockContent[] DocumentsToArray()
        {
            return Documents.ToArray();
        }

        internal bool IsActive(TabPage page)
        {
            return _tabControl.SelectedTab == page;
        }

        internal void ShowPage(TabPage page)
        {
            if (!_tabControl.TabPages.Contains(page))
            {
                _tabControl.TabPages.Add(page);
            }
            _tabControl.SelectedTab = page;
        }

        internal void HidePage(TabPage page)
        {
            _tabControl.TabPages.Remove(page);
        }

        private void TabControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
            {
                return;
            }
            for (int i = 0; i < _tabControl.TabCount; i++)
            {
                if (_tabControl.GetTabRect(i).Contains(e.Location))
                {
                    _tabControl.SelectedIndex = i;
                    var content = (DockContent)_tabControl.TabPages[i].Tag;
                    if (content.TabPageContextMenuStrip != null)
                    {
                        content.TabPageContextMenuStrip.Show(_tabControl, e.Location);
                    }
                    return;
                }
            }
        }
    }

    /// <summary>
    /// 文档在面板中的选项卡。
    /// </summary>
    public class DockContentHandler
    {
        private readonly DockContent _content;
        internal readonly TabPage Page = new TabPage();

        internal DockContentHandler(DockContent content)
        {
            _content = content;
            Page.Tag = content;
        }

        public string TabText
        {
            get { return _content.Text; }
        }

        public bool IsActivated
        {
            get { return _content.DockPanel != null && _content.DockPanel.IsActive(Page); }
        }

        /// <summary>
        /// 从面板中取下选项卡，窗体不释放，可再次 Show。
        /// </summary>
        public void Hide()
        {
            if (_content.DockPanel != null)
            {
                _content.DockPanel.HidePage(Page);
            }
            if (_content.MdiParent != null)
            {
                _content.Visible = false;
            }
        }
    }

    /// <summary>
    /// 显示在 DockPanel 选项卡中的窗体。
    /// </summary>
    public class DockContent : Form, IDockContent
    {
        public DockContent()
        {
            DockHandler = new DockContentHandler(this);
        }

        public DockContentHandler DockHandler { get; private set; }

        public DockPanel DockPanel { get; private set; }

        public ContextMenuStrip TabPageContextMenuStrip { get; set; }

        /// <summary>
        /// 把本文档加入（或重新加入）面板，并使其成为活动文档。
        /// </summary>
        public void Show(DockPanel dockPanel)
        {
            DockPanel = dockPanel;
            if (dockPanel.DocumentStyle == DocumentStyle.SystemMdi)
            {
                // 系统 MDI：文档是面板所在窗体（须为 MDI 容器）的 MDI 子窗体。
                MdiParent = dockPanel.FindForm();
                Show();
                return;
            }
            if (!DockHandler.Page.Controls.Contains(this))
            {
                TopLevel = false;
                FormBorderStyle = FormBorderStyle.None;
                Dock = DockStyle.Fill;
                DockHandler.Page.Controls.Add(this);
            }
            DockHandler.Page.Text = Text;
            dockPanel.ShowPage(DockHandler.Page);
            Visible = true;
        }

        public new void Hide()
        {
            DockHandler.Hide();
        }
    }
}
