/*
 * Extends a rich text box with a right-click menu holding two items, whose captions come from
 * Translator.Lang string keys. The first item copies the selection, and the second copies the
 * whole text. The menu is built in the constructor and attached as the control's ContextMenuStrip.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace GalroNex
{
    /// <summary>
    /// Provides standard RichTextBox functionality with additional control properties and methods.
    /// </summary>
    public class RichTextBoxCP : System.Windows.Forms.RichTextBox
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.ContextMenuStrip rightClickMenu = new System.Windows.Forms.ContextMenuStrip();

        public RichTextBoxCP()
        {
            buildRightClickMenu();

            this.ContextMenuStrip = rightClickMenu;
        }

        protected void buildRightClickMenu()
        {
            rightClickMenu.Items.Add(Translator.Lang.GetString("@RichTextBoxCP_KEY_1"), null, menuCopy_Click);
            rightClickMenu.Items.Add(Translator.Lang.GetString("@RichTextBoxCP_KEY_2"), null, menuCopyAll_Click);
        }

        private void menuCopy_Click(object sender, EventArgs e) {
            this.Copy();
        }

        private void menuCopyAll_Click(object sender, EventArgs e) {
            // The whole text is selected so that Copy takes everything. The selection then
            // collapses to a caret at the end, which replaces the user's previous selection.
            this.Select(0, TextLength);
            this.Copy();
            this.Select(TextLength, 0);
        }

        protected override void Dispose(bool disposing)
        {
            // The base RichTextBox is disposed after any owned components.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
