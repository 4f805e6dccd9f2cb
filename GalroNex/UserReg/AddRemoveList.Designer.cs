using System.ComponentModel;

using GalroNex.General;

namespace GalroNex.UserReg
{
    partial class AddRemoveList
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddRemoveList));
            this.pnlHeader = new System.Windows.Forms.Panel();
            this.lblListType = new System.Windows.Forms.Label();
            this.pnlAddRemove = new System.Windows.Forms.Panel();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.tlpButtons = new System.Windows.Forms.TableLayoutPanel();
            this.btnAddSave = new System.Windows.Forms.Button();
            this.btnRemoveSave = new System.Windows.Forms.Button();
            this.tlpChangesToList = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.txtList = new System.Windows.Forms.TextBox();
            this.btnSiteList = new System.Windows.Forms.Button();
            this.pnlBody = new System.Windows.Forms.Panel();
            this.panelCurrentList = new System.Windows.Forms.Panel();
            this.groupCurrentList = new System.Windows.Forms.GroupBox();
            this.lvwCurrentList = new System.Windows.Forms.ListView();
            this.colID = new System.Windows.Forms.ColumnHeader();
            this.colAlias = new System.Windows.Forms.ColumnHeader();
            this.colType = new System.Windows.Forms.ColumnHeader();
            this.panelCount = new System.Windows.Forms.Panel();
            this.lblCount = new System.Windows.Forms.Label();
            this.errProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.pnlHeader.SuspendLayout();
            this.pnlAddRemove.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.tlpButtons.SuspendLayout();
            this.tlpChangesToList.SuspendLayout();
            this.pnlBody.SuspendLayout();
            this.panelCurrentList.SuspendLayout();
            this.groupCurrentList.SuspendLayout();
            this.panelCount.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlHeader
            // 
            resources.ApplyResources(this.pnlHeader, "pnlHeader");
            this.pnlHeader.Controls.Add(this.lblListType);
            this.pnlHeader.Name = "pnlHeader";
            // 
            // lblListType
            // 
            resources.ApplyResources(this.lblListType, "lblListType");
            this.lblListType.Name = "lblListType";
            // 
            // pnlAddRemove
            // 
            resources.ApplyResources(this.pnlAddRemove, "pnlAddRemove");
            this.pnlAddRemove.Controls.Add(this.panelButtons);
            this.pnlAddRemove.Controls.Add(this.tlpChangesToList);
            this.pnlAddRemove.Name = "pnlAddRemove";
            // 
            // panelButtons
            // 
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Controls.Add(this.tlpButtons);
            this.panelButtons.Name = "panelButtons";
            // 
            // tlpButtons
            // 
            resources.ApplyResources(this.tlpButtons, "tlpButtons");
            this.tlpButtons.Controls.Add(this.btnAddSave, 0, 0);
            this.tlpButtons.Controls.Add(this.btnRemoveSave, 1, 0);
            this.tlpButtons.Name = "tlpButtons";
            // 
            // btnAddSave
            // 
            resources.ApplyResources(this.btnAddSave, "btnAddSave");
            this.btnAddSave.Name = "btnAddSave";
            this.btnAddSave.UseVisualStyleBackColor = true;
            this.btnAddSave.Click += new System.EventHandler(this.btnAddSave_Click);
            // 
            // btnRemoveSave
            // 
            resources.ApplyResources(this.btnRemoveSave, "btnRemoveSave");
            this.btnRemoveSave.Name = "btnRemoveSave";
            this.btnRemoveSave.UseVisualStyleBackColor = true;
            this.btnRemoveSave.Click += new System.EventHandler(this.btnRemoveSave_Click);
            // 
            // tlpChangesToList
            // 
            resources.ApplyResources(this.tlpChangesToList, "tlpChangesToList");
            this.tlpChangesToList.Controls.Add(this.label1, 0, 0);
            this.tlpChangesToList.Controls.Add(this.txtList, 1, 0);
            this.tlpChangesToList.Controls.Add(this.btnSiteList, 2, 0);
            this.tlpChangesToList.Name = "tlpChangesToList";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // txtList
            // 
            resources.ApplyResources(this.txtList, "txtList");
            this.errProvider.SetIconAlignment(this.txtList, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtList.IconAlignment"))));
            this.txtList.Name = "txtList";
            this.txtList.Click += new System.EventHandler(this.txtList_Click);
            this.txtList.TextChanged += new System.EventHandler(this.txtList_TextChanged);
            this.txtList.Enter += new System.EventHandler(this.txtList_Enter);
            this.txtList.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtList_KeyPress);
            // 
            // btnSiteList
            // 
            resources.ApplyResources(this.btnSiteList, "btnSiteList");
            this.btnSiteList.Name = "btnSiteList";
            this.btnSiteList.UseVisualStyleBackColor = true;
            this.btnSiteList.Click += new System.EventHandler(this.btnSiteList_Click);
            // 
            // pnlBody
            // 
            resources.ApplyResources(this.pnlBody, "pnlBody");
            this.pnlBody.Controls.Add(this.panelCurrentList);
            this.pnlBody.Controls.Add(this.panelCount);
            this.pnlBody.Name = "pnlBody";
            // 
            // panelCurrentList
            // 
            resources.ApplyResources(this.panelCurrentList, "panelCurrentList");
            this.panelCurrentList.Controls.Add(this.groupCurrentList);
            this.panelCurrentList.Name = "panelCurrentList";
            // 
            // groupCurrentList
            // 
            resources.ApplyResources(this.groupCurrentList, "groupCurrentList");
            this.groupCurrentList.Controls.Add(this.lvwCurrentList);
            this.groupCurrentList.Name = "groupCurrentList";
            this.groupCurrentList.TabStop = false;
            // 
            // lvwCurrentList
            // 
            resources.ApplyResources(this.lvwCurrentList, "lvwCurrentList");
            this.lvwCurrentList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colID,
            this.colAlias,
            this.colType});
            this.lvwCurrentList.FullRowSelect = true;
            this.lvwCurrentList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvwCurrentList.HideSelection = false;
            this.lvwCurrentList.Name = "lvwCurrentList";
            this.lvwCurrentList.UseCompatibleStateImageBehavior = false;
            this.lvwCurrentList.View = System.Windows.Forms.View.Details;
            this.lvwCurrentList.VirtualMode = true;
            this.lvwCurrentList.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.lvwCurrentList_ColumnWidthChanged);
            this.lvwCurrentList.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.lvwCurrentList_RetrieveVirtualItem);
            this.lvwCurrentList.SelectedIndexChanged += new System.EventHandler(this.lvwCurrentList_SelectedIndexChanged);
            this.lvwCurrentList.VirtualItemsSelectionRangeChanged += new System.Windows.Forms.ListViewVirtualItemsSelectionRangeChangedEventHandler(this.lvwCurrentList_VirtualItemsSelectionRangeChanged);
            this.lvwCurrentList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvwCurrentList_KeyDown);
            // 
            // colID
            // 
            resources.ApplyResources(this.colID, "colID");
            // 
            // colAlias
            // 
            resources.ApplyResources(this.colAlias, "colAlias");
            // 
            // colType
            // 
            resources.ApplyResources(this.colType, "colType");
            // 
            // panelCount
            // 
            resources.ApplyResources(this.panelCount, "panelCount");
            this.panelCount.Controls.Add(this.lblCount);
            this.panelCount.Name = "panelCount";
            // 
            // lblCount
            // 
            resources.ApplyResources(this.lblCount, "lblCount");
            this.lblCount.Name = "lblCount";
            // 
            // errProvider
            // 
            this.errProvider.ContainerControl = this;
            // 
            // AddRemoveList
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlBody);
            this.Controls.Add(this.pnlAddRemove);
            this.Controls.Add(this.pnlHeader);
            this.Name = "AddRemoveList";
            this.Load += new System.EventHandler(this.AddRemoveList_Load);
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            this.pnlAddRemove.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.tlpButtons.ResumeLayout(false);
            this.tlpButtons.PerformLayout();
            this.tlpChangesToList.ResumeLayout(false);
            this.tlpChangesToList.PerformLayout();
            this.pnlBody.ResumeLayout(false);
            this.panelCurrentList.ResumeLayout(false);
            this.groupCurrentList.ResumeLayout(false);
            this.panelCount.ResumeLayout(false);
            this.panelCount.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlHeader;
        private System.Windows.Forms.Label lblListType;
        private System.Windows.Forms.Panel pnlAddRemove;
        private System.Windows.Forms.Button btnAddSave;
        private System.Windows.Forms.TextBox txtList;
        private System.Windows.Forms.Panel pnlBody;
        private System.Windows.Forms.ErrorProvider errProvider;
        private System.Windows.Forms.Button btnSiteList;
        private System.Windows.Forms.Button btnRemoveSave;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListView lvwCurrentList;
        private System.Windows.Forms.ColumnHeader colID;
        private System.Windows.Forms.ColumnHeader colAlias;
        private System.Windows.Forms.ColumnHeader colType;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.TableLayoutPanel tlpButtons;
        private System.Windows.Forms.Panel panelCount;
        private System.Windows.Forms.Label lblCount;
        private System.Windows.Forms.GroupBox groupCurrentList;
        private System.Windows.Forms.Panel panelCurrentList;
        private System.Windows.Forms.TableLayoutPanel tlpChangesToList;
    }
}
