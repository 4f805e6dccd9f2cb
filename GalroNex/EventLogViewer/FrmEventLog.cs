using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SytaDor.EventLog;
using SytaDor.Util;

namespace GalroNex.EventLogViewer
{
    /// <summary>
    /// Lists the events of one or more event log files (DRARIZA logs are converted to XRT) as one
    /// list ordered by time; a column click sorts the list by that column, a second click on the
    /// same column reverses it.
    /// </summary>
    public class FrmEventLog : Form
    {
        private ListView lvEvents;
        private Label lblStatus;

        /// <summary>
        /// The listed events written again as one XRT log, which the EventDataMap classes index to
        /// sort them; null until files are opened.
        /// </summary>
        private MemoryStream logStream;
        private NtiEventFactory logParser;
        private long firstEventPos;
        /// <summary>
        /// The listed event at each byte position of logStream.
        /// </summary>
        private Dictionary<long, EventLogDisplayItem> itemAtPos = new Dictionary<long, EventLogDisplayItem>();
        private EVENT_DATA_COLUMNS sortColumn = EVENT_DATA_COLUMNS.COL_TIMESTAMP;
        private bool sortReversed = false;

        public FrmEventLog()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            lvEvents = new ListView { Name = "lvEvents", Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false };
            lvEvents.Columns.Add(EVENT_DATA_COLUMNS.COL_TIMESTAMP.Description(), 170);
            lvEvents.Columns.Add(EVENT_DATA_COLUMNS.COL_EVENTTYPE.Description(), 200);
            lvEvents.Columns.Add(EVENT_DATA_COLUMNS.COL_DETAILS.Description(), 460);
            lvEvents.ColumnClick += lvEvents_ColumnClick;

            Button btnOpen = new Button { Text = Translator.Lang.GetString("@FrmEventLog_KEY_2"), AutoSize = true };
            btnOpen.Click += btnOpen_Click;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 36, Padding = new Padding(4) };
            buttons.Controls.Add(btnOpen);

            lblStatus = new Label { Name = "lblStatus", Dock = DockStyle.Bottom, Height = 40, Padding = new Padding(4) };

            // The list is added first so that it fills what the button row and status leave.
            Controls.Add(lvEvents);
            Controls.Add(buttons);
            Controls.Add(lblStatus);
            ClientSize = new System.Drawing.Size(860, 400);
            Text = Translator.Lang.GetString("@FrmEventLog_KEY_1");
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Multiselect = true;
                dlg.Title = Translator.Lang.GetString("@FrmEventLog_KEY_3");
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    LoadFiles(dlg.FileNames);
                }
            }
        }

        /// <summary>
        /// Reads the files through the event log adapter and lists their events as one list in
        /// time order; files that are not event logs or are cut short are named in the status.
        /// </summary>
        private void LoadFiles(string[] paths)
        {
            List<EventLogDisplayItem> items = new List<EventLogDisplayItem>();
            List<string> errorFiles = new List<string>();
            List<string> truncatedFiles = new List<string>();

            Cursor = Cursors.WaitCursor;
            try
            {
                foreach (string path in paths)
                {
                    bool isFileError, isTruncated;
                    try
                    {
                        // An XRT log starts with the event log header; any other file is taken as a
                        // DRARIZA log, which the multi-file adapter converts to XRT first.
                        EventLogAdapter adapter = new EventLogAdapterDrarizaXrtMultiFile().GetAdapter(!IsXrtLog(path));
                        items.AddRange(adapter.GetDisplayItems(path, out isFileError, out isTruncated));
                    }
                    catch (Exception)
                    {
                        // The file could not be opened.
                        isFileError = true;
                        isTruncated = false;
                    }

                    if (isFileError)
                        errorFiles.Add(Path.GetFileName(path));
                    if (isTruncated)
                        truncatedFiles.Add(Path.GetFileName(path));
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            // OrderBy is stable, so events logged at the same time keep their file order.
            WriteLog(items.OrderBy(item => item.TimeStamp));
            SortBy(EVENT_DATA_COLUMNS.COL_TIMESTAMP, false);

            List<string> status = new List<string>();
            status.Add(string.Format(Translator.Lang.GetString("@FrmEventLog_KEY_4"), items.Count, paths.Length));
            if (errorFiles.Count > 0)
                status.Add(string.Format(Translator.Lang.GetString("@FrmEventLog_KEY_5"), string.Join(", ", errorFiles)));
            if (truncatedFiles.Count > 0)
                status.Add(string.Format(Translator.Lang.GetString("@FrmEventLog_KEY_6"), string.Join(", ", truncatedFiles)));
            lblStatus.Text = string.Join("  ", status);
        }

        private static bool IsXrtLog(string path)
        {
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                return NtiEventFactoryFactory.GetEventParser(fs) != null;
            }
        }

        /// <summary>
        /// Writes the events, in the order given, into logStream as one XRT log.
        /// </summary>
        private void WriteLog(IEnumerable<EventLogDisplayItem> items)
        {
            NtiEventFactory writer = new NtiEventFactoryVersion1();
            logStream = new MemoryStream();
            itemAtPos.Clear();
            writer.EncodeHeader(logStream);
            foreach (EventLogDisplayItem item in items)
            {
                itemAtPos[logStream.Position] = item;
                writer.EncodeEvent(item.Event, logStream);
            }

            logStream.Position = 0;
            logParser = NtiEventFactoryFactory.GetEventParser(logStream);
            firstEventPos = logStream.Position;
        }

        private void lvEvents_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // The list's columns follow EVENT_DATA_COLUMNS without its expander column.
            EVENT_DATA_COLUMNS column = (EVENT_DATA_COLUMNS)(e.Column + 1);
            SortBy(column, column == sortColumn && !sortReversed);
        }

        /// <summary>
        /// Lists the events in the order of the EventDataMap for the column.
        /// </summary>
        private void SortBy(EVENT_DATA_COLUMNS column, bool reversed)
        {
            if (logStream == null)
                return;

            // The type and details maps walk the events in the order of the date map, so events
            // with equal keys stay in time order.
            logStream.Position = firstEventPos;
            EventDataMapByDate byDate = new EventDataMapByDate(column == EVENT_DATA_COLUMNS.COL_TIMESTAMP && reversed);
            byDate.MapStream(logStream, logParser);
            EventDataMap map = byDate;
            if (column != EVENT_DATA_COLUMNS.COL_TIMESTAMP)
            {
                EventDataMapByString byString = column == EVENT_DATA_COLUMNS.COL_EVENTTYPE
                    ? new EventDataMapByEventType(reversed)
                    : new EventDataMapByDetails(reversed);
                byString.MapStream(logStream, byDate.DateItemList, logParser);
                map = byString;
            }

            Dictionary<int, long> positions = map.GetBytePositions(0, map.MapLength);
            string dtFormat = DateTimeHelper.GetLocalizedDtFormatWithMillis();
            lvEvents.BeginUpdate();
            lvEvents.Items.Clear();
            for (int i = 0; i < map.MapLength; i++)
            {
                EventLogDisplayItem item = itemAtPos[positions[i]];
                lvEvents.Items.Add(new ListViewItem(new string[] {
                    item.TimeStamp.ToLocalTime().ToString(dtFormat), item.EventType, item.Details }) { Tag = item });
            }
            lvEvents.EndUpdate();
            sortColumn = column;
            sortReversed = reversed;
        }
    }
}
