using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using SytaDor.Util;
using SytaDor.EventLog;
using System.ComponentModel;
using System.Windows.Forms;
using Trident;

namespace GalroNex.EventLogViewer
{
    #region EventDataMap
    public class DataGridViewWrapper : DataGridView
    {
        public DataGridViewWrapper()
            : base()
        {
        }
    }
    public class DataMapItem<T> : IComparable where T : IComparable
    {
        private T key;
        private long bytePos;
        public T Key
        {
            get { return this.key; }
        }
        public long BytePos
        {
            get { return this.bytePos; }
        }
   
        public DataMapItem(T key, long bytePos)
        {
            this.key = key;
            this.bytePos = bytePos;
        }
        /// <summary>
        /// Orders only by Key, so items with equal keys compare as equal and a non-stable sort may
        /// reorder them.
        /// </summary>
        public virtual int CompareTo(object obj)
        {
            int retVal = 0;
            if (obj is DataMapItem<T>)
            {
                DataMapItem<T> o = (DataMapItem<T>)obj;
                retVal = this.Key.CompareTo(o.Key);
            }
            else
            {
                throw new System.InvalidCastException("Object must be of type DataMapItem");
            }
            return retVal;
        }
    }
    // DataMapItemWOrigIndex keeps the original index so that sorting equal keys stays stable
    public class DataMapItemWOrigIndex<T> : DataMapItem<T> where T : IComparable
    {
        private int origIndex;
        public int OrigIndex
        {
            get { return this.origIndex; }
        }
        public DataMapItemWOrigIndex(T key, long bytePos, int origIndex)
            : base(key, bytePos)
        {
            this.origIndex = origIndex;
        }
        /// <summary>
        /// Ties on Key fall back to the position the item had in the date map, so equal strings
        /// keep their date order after sorting.
        /// </summary>
        public override int CompareTo(object obj)
        {
            int retVal = 0;
            if (obj is DataMapItemWOrigIndex<T>)
            {
                DataMapItemWOrigIndex<T> o = (DataMapItemWOrigIndex<T>)obj;
                retVal = this.Key.CompareTo(o.Key);
                if (retVal == 0)
                {
                    retVal = this.origIndex.CompareTo(o.OrigIndex);
                }
            }
            else
            {
                throw new System.InvalidCastException("Object must be of type DataMapItem");
            }

            return retVal;
        }
    }

    #endregion

    public class EventArchiver
    {
        public static string OUTPUT_SUBFOLDER_NAME = "Event Logs";
        private static int eventConSiteID = 0;
        private string eventArchiveFolder = "";
        public string EventArchiveFolder
        {
            get { return eventArchiveFolder; }
        }
        public EventArchiver(string defaultOutputPath)
        {
            eventArchiveFolder = Path.Combine(defaultOutputPath, EventArchiver.OUTPUT_SUBFOLDER_NAME);
        }
      
        public void RemoveFromDisk(string fileName)
        {
            string filePath = Path.Combine(eventArchiveFolder, fileName);
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }
        /// <summary>
        /// Creates the archive folder if it is missing so the listing returns an empty array
        /// instead of failing. Full paths are returned, not bare names.
        /// </summary>
        public string[] GetAllFileNames()
        {
            if (!Directory.Exists(eventArchiveFolder))
            {
                Directory.CreateDirectory(eventArchiveFolder);
            }

            return Directory.GetFiles(eventArchiveFolder);
        }
        public long GetFileSize(string fileName)
        {
            FileInfo fi = new FileInfo(Path.Combine(eventArchiveFolder, fileName));
            // FileInfo.Length throws if the file does not exist.
            return fi.Length;
        }
        public void SaveToDisk(List<NtiEvent> list, NtiEventFactory parser)
        {
            if (!Directory.Exists(eventArchiveFolder))
            {
                Directory.CreateDirectory(eventArchiveFolder);
            }

            string filePath = Path.Combine(eventArchiveFolder, GenerateFileName());

            // OpenOrCreate does not truncate; if a file with the same name already exists and is
            // longer, its old trailing bytes remain after the new data.
            using (FileStream fs = File.Open(filePath, FileMode.OpenOrCreate))
            {
                parser.Encode(list, fs);
                fs.Flush();
            }
        }

        public void CopyToDisk(string tempFilePath, int localSiteID)
        {
            // The site ID is static and shared, so it affects file names from every instance,
            // including later SaveToDisk calls.
            eventConSiteID = localSiteID;
            if (!Directory.Exists(eventArchiveFolder))
            {
                Directory.CreateDirectory(eventArchiveFolder);
            }
            if (File.Exists(tempFilePath))
            {
                // File.Copy throws if a file with the generated name already exists, for example
                // when two copies happen within the resolution of the date format.
                File.Copy(tempFilePath, Path.Combine(eventArchiveFolder, GenerateFileName()));
            }
        }


        /// <summary>
        /// Builds the name as "EA-", then the site ID, "-", and the current local time in the
        /// localized filename format; there is no extension.
        /// </summary>
        private static string GenerateFileName()
        {
            StringBuilder saveFileName = new StringBuilder();
            saveFileName.Append("EA");
            saveFileName.Append("-" + eventConSiteID.ToString() + "-");
            string dtFormat = DateTimeHelper.GetLocalizedFilenameDtFormat();
            saveFileName.Append(DateTime.Now.ToString(dtFormat));
            
            return saveFileName.ToString();
        }
    }

    public static class EventDataColumnsEnum
    {
        /// <summary>
        /// Unknown column values map to an empty string; the expander column name is not
        /// translated.
        /// </summary>
        public static string Description(this EVENT_DATA_COLUMNS col)
        {
            string description = string.Empty;
            switch (col)
            {                  
                case EVENT_DATA_COLUMNS.COL_EXPANDER:
                    description = "EXPANDER";
                    break;
                case EVENT_DATA_COLUMNS.COL_TIMESTAMP:
                    description = Translator.Lang.GetString("@EventDataColumnsEnum_KEY_1");
                    break;
                case EVENT_DATA_COLUMNS.COL_EVENTTYPE:
                    description = Translator.Lang.GetString("@EventDataColumnsEnum_KEY_2");
                    break;
                case EVENT_DATA_COLUMNS.COL_DETAILS:
                    description = Translator.Lang.GetString("@EventDataColumnsEnum_KEY_3");
                    break;
                default:
                    description = string.Empty;
                    break;
            }
            return description;
        }
        public static List<string> GetAllDescriptions()
        {
            List<string> descriptionList = new List<string>();
            // Descriptions come out in the enum's declared order, one per value.
            foreach (EVENT_DATA_COLUMNS entry in Enum.GetValues(typeof(EVENT_DATA_COLUMNS)))
            {
                descriptionList.Add(entry.Description());
            }
            return descriptionList;
        }
    }
    public class EventDataMapByDate : EventDataMap
    {
        private const int DT_FILTER_LOWER_BOUNDS_INCLUSIVE_YEAR = 2008;
        private const int DT_FILTER_UPPER_BOUNDS_EXCLUSIVE_YEAR = 2100;
        private List<DataMapItem<DateTime>> dateItemList = new List<DataMapItem<DateTime>>();
        private DateTime lastIndexedDt = DateTime.MinValue;
        private long totalBytes = 0;
        private bool isDateKeyOutOfOrder = false;

        public override int MapLength
        {
            get
            {
                return dateItemList.Count;
            }
        }

        public List<DataMapItem<DateTime>> DateItemList
        {
            get { return dateItemList; }
        }
        public long TotalBytes
        {
            get { return totalBytes; }
        }
        public bool IsParsingError
        {
            get { return isParsingError; }
        }
        public EventDataMapByDate(bool isReversed)
            : base(isReversed)
        {

        }
        public EventDataMapByDate(List<DataMapItem<DateTime>> dateItemList, bool isReversed)
            : base(isReversed)
        {
            this.dateItemList = dateItemList;
        }
 
        public void MapStream(Stream s, NtiEventFactory eventFactory)
        {
            dateItemList = new List<DataMapItem<DateTime>>();
            totalBytes = s.Length;
            
            BroadcastIndexingStarted();
            
            // Decodes events one after another from the current position; a cancel stops indexing
            // and skips sorting, reversing and the completed broadcast.
            while (s.Position < s.Length && !cancelOperation)
            {
                mapStreamAtCurrPos(s,eventFactory);
            }

            if (!cancelOperation)
            {
                // The list is sorted only if a timestamp went backwards while indexing, since
                // events written in time order are already ascending.
                if(isDateKeyOutOfOrder)
                    sortData();
                // Reversing after the sort gives newest-first order when the map was built
                // reversed.
                if(isReversed)
                    dateItemList.Reverse();
                
                BroadcastIndexingCompleted();
            }
        }

        protected void sortData()
        {
            broadcastSortingStarted();
            dateItemList.Sort();
            broadcastSortingCompleted();
        }

        /// <summary>
        /// Records the stream position before decoding, so each item points at the start of its
        /// event.
        /// </summary>
        protected void mapStreamAtCurrPos(Stream s, NtiEventFactory eventFactory)
        {
            long pos = s.Position;

            try
            {
                NtiEvent ne = eventFactory.DecodeEvent(s);
                if (ne != null)
                {
                    DateTime dt = DateTimeHelper.JavaTimeToDateTime(ne.TimeStamp);

                    try
                    {
                        dateItemList.Add(new DataMapItem<DateTime>(dt, pos));
                        
                        // sort if date timestamps are out of order
                        if (dt < lastIndexedDt)
                        {
                            isDateKeyOutOfOrder = true;
                        }

                        lastIndexedDt = dt;
                    }
                    catch (Exception ex)
                    {
                        // Errors while adding are swallowed only when EncoderVersion is 0;
                        // otherwise they are rethrown and the outer catch marks a parsing error.
                        if (eventFactory.EncoderVersion != 0)
                            throw ex;
                    }
                }
            }
            catch (Exception)
            {
                isParsingError = true;
            }

            BroadcastItemsIndexed(s.Position, s.Length);
        }

        public override void Reverse()
        {
            this.BroadcastIndexingStarted();
            this.dateItemList.Reverse();
            // Reversal is a single step, so progress is reported as one of one.
            this.BroadcastItemsIndexed(1, 1);
            this.isReversed = !this.isReversed;
            this.BroadcastIndexingCompleted();
        }

        public void ReverseWithoutEvents()
        {
            this.dateItemList.Reverse();
            this.isReversed = !this.isReversed;
        }

        #region sub-map query functions
        private class DescendingItemComparer : IComparer<DataMapItem<DateTime>>
        {
            public int Compare(DataMapItem<DateTime> x, DataMapItem<DateTime> y)
            {
                return y.CompareTo(x);
            }
        }

        private bool getStartEndDtIndexes(DateTime startDt, DateTime endDt, out int startIndex, out int endIndex)
        {
            bool retVal = true;

            startIndex = 0; 
            endIndex = 0;

            try
            {
                // find beginning of new list
                // a reversed list is newest first, so search it in descending order from endDt
                IComparer<DataMapItem<DateTime>> comparer = isReversed ? new DescendingItemComparer() : null;
                DateTime firstDt = isReversed ? endDt : startDt;
                DateTime lastDt = isReversed ? startDt : endDt;
                startIndex = dateItemList.BinarySearch(new DataMapItem<DateTime>(firstDt, 0), comparer);
                if (startIndex < 0)
                {
                    // A miss returns the complement of the first larger item, so the range starts
                    // at the first item on or after startDt.
                    startIndex = ~startIndex;
                }
                
                // find end of new list
                endIndex = dateItemList.BinarySearch(new DataMapItem<DateTime>(lastDt, 0), comparer);
                if (endIndex < 0)
                {
                    // On a miss the complement points past endDt, so step back one to keep only
                    // items at or before endDt; zero means every item is after endDt and the range
                    // is empty.
                    endIndex = ~endIndex;
                    if (endIndex > 0)
                    {
                        endIndex = endIndex - 1; // do not want to include this ~index, so dec
                    }
                    else
                    {
                        retVal = false;
                    }
                }

                // if start or end indexes are out of bounds, do not return list
                if (startIndex >= dateItemList.Count)
                {
                    retVal = false;
                }
                if (endIndex >= dateItemList.Count)
                {
                    endIndex = dateItemList.Count - 1;
                }
            }
            catch (Exception)
            {
                retVal = false;
            }

            return retVal;
        }

        public List<DataMapItem<DateTime>> GetBytePositionsInRange(DateTime startDt, DateTime endDt)
        {
            List<DataMapItem<DateTime>> retList = new List<DataMapItem<DateTime>>();
            int startIndex = 0;
            int endIndex = 0;
            if (getStartEndDtIndexes(startDt, endDt, out startIndex, out endIndex))
            {
                // DOES INCLUDE ENDVALUE
                retList.AddRange(dateItemList.GetRange(startIndex, endIndex - startIndex + 1));
            }

            return retList;
        }

        public List<DataMapItem<DateTime>> GetAllBytePositions()
        {
            return this.dateItemList;
        }
        public override Dictionary<int, long> GetBytePositions(int startIndex, int length)
        {
            Dictionary<int, long> retDict = new Dictionary<int, long>();
            // The requested page is clipped to the end of the list. Example: startIndex 90, length
            // 20 on 100 items covers indexes 90 to 99.
            int endIndex = startIndex + length - 1;
            if (endIndex >= dateItemList.Count)
            {
                endIndex = dateItemList.Count - 1;
            }
            for (int i = startIndex; i <= endIndex; i++)
            {
                if (cancelOperation)
                    break;
                retDict.Add(i, dateItemList[i].BytePos);
            }

            return retDict;
        }

        public EventDataMapByDate GetSubMap(DateTime startDt, DateTime endDt)
        {
            EventDataMapByDate retObj = null;
            try
            {
                // find beginning of new list
                int startIndex = 0;
                int endIndex = 0;
                if (getStartEndDtIndexes(startDt, endDt, out startIndex, out endIndex))
                {
                    // On success the end index was already clipped to Count - 1, so this check
                    // only matters if startIndex is past the end.
                    if (startIndex < dateItemList.Count && endIndex < dateItemList.Count)
                    {
                        List<DataMapItem<DateTime>> subMapList = new List<DataMapItem<DateTime>>();

                        BroadcastIndexingStarted();

                        for (int i = startIndex; i <= endIndex; i++)
                        {
                            if (cancelOperation)
                                break;
                            subMapList.Add(dateItemList[i]);
                            // The total passed is one less than the number of items copied, so the
                            // last report can exceed the total.
                            BroadcastItemsIndexed(i + 1, endIndex - startIndex);
                        }
                        if (!cancelOperation)
                        {
                            retObj = new EventDataMapByDate(subMapList, isReversed);
                            BroadcastIndexingCompleted();
                        }
                     }
                }
                else
                {
                    retObj = new EventDataMapByDate(this.isReversed);
                    this.BroadcastIndexingCompleted();
                }
            }
            catch (Exception)
            { }
            return retObj;
        }


        #endregion
    }



    public abstract class EventDataMapByString : EventDataMap
    {
        private List<DataMapItemWOrigIndex<String>> itemList = new List<DataMapItemWOrigIndex<string>>();

        public List<DataMapItemWOrigIndex<String>> StringItemList
        {
            get { return itemList; }
        }

        protected abstract string getStringKeyFromEvent(NtiEvent ne);

        public override int MapLength
        {
            get
            {
                return itemList.Count;
            }
        }

        public EventDataMapByString(bool isReversed)
            : base(isReversed)
        {
        }

        protected void sortData()
        {
            broadcastSortingStarted();
            // Insertion sort keeps equal keys in their existing order, and OrigIndex breaks ties
            // as well.
            Trident.SortAlgorithms.InsertionSort(itemList);
            broadcastSortingCompleted();
        }

        /// <summary>
        /// Visits events in the order of the date map, so OrigIndex is the item's index in
        /// dateItemList and ties fall back to date order.
        /// </summary>
        public void MapStream(Stream s, List<DataMapItem<DateTime>> dateItemList, NtiEventFactory eventParser)
        {
            BroadcastIndexingStarted();

            if (s != null)
            {
                for (int i = 0; i < dateItemList.Count; i++)
                {
                    if (cancelOperation)
                        break;

                    // Seeks to each event's recorded offset rather than reading the stream in
                    // sequence.
                    s.Seek(dateItemList[i].BytePos, SeekOrigin.Begin);
                    mapStreamAtCurrPos(s, i, eventParser);
                    BroadcastItemsIndexed(i + 1, dateItemList.Count);
                }
            }

            if (!cancelOperation)
            {
                // String keys arrive in date order, not key order, so a sort is always needed
                // here.
                sortData();
                if (isReversed)
                    itemList.Reverse();
 
                BroadcastIndexingCompleted();
            }
        }

        protected void mapStreamAtCurrPos(Stream s, int origIndex, NtiEventFactory eventParser)
        {
            long pos = s.Position;

            try
            {
                NtiEvent ne = eventParser.DecodeEvent(s);
                if (ne != null)
                {
                    try
                    {
                        itemList.Add(new DataMapItemWOrigIndex<String>(getStringKeyFromEvent(ne), pos, origIndex));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
                isParsingError = true;
            }
        }

        public override void Reverse()
        {
            BroadcastIndexingStarted();
            itemList.Reverse();
            isReversed = !isReversed;
            BroadcastItemsIndexed(1,1);
            BroadcastIndexingCompleted();
        }

        public override Dictionary<int, long> GetBytePositions(int startIndex, int length)
        {
            Dictionary<int, long> retDict = new Dictionary<int, long>();
            int endIndex = startIndex + length - 1;
            if (endIndex >= itemList.Count)
            {
                endIndex = itemList.Count - 1;
            }
            for (int i = startIndex; i <= endIndex; i++)
            {
                if (cancelOperation)
                    break;

                retDict.Add(i, itemList[i].BytePos);
            }

            return retDict;
        }        
    }

    public class EventDataMapByDetails : EventDataMapByString
    {
        public EventDataMapByDetails(bool isReversed)
            : base(isReversed)
        { }


        protected override string getStringKeyFromEvent(NtiEvent ne)
        {
            return ne.Details;
        }
    }

    public class EventDataMapByEventType : EventDataMapByString
    {
        public EventDataMapByEventType(bool isReversed)
            : base(isReversed)
        { }

        protected override string getStringKeyFromEvent(NtiEvent ne)
        {
            // Events without a title fall back to a translated placeholder string so the key is
            // never null.
            string retVal = Translator.Lang.GetString("@EventDataMapByEventType_Key_1");
            if ((ne != null) && (ne.Title != null))
            {
                retVal = ne.Title;
            }

            return retVal;
        }
    }
    
}
