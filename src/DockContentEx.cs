/*
 * A dockable document form that gives its tab a right-click menu with three commands: hide this
 * document, hide every document, or hide all but the active one. The two bulk commands first check
 * the dock panel's document style. Under system MDI they walk the MDI parent's child forms;
 * otherwise they use the dock panel's own document list. Every command hides forms rather than
 * closing them. DockPanel must be set before the menu is used, and MdiParent too under system MDI.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DranoRen.WinformUI;
using DranoRen.WinformUI.Docking;
namespace DranoRen.SecurityManager
{
    public class DockContentEx : DockContent
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Runs the designer setup first, then builds the menu and assigns it to
        /// TabPageContextMenuStrip so that it opens from this document's tab.
        /// </summary>
        public DockContentEx()
        {
            InitializeComponent();
            //初始化右键菜单
            ContextMenuStrip TabPageContextMenu = new ContextMenuStrip();
            ToolStripMenuItem tsmiClose = new ToolStripMenuItem();
            tsmiClose.Name = "cms";
            tsmiClose.Size = new System.Drawing.Size(98, 22);
            tsmiClose.Text = "关闭";
            tsmiClose.Click += new System.EventHandler(tsmiClose_Click);
            TabPageContextMenu.Items.AddRange(new ToolStripItem[] { tsmiClose });

            ToolStripMenuItem tsmiCloseAll = new ToolStripMenuItem();
            tsmiCloseAll.Name = "cmsAll";
            tsmiCloseAll.Size = new System.Drawing.Size(98, 22);
            tsmiCloseAll.Text = "关闭所有窗口";
            tsmiCloseAll.Click += new EventHandler(menu_Window_CloseAll_Click);
            TabPageContextMenu.Items.AddRange(new ToolStripItem[] { tsmiCloseAll });

            ToolStripMenuItem menu_Window_CloseOther = new ToolStripMenuItem();
            menu_Window_CloseOther.Name = "cmsAll";
            menu_Window_CloseOther.Size = new System.Drawing.Size(98, 22);
            menu_Window_CloseOther.Text = "除此之外全部关闭";
            menu_Window_CloseOther.Click += new System.EventHandler(this.menu_Window_CloseOther_Click);
            TabPageContextMenu.Items.AddRange(new ToolStripItem[] { menu_Window_CloseOther });

            TabPageContextMenu.Name = "tsmiClose";
            TabPageContextMenu.Size = new System.Drawing.Size(99, 26);
            this.TabPageContextMenuStrip = TabPageContextMenu;
        }
        /// <summary>
        /// Only this form is hidden. The instance stays alive and can be shown again.
        /// </summary>
        private void tsmiClose_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        private void menu_Window_CloseAll_Click(object sender, EventArgs e)
        {
            this.CloseAllDocuments();
        }

        private void menu_Window_CloseOther_Click(object sender, EventArgs e)
        {
            Form activeWindow;
            // System MDI hosts documents as MDI children of the form that holds the dock panel, so
            // the active child and child list come from that MDI parent rather than the dock panel.
            if (this.DockPanel.DocumentStyle == DocumentStyle.SystemMdi)
            {
                // The form that is kept is whichever child the MDI parent reports as active, not
                // necessarily the form whose menu was clicked.
                activeWindow = this.MdiParent.ActiveMdiChild;

                foreach (Form form in this.MdiParent.MdiChildren)
                {
                    if (form != activeWindow) form.Hide();
                }
            }
            else
            {
                // The loop runs over an array taken before any document is hidden, not over the
                // live collection.
                IDockContent[] documents = this.DockPanel.DocumentsToArray();
                foreach (IDockContent document in documents)
                {
                    // Only a document whose handler reports IsActivated survives. All others are
                    // hidden.
                    if (!document.DockHandler.IsActivated)
                        document.DockHandler.Hide();
                }
            }
        }

        /// <summary>
        /// Returns the first match, or null if nothing matches. Under system MDI it compares the
        /// form's Text, and the as cast yields null for a matching child that is not a DockContent.
        /// Otherwise it compares the handler's TabText.
        /// </summary>
        DockContent FindDocument(string text)
        {
            if (DockPanel.DocumentStyle == DocumentStyle.SystemMdi)
            {
                foreach (Form form in MdiParent.MdiChildren)
                    if (form.Text == text)
                        return form as DockContent;

                return null;
            }
            else
            {
                foreach (DockContent content in DockPanel.Documents)
                    if (content.DockHandler.TabText == text)
                        return content;

                return null;
            }
        }

        /// <summary>
        /// Public and also reached from the second menu item. It hides every document, this one
        /// included.
        /// </summary>
        public void CloseAllDocuments()
        {
            if (this.DockPanel.DocumentStyle == DocumentStyle.SystemMdi)
            {
                foreach (Form form in this.MdiParent.MdiChildren)
                    form.Hide();
            }
            else
            {
                IDockContent[] documents = this.DockPanel.DocumentsToArray();
                foreach (IDockContent document in documents)
                    document.DockHandler.Hide();
            }
        }

        private void DockContentEx_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The components container is released only on an explicit dispose, and the base class is
        /// always disposed afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Font-based scaling with 6x12 base dimensions resizes the client area to
        /// suit the system font.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Name = "DockContentEx";
            this.Text = "DockContentEx";
            this.Load += new System.EventHandler(this.DockContentEx_Load);
            this.ResumeLayout(false);
        }
    }
}
