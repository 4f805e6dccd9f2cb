/*
 * Dialog that shows one check box per site id plus a select-all box, starts with the ids in
 * currentChangeList ticked, and keeps SelectedSites equal to the ticked ids. Every box shares
 * HandleCheckedChanged, which passes select-all changes to all site boxes and site changes to the
 * select-all state, using pauseCheckedChangedEvents so the Checked values it sets do not re-enter
 * the handler. After each change, btnSelect, which closes the dialog with OK, is enabled only
 * while SelectedSites differs from currentChangeList.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace GalroNex.UserReg.Restrict
{
    public class FrmSitePicker : Form
    {
        /// <summary>
        /// True while the handler is setting Checked values itself; CheckedChanged events raised
        /// meanwhile return at once.
        /// </summary>
        bool pauseCheckedChangedEvents = false;
        public class CheckBoxTagHelper
        {
            public readonly EnumCheckBoxType Type;
            public readonly object Tag;

            public CheckBoxTagHelper(EnumCheckBoxType type, object tag)
            {
                this.Type = type;
                this.Tag = tag;
            }
        }

        public enum EnumCheckBoxType { SelectAll, SiteId };


        /// <summary>
        /// The ids to start ticked; an empty list when none is given, so Contains and SequenceEqual
        /// never see null.
        /// </summary>
        private readonly ReadOnlyCollection<int> currentChangeList;
        private readonly ReadOnlyCollection<int> siteList;
        CheckBox cbSelectAll;
        /// <summary>
        /// Ticked ids in the order they were ticked; UpdateSelectedSites keeps duplicates out.
        /// </summary>
        public List<int> SelectedSites = new List<int>();

        private System.ComponentModel.IContainer components;
        private Panel pnlFooter;
        private Button btnSelect;
        private FlowLayoutPanel pnlBody;

        /// <summary>
        /// Builds only the layout: siteList and currentChangeList stay null and no check boxes are
        /// added.
        /// </summary>
        public FrmSitePicker()
        {
            InitializeComponent();
        }

        public FrmSitePicker(List<int> siteList, List<int> currentChangeList)
        {
            InitializeComponent();

            this.siteList = new ReadOnlyCollection<int>(siteList);
            if (currentChangeList != null)
            {
                this.currentChangeList = new ReadOnlyCollection<int>(currentChangeList);
            }
            else
            {
                this.currentChangeList = new ReadOnlyCollection<int>(new List<int>());
            }

            PopulateCheckboxes(this.siteList);
        }

        private void PopulateCheckboxes(IEnumerable<int> siteList)
        {
            // The select-all box is added first and carries no site id, so the loops below tell it
            // apart by its tag type.
            cbSelectAll = new CheckBox() 
            {
                Text = Translator.Lang.GetString("@UserRegForm_KEY_31"),
                Tag = new CheckBoxTagHelper(EnumCheckBoxType.SelectAll, null)
            };
            pnlBody.Controls.Add(cbSelectAll);

            bool allSitesSelected = true;
            foreach (int siteId in siteList)
            {
                CheckBox siteIdCheckbox = new CheckBox() 
                {
                    Text = siteId.ToString(CultureInfo.InvariantCulture),
                    Tag = new CheckBoxTagHelper(EnumCheckBoxType.SiteId, siteId),
                    Checked = currentChangeList.Contains(siteId)
                };
                allSitesSelected &= siteIdCheckbox.Checked;
                UpdateSelectedSites(siteId, siteIdCheckbox.Checked);

                pnlBody.Controls.Add(siteIdCheckbox);
            }

            // Select-all starts ticked only when every site box is; with no sites it starts
            // ticked.
            cbSelectAll.Checked = allSitesSelected;

            // Handlers are attached only after the initial Checked values are set, so building the
            // boxes raises no handler calls and the select button keeps its designer state until
            // the first change.
            foreach (CheckBox cb in pnlBody.Controls)
            {
                cb.CheckedChanged += new EventHandler(HandleCheckedChanged);
            }
        }

        /// <summary>
        /// Example with sites [1, 2, 3] and currentChangeList [2]: ticking 1 gives SelectedSites
        /// [2, 1], which differs, so the button is enabled; unticking 1 returns to [2] and disables
        /// it again.
        /// </summary>
        void HandleCheckedChanged(object sender, EventArgs e)
        {
            if (pauseCheckedChangedEvents) return;
            pauseCheckedChangedEvents = true;

            CheckBox cb = (CheckBox)sender;
            CheckBoxTagHelper cbTag = (CheckBoxTagHelper)cb.Tag;
            switch (cbTag.Type)
            {
                case EnumCheckBoxType.SelectAll:
                    HandleSelectAllChanged(cb, cbTag);
                    break;
                case EnumCheckBoxType.SiteId:
                    HandleSiteIdChanged(cb, cbTag);
                    break;
            }
            pauseCheckedChangedEvents = false;
            CheckDirty();
        }

        private void HandleSelectAllChanged(CheckBox checkBoxChanged, CheckBoxTagHelper checkBoxChangedTagHelper)
        {
            foreach (CheckBox cb in pnlBody.Controls)
            {
                CheckBoxTagHelper cbTag = (CheckBoxTagHelper)cb.Tag;
                if (cbTag.Type == EnumCheckBoxType.SelectAll) continue;
                // Each set raises CheckedChanged, which returns early because the flag is still
                // set.
                cb.Checked = checkBoxChanged.Checked;
                UpdateSelectedSites((int)cbTag.Tag, cb.Checked);
            }
        }

        private void HandleSiteIdChanged(CheckBox checkBoxChanged, CheckBoxTagHelper checkBoxChangedTagHelper)
        {
            UpdateSelectedSites((int)checkBoxChangedTagHelper.Tag, checkBoxChanged.Checked);
            pauseCheckedChangedEvents = true;
            // Counts are compared, so select-all ticks once every site id is in SelectedSites, and
            // unticks as soon as one is cleared.
            cbSelectAll.Checked = siteList.Count == SelectedSites.Count;
            pauseCheckedChangedEvents = false;
        }

        private void UpdateSelectedSites(int siteId, bool isChecked)
        {
            if (isChecked)
            {
                if (!SelectedSites.Contains(siteId))
                {
                    SelectedSites.Add(siteId);
                }
            }
            else
            {
                SelectedSites.Remove(siteId);
            }
        }

        private void CheckDirty()
        {
            // SequenceEqual compares order, so the same ids ticked in a different order also count
            // as a change.
            btnSelect.Enabled = !SelectedSites.SequenceEqual(currentChangeList);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSitePicker));
            this.pnlFooter = new System.Windows.Forms.Panel();
            this.btnSelect = new System.Windows.Forms.Button();
            this.pnlBody = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlFooter.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlFooter
            // 
            resources.ApplyResources(this.pnlFooter, "pnlFooter");
            this.pnlFooter.Controls.Add(this.btnSelect);
            this.pnlFooter.Name = "pnlFooter";
            // 
            // btnSelect
            // 
            resources.ApplyResources(this.btnSelect, "btnSelect");
            this.btnSelect.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.UseVisualStyleBackColor = true;
            // 
            // pnlBody
            // 
            resources.ApplyResources(this.pnlBody, "pnlBody");
            this.pnlBody.Name = "pnlBody";
            // 
            // FrmSitePicker
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlBody);
            this.Controls.Add(this.pnlFooter);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSitePicker";
            this.ShowInTaskbar = false;
            this.pnlFooter.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
