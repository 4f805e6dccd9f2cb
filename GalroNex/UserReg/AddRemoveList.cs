/*
 * A user control that lists a context's IDs in ascending order in a virtual list view, and lets
 * the user add or remove IDs typed as comma-separated numbers and hyphen ranges. Selection in the
 * list and text in the box mirror each other. Selecting rows rewrites the text, and editing the
 * text reselects matching rows; each side detaches the other's handlers while it writes, so
 * neither triggers the other. Add and remove parse the text, then run the context call on a
 * background task. They then go back through the captured GUI scheduler to refresh the list, and
 * either clear the text or refill it from what the context returned. The cancellation token is
 * checked before each queued step.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using GalroNex.General;
using GalroNex.UserReg.Restrict;
using GalroNex.UserReg.Restrict.Contexts;
using SytaDor;
using SytaDor.Util;
using Trident;

namespace GalroNex.UserReg
{
    public partial class AddRemoveList : UserControl
    {
        #region ==== Fields ====
        /// <summary>
        /// Set only by the constructor that takes a context, from the thread that builds the
        /// control. Background tasks queue every control update on it.
        /// </summary>
        private TaskScheduler GuiTaskScheduler;
        /// <summary>
        /// Each queued step checks this first, so once it is cancelled, pending GUI updates and
        /// save work return without touching controls.
        /// </summary>
        private CancellationToken ct;
        private IContext context;
        /// <summary>
        /// The context's IDs in ascending order. A row index in the list view is an index into this
        /// list, so it is replaced only together with VirtualListSize, as UpdateListView does.
        /// </summary>
        private List<int> idList = new List<int>();
        /// <summary>
        /// Supplies the site picker's choices and, for record contexts, decides which rows are
        /// shown in red.
        /// </summary>
        private NtiSiteList siteList;
        /// <summary>
        /// Once SetReadOnly sets this, EnableControl keeps the add and remove buttons disabled even
        /// when it re-enables the other controls.
        /// </summary>
        bool isReadOnly;
        /// <summary>
        /// True after the text box has selected all its text on entry, so the next click does not
        /// reselect. It is cleared on Leave.
        /// </summary>
        private bool txtListEntered;
        /// <summary>
        /// Set by lvwCurrentList_ColumnWidthChanged for its column. Once it is true,
        /// RetrieveVirtualItem no longer widens that column. The next two fields do the same for
        /// columns 1 and 2.
        /// </summary>
        private bool isCol0WidthChangedByUser = false;
        private bool isCol1WidthChangedByUser = false;
        private bool isCol2WidthChangedByUser = false;
        /// <summary>
        /// Caps how many entries the parser accepts, and is the highest site ID the site picker
        /// offers.
        /// </summary>
        private const int MAX_ID_ENTRIES = 250;
        #endregion

        #region ==== Constructors ====
        /// <summary>
        /// Builds the controls only. With no context, Load shows nothing and no GUI scheduler is
        /// captured.
        /// </summary>
        public AddRemoveList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must run on the GUI thread, because it captures the current synchronization context for
        /// all later control updates. showSitePicker only toggles the site button's visibility.
        /// </summary>
        public AddRemoveList(CancellationToken ct, IContext context, NtiSiteList siteList, bool showSitePicker)
        {
            InitializeComponent();
            lvwCurrentList.SetDoubleBuffering(true);
            this.GuiTaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            this.ct = ct;
            this.btnSiteList.Visible = showSitePicker;
            this.context = context;
            this.siteList = siteList;

            // Resets the flag so the next entry or click into the box selects all text again.
            txtList.Leave += (sender, args) =>
            {
                txtListEntered = false;
            };
        }
        #endregion

        #region ==== Events ====
        private void AddRemoveList_Load(object sender, EventArgs e)
        {
            // Without a context there is nothing to list, so the title and list stay as designed.
            if (context != null)
            {
                this.lblListType.Text = this.context.TitleText;
                UpdateListView();
            }
        }
        #endregion

        #region ==== Methods ====

        /// <summary>
        /// Queued on the GUI scheduler so background tasks can call it. The site button ignores
        /// read-only, so the picker stays usable while add and remove stay off.
        /// </summary>
        private void EnableControl(bool isEnabled)
        {
            // Disable access while loading.
            Task.Factory.StartNew(
                () =>
                {
                    //Check that form still exists.
                    if (ct.IsCancellationRequested)
                        return;

                    btnAddSave.Enabled = isEnabled && !isReadOnly;
                    btnRemoveSave.Enabled = isEnabled && !isReadOnly;
                    btnSiteList.Enabled = isEnabled;
                    this.Cursor = (isEnabled) ? Cursors.Default : Cursors.WaitCursor;
                }, CancellationToken.None, TaskCreationOptions.None, this.GuiTaskScheduler);
        }

        /// <summary>
        /// Sets Enabled directly, so it must be called on the GUI thread.
        /// </summary>
        public void SetReadOnly()
        {
            this.isReadOnly = true;
            btnAddSave.Enabled = false;
            btnRemoveSave.Enabled = false;
        }

        /// <summary>
        /// True whenever the box holds any text, whether typed or produced by a list selection. A
        /// fully successful save clears the text, which makes this false.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return txtList.Text.Length > 0;
            }
        }

        
        /// <summary>
        /// Reloads the IDs from the context and sorts them. Setting VirtualListSize makes the list
        /// request rows again through RetrieveVirtualItem. After a save, callers reach this through
        /// the GUI scheduler.
        /// </summary>
        private void UpdateListView()
        {
            lvwCurrentList.BeginUpdate();
            this.idList = context.IdList();
            this.idList.Sort();

            this.lvwCurrentList.VirtualListSize = this.idList.Count;
            lvwCurrentList.EndUpdate();

            // The localized format receives the ID count as its only argument.
            lblCount.Text = String.Format(Translator.Lang.GetString("@SAPR_RecordCount"), this.idList.Count);
        }

        private void lvwCurrentList_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+A selects every row one index at a time. Both selection handlers are detached
            // during the loop, so the text box is rebuilt once at the end instead of once per row.
            if (e.KeyCode == Keys.A && e.Control == true)
            {
                lvwCurrentList.Cursor = Cursors.WaitCursor;
                lvwCurrentList.BeginUpdate();
                lvwCurrentList.SelectedIndexChanged -= lvwCurrentList_SelectedIndexChanged;
                lvwCurrentList.VirtualItemsSelectionRangeChanged -= lvwCurrentList_VirtualItemsSelectionRangeChanged;
                for (int i = 0; i < lvwCurrentList.VirtualListSize; i++)
                {
                    lvwCurrentList.SelectedIndices.Add(i);
                }
                lvwCurrentList.SelectedIndexChanged += lvwCurrentList_SelectedIndexChanged;
                lvwCurrentList.VirtualItemsSelectionRangeChanged += lvwCurrentList_VirtualItemsSelectionRangeChanged;
                lvwCurrentList.EndUpdate();
                UpdateTextBoxWithSelections();
                lvwCurrentList.Cursor = Cursors.Default;
            }
        }

        private void lvwCurrentList_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateTextBoxWithSelections();
        }

        private void lvwCurrentList_VirtualItemsSelectionRangeChanged(object sender, ListViewVirtualItemsSelectionRangeChangedEventArgs e)
        {
            // A deselect range covering the whole list, from 0 to VirtualListSize - 1, returns
            // without changing the selection or the text.
            if (!e.IsSelected && e.StartIndex == 0 && e.EndIndex == lvwCurrentList.VirtualListSize -1 )
            {
                return;
            }

            // Other ranges are applied one index at a time; for example, a selected range from 3
            // to 5 adds indices 3, 4 and 5.
            for (int i = e.StartIndex; i <= e.EndIndex; i++)
            {
                if (e.IsSelected)
                    lvwCurrentList.SelectedIndices.Add(i);
                else
                    lvwCurrentList.SelectedIndices.Remove(i);
            }
            UpdateTextBoxWithSelections();
        }

        private void UpdateTextBoxWithSelections()
        {
            // Maps each selected row index to its ID through the field idList. This local list of
            // the same name holds only the selected IDs.
            List<int> idList = new List<int>();

            foreach (int index in lvwCurrentList.SelectedIndices)
            {
                idList.Add(this.idList[index]);
            }

            // TextChanged is detached while writing, so setting the text does not reselect the
            // list it came from.
            txtList.TextChanged -= txtList_TextChanged;
            txtList.Text = idList.IntegersToRangeString();
            txtList.TextChanged += txtList_TextChanged;
        }

        /// <summary>
        /// Rebuilds the list selection from the typed text, with the selection handlers detached so
        /// nothing is written back to the box. IDs not present in idList are skipped. For example,
        /// if the text parses to 3, 4 and 5 and idList is [1, 3, 4, 7], indices 1 and 2 are
        /// selected. Any parse failure leaves no row selected.
        /// </summary>
        private void txtList_TextChanged(object sender, EventArgs e)
        {
            lvwCurrentList.BeginUpdate();
            lvwCurrentList.SelectedIndexChanged -= lvwCurrentList_SelectedIndexChanged;
            lvwCurrentList.VirtualItemsSelectionRangeChanged -= lvwCurrentList_VirtualItemsSelectionRangeChanged;
            try
            {
                lvwCurrentList.SelectedIndices.Clear();
                // Splits on ',' with '-' for ranges, accepting at most MAX_ID_ENTRIES entries
                // within 1 to CommonConfig.MAX_UR_ID.
                List<int> selectionList = txtList.Text.SplitAndParseWithRanges<int>(
                                                                                ',', '-', 
                                                                                MAX_ID_ENTRIES, 1,
                                                                                CommonConfig.MAX_UR_ID).ToList();
                foreach (int id in selectionList)
                {
                    // IndexOf scans idList linearly for each parsed ID.
                    int index = this.idList.IndexOf(id);
                    if (index > -1)
                    {
                        lvwCurrentList.SelectedIndices.Add(index);
                    }
                }
            }
            catch (Exception)
            {
                lvwCurrentList.SelectedIndices.Clear();
            }
            lvwCurrentList.SelectedIndexChanged += lvwCurrentList_SelectedIndexChanged;
            lvwCurrentList.VirtualItemsSelectionRangeChanged += lvwCurrentList_VirtualItemsSelectionRangeChanged;
            lvwCurrentList.EndUpdate();

        }

        /// <summary>
        /// Builds row e.ItemIndex on demand: the ID in invariant culture, then the alias and type
        /// name from the context, with the ID stored in Tag. An index outside idList gets an empty
        /// row tagged -1.
        /// </summary>
        private void lvwCurrentList_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            if (e.ItemIndex > -1 && e.ItemIndex < this.idList.Count)
            {
                int id = this.idList[e.ItemIndex];
                string col0Entry = id.ToString(System.Globalization.CultureInfo.InvariantCulture);
                string col1Entry = this.context.GetIdAlias(id);
                string col2Entry = this.context.GetTypeName(id);
                string[] strings = { col0Entry, col1Entry, col2Entry };
                e.Item = new ListViewItem(strings);
                e.Item.Tag = id;

                // For record contexts, rows whose ID matches no site in siteList are drawn red and
                // the rest black. Other contexts keep the default color.
                if (context is ContextRecord)
                {
                    if (siteList.FirstOrDefault(x => x.SiteId == id) == null)
                    {
                        e.Item.ForeColor = Color.Red;
                    }
                    else
                    {
                        e.Item.ForeColor = Color.Black;
                    }
                }

                // Widen columns to fit data. Note that when the list is scrolled the columns resize.
                int maxColWidth = (int)(lvwCurrentList.ClientRectangle.Width / 3.00);

                //Column 0.
                if (!isCol0WidthChangedByUser)
                {
                    // A column not yet locked grows to its text width plus 10 pixels, never
                    // shrinks, and never exceeds a third of the client width. For example, a
                    // 600-pixel client allows 200: text measuring 150 sets the width to 160 if the
                    // column is narrower, while text measuring 195 needs 205 and is left alone.
                    Size size = TextRenderer.MeasureText(col0Entry, lvwCurrentList.Font);
                    if ((size.Width + 10) > lvwCurrentList.Columns[0].Width && (size.Width + 10) <= maxColWidth)
                    {
                        lvwCurrentList.Columns[0].Width = size.Width + 10;
                    }
                }
                //Column 1.
                if (!isCol1WidthChangedByUser)
                {
                    Size size = TextRenderer.MeasureText(col1Entry, lvwCurrentList.Font);
                    if ((size.Width + 10) > lvwCurrentList.Columns[1].Width && (size.Width + 10) <= maxColWidth)
                    {
                        lvwCurrentList.Columns[1].Width = size.Width + 10;
                    }
                }

                // Column 2
                if (!isCol2WidthChangedByUser)
                {
                    Size size = TextRenderer.MeasureText(col2Entry, lvwCurrentList.Font);
                    if ((size.Width + 10) > lvwCurrentList.Columns[2].Width && (size.Width + 10) <= maxColWidth)
                    {
                        lvwCurrentList.Columns[2].Width = size.Width + 10;
                    }
                }
            }
            else
            {
                // Placeholder for an index outside idList, so the list still receives an item.
                string[] strings = { "", "", "" };
                e.Item = new ListViewItem(strings);
                e.Item.Tag = -1;
            }
        }

        /// <summary>
        /// Parses the box as txtList_TextChanged does, but shows problems through the error
        /// provider and returns null instead of throwing. An ArgumentOutOfRangeException reports
        /// the bounds 1 and MAX_UR_ID; any other exception reports invalid input. If parsing yields
        /// no IDs, the result is an empty list, and callers report that themselves.
        /// </summary>
        private List<int> GetEntryListFromUserEntry()
        {
            List<int> entryList;
            try
            {

                entryList = txtList.Text.SplitAndParseWithRanges<int>(',', '-', 
                                                                            MAX_ID_ENTRIES, 1,
                                                                            CommonConfig.MAX_UR_ID).ToList();
                // For group contexts, a single reserved all-call ID, voice or text, rejects the
                // whole entry.
                if (context.GetRecordType() == ContextIdType.Group && entryList.Any(val => val == CommonConfig.SITE_ALL_CALL_VOICE_ID || 
                                                                                            val == CommonConfig.SITE_ALL_CALL_TEXT_ID))
                {
                    SetEntryError(string.Format(Translator.Lang.GetString("@SAPR_NoEntriesSaved"), 
                        string.Format(Translator.Lang.GetString("@SAPR_ReservedId"), CommonConfig.SITE_ALL_CALL_VOICE_ID, CommonConfig.SITE_ALL_CALL_TEXT_ID)));
                    entryList = null;
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                SetEntryError(string.Format(Translator.Lang.GetString("@SAPR_NoEntriesSaved"), 
                    string.Format(Translator.Lang.GetString("@SAPR_OutOfRange"), 1, CommonConfig.MAX_UR_ID)));
                entryList = null;
            }
            catch (Exception)
            {
                SetEntryError(string.Format(Translator.Lang.GetString("@SAPR_NoEntriesSaved"), Translator.Lang.GetString("@SAPR_Inavlid_Range_Input")));
                entryList = null;
            }
            return entryList;
        }

        /// <summary>
        /// Blocks typed characters other than digits, commas and hyphens. Control characters such
        /// as backspace still pass.
        /// </summary>
        private void txtList_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only allow numbers, commas, and hyphens
            if (!char.IsControl(e.KeyChar)
            && !char.IsNumber(e.KeyChar)
            && !char.Equals(',', e.KeyChar)
            && !char.Equals('-', e.KeyChar))
            {
                e.Handled = true;
            }       
        }

        /// <summary>
        /// Queued on the GUI scheduler so background tasks can call it. An empty string clears the
        /// error icon.
        /// </summary>
        private void SetEntryError(string error)
        {
            Task.Factory.StartNew(
                () =>
                {
                    //Check that form still exists.
                    if (ct.IsCancellationRequested)
                        return;
                    errProvider.SetError(txtList, error);
                }, CancellationToken.None, TaskCreationOptions.None, GuiTaskScheduler);
        }

        /// <summary>
        /// Uses the "no entries saved" format when the context left the list equal to the input, in
        /// the same order, and the "remaining entries failed" format otherwise. For example, input
        /// [3, 4, 5] with result [5] takes the partial format.
        /// </summary>
        private string PrependSuccessQualifierToErrorString(List<int> startList, List<int> endList, string errorString)
        {
            return String.Format(Enumerable.SequenceEqual(startList, endList) ? Translator.Lang.GetString("@SAPR_NoEntriesSaved") : Translator.Lang.GetString("@SAPR_RemainingEntriesFailedToSave"), errorString);
        }

        /// <summary>
        /// Clears any old error and parses the text. It stops if parsing failed, since the error is
        /// already shown, and reports invalid input if no IDs were parsed. The context works on a
        /// copy of the entries; on failure, whatever the context leaves in that copy is written
        /// back to the box.
        /// </summary>
        private void btnAddSave_Click(object sender, EventArgs e)
        {
            SetEntryError(string.Empty);
            List<int> entryList = GetEntryListFromUserEntry();
            if (entryList != null)
            {
                if (entryList.Count > 0)
                {
                    // The controls are disabled before the task starts and re-enabled only after
                    // the queued GUI step has run, because the task waits on that step.
                    EnableControl(false);
                    Task.Factory.StartNew(
                        () =>
                        {
                            //Check that form still exists.
                            if (ct.IsCancellationRequested)
                                return;

                            String errorString;
                            List<int> resultList = new List<int>(entryList);
                            bool isSuccessful = context.AddEntryList(resultList, out errorString);

                            Task.Factory.StartNew(
                                () =>
                                {
                                    //Check that form still exists.
                                    if (ct.IsCancellationRequested)
                                        return;

                                    if (isSuccessful)
                                    {
                                        // UpdateListView runs on both outcomes, since even a
                                        // failed call may have changed part of the list.
                                        UpdateListView();
                                        txtList.Text = String.Empty;
                                    }
                                    else
                                    {
                                        UpdateListView();
                                        errorString = PrependSuccessQualifierToErrorString(entryList, resultList, errorString);
                                        SetEntryError(errorString);
                                        // Refill textbox so an admin can change missed ids only to be saved.
                                        txtList.Text = resultList.IntegersToRangeString();
                                    }

                                }, CancellationToken.None, TaskCreationOptions.None, GuiTaskScheduler).Wait(ct);

                            // If ct is cancelled during the wait above, Wait throws and this line
                            // is not reached.
                            EnableControl(true);
                        });
                }
                else
                {
                    SetEntryError(string.Format(Translator.Lang.GetString("@SAPR_NoEntriesSaved"), Translator.Lang.GetString("@SAPR_Inavlid_Range_Input")));
                }
            }
        }

        /// <summary>
        /// Same flow as btnAddSave_Click, but through context.RemoveEntryList, and the GUI step is
        /// awaited without the token.
        /// </summary>
        private void btnRemoveSave_Click(object sender, EventArgs e)
        {
            SetEntryError(string.Empty);
            List<int> entryList = GetEntryListFromUserEntry();
            if (entryList != null)
            {
                if (entryList.Count > 0)
                {
                    EnableControl(false);
                    Task.Factory.StartNew(
                        () =>
                        {
                            //Check that form still exists.
                            if (ct.IsCancellationRequested)
                                return;

                            String errorString;
                            List<int> resultList = new List<int>(entryList);
                            bool isSuccessful = context.RemoveEntryList(resultList, out errorString);

                            Task.Factory.StartNew(
                                () =>
                                {
                                    //Check that form still exists.
                                    if (ct.IsCancellationRequested)
                                        return;

                                    if (isSuccessful)
                                    {
                                        UpdateListView();
                                        txtList.Text = String.Empty;
                                    }
                                    else
                                    {
                                        UpdateListView();
                                        errorString = PrependSuccessQualifierToErrorString(entryList, resultList, errorString);
                                        SetEntryError(errorString);
                                        // Refill textbox so an admin can change missed ids only to be saved.
                                        txtList.Text = resultList.IntegersToRangeString();
                                    }

                                }, CancellationToken.None, TaskCreationOptions.None, GuiTaskScheduler).Wait();

                            // Queued only after the GUI step finishes, because of the Wait above.
                            EnableControl(true);
                        });
                }
                else
                {
                    SetEntryError(string.Format(Translator.Lang.GetString("@SAPR_NoEntriesSaved"), Translator.Lang.GetString("@SAPR_Inavlid_Range_Input")));
                }
            }
        }

        private void btnSiteList_Click(object sender, EventArgs e)
        {
            // Offers only sites with IDs from 1 to MAX_ID_ENTRIES, sorted ascending.
            List<int> baseSiteList = siteList.Where(x => x.SiteId >= 1 && x.SiteId <= MAX_ID_ENTRIES).Select(x => x.SiteId).ToList();
            baseSiteList.Sort();
            // The preselection is the IDs currently parsed from the box, or null, with its error
            // shown, if the text does not parse.
            FrmSitePicker sitePicker = new FrmSitePicker(baseSiteList, GetEntryListFromUserEntry());
            Point mouseLoc = MousePosition;
            sitePicker.Location = new Point(mouseLoc.X + 25, mouseLoc.Y); // Offset from control.
            if (sitePicker.ShowDialog(this) == DialogResult.OK)
            {
                SetEntryError("");
                // Replacing the text fires TextChanged, which reselects the matching list rows.
                txtList.Text = sitePicker.SelectedSites.IntegersToRangeString();
            }
        }

        private void txtList_Enter(object sender, EventArgs e)
        {
            // Selects all text when focus arrives with no mouse button down, as with Tab. Focus
            // arriving by mouse is left to txtList_Click.
            if (MouseButtons == MouseButtons.None)
            {
                txtList.SelectAll();
                txtListEntered = true;
            }
        }

        // If textbox left clicked entire text should be selected.
        private void txtList_Click(object sender, EventArgs e)
        {
            // Only the first click after entry selects all, and only if the click did not already
            // make a selection. Later clicks place the caret normally.
            if (!txtListEntered)
            {
                if (txtList.SelectionLength == 0)
                {
                    txtList.SelectAll();
                    txtListEntered = true;
                }
            }
        }

        private void lvwCurrentList_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            // Indexes other than 0 to 2 are ignored.
            switch (e.ColumnIndex)
            {
                case 0: //Col ID.
                    this.isCol0WidthChangedByUser = true;
                    break;
                case 1: //Col Alias.
                    this.isCol1WidthChangedByUser = true;
                    break;
                case 2: //Col Type.
                    this.isCol2WidthChangedByUser = true;
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
