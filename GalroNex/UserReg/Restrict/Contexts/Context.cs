/*
 * Base for contexts that each edit one list of ids and store the change in NNM over the shared
 * connection. AddEntryList and RemoveEntryList are the entry points: they drop duplicate ids, run
 * the subclass check, and call the subclass save only when the check passes. The saves use
 * LoadRecord and SaveRecord to fetch and store records. Both helpers share the cancellation token
 * and connection, report failures as localized text in errorString, and notify the change tracker
 * when one was given.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SytaDor;
using SytaDor.Connections;
using SytaDor.Util.Communication;
using static GalroNex.Translator;

namespace GalroNex.UserReg.Restrict.Contexts
{
    public abstract class Context : IContext
    {
        /// <summary>
        /// Shared with subclasses; every NNM transaction made here passes this token and
        /// connection, and tracker calls are skipped when the tracker is null.
        /// </summary>
        protected CancellationToken ct;
        protected NtiConnection conn;
        protected readonly URChangeTracker changeTracker;

        public NtiConnection Connection { get { return conn; } }
        public abstract string TitleText { get; }
        public abstract List<int> IdList();
        public abstract string GetIdAlias(int id);
        public abstract ContextIdType GetRecordType();
        public abstract string GetTypeName(int id);

        protected abstract bool AddAndSave(ICollection<int> entries, out string errorString);
        protected abstract bool RemoveAndSave(ICollection<int> entries, out string errorString);
        protected abstract bool CheckAddEntries(ICollection<int> entries, out string errorString);
        protected abstract bool CheckRemoveEntries(List<int> entries, out string errorString);

        protected Context(CancellationToken ct, NtiConnection conn, URChangeTracker changeTracker)
        {
            this.ct = ct;
            this.conn = conn;
            this.changeTracker = changeTracker;
        }

        /// <summary>
        /// Returns false and sets errorString when the check or the save fails. On return the
        /// caller's list keeps only ids still present in filteredEntries. A subclass save that
        /// removes the ids it handled therefore leaves the caller with just the unsaved ids. A save
        /// that leaves the collection alone leaves the caller's list unchanged, duplicates
        /// included.
        /// </summary>
        public bool AddEntryList(List<int> entries, out string errorString)
        {
            bool result = true;
            List<int> filteredEntries = entries.Distinct().ToList();

            // The check receives its own distinct copy, so anything the check does to that list
            // does not reach filteredEntries.
            result = CheckAddEntries(entries.Distinct().ToList(), out errorString);

            if (result)
            {
                result = AddAndSave(filteredEntries, out errorString);
            }
            entries.RemoveAll(e => !filteredEntries.Contains(e));

            return result;
        }

        /// <summary>
        /// Same flow as AddEntryList, except that the check and the save share the one distinct
        /// list.
        /// </summary>
        public bool RemoveEntryList(List<int> entries, out string errorString)
        {
            bool result = true;
            List<int> filteredEntries = entries.Distinct().ToList();

            result = CheckRemoveEntries(filteredEntries, out errorString);

            if (result)
            {
                result = RemoveAndSave(filteredEntries, out errorString);
            }
            entries.RemoveAll(e => !filteredEntries.Contains(e));

            return result;
        }

        /// <summary>
        /// Asks NNM for the record of the given type and id and returns the first record of the
        /// reply. A reply that is not an NnmUserReturn, or a caught timeout or NAK, leaves the
        /// result null. Only the caught exceptions fill errorString; any other exception
        /// propagates.
        /// </summary>
        protected SytaDor.NtiUnitRecord LoadRecord(int id, int type, out string errorString)
        {
            var result = default(SytaDor.NtiUnitRecord);
            errorString = string.Empty;

            try
            {
                var msg = new SytaDor.NnmGetUser
                {
                    RecordType = type,
                    Id = id
                };

                var ret = NnmCommHelper.DoNnmTransaction(ct, Connection, msg, 1500, 3) as SytaDor.NnmUserReturn;
                if (ret != null)
                {
                    // NNM will send us one and only one record per NnmGetUser
                    result = ret.RecordList.FirstOrDefault();
                    if (changeTracker != null)
                    {
                        // Each load that gets a reply marks the local fingerprint as changed, so a
                        // check that loads ten groups signals it ten times.
                        changeTracker.SetLocalFingerprintChanged();
                    }
                }
            }
            catch (NnmCommTimeoutException)
            {
                errorString = string.Format(Lang.GetString("@SAPR_Timeout"), id);
            }
            catch (NnmCommNakException ex)
            {
                if (ex.NakReason == SytaDor.NnmNak.NAK_REASONS.NR_USER_NOT_FOUND)
                {
                    errorString = string.Format(Lang.GetString("@SAPR_RecordNotInUr"), SytaDor.NtiUnitRecord.GetRecordTypeDescription(type), id);
                }
                else
                {
                    errorString = string.Format(Lang.GetString("@SAPR_Nak_WithRecordId"), id, string.Format(Lang.GetString("@SAPR_Nak"), ex.NakReason.Description()));
                }
            }

            return result;
        }

        /// <summary>
        /// Stores a whole user or group record. A record that is not an NtiSu must be an NtiGroup,
        /// or the cast throws. Returns true only when NNM answers with an NnmAck.
        /// </summary>
        protected bool SaveRecord(SytaDor.NtiUnitRecord record, out string errorString)
        {
            bool result = false;
            var msg = default(SytaDor.NtiNetMsg);

            if (record is SytaDor.NtiSu)
            {
                var user = (SytaDor.NtiSu)record;
                // Sorting is done in place, so the caller's record, and any list a context handed
                // out through IdList, show the sorted order afterwards.
                user.RestrictedSites.Sort();
                msg = new SytaDor.NnmSaveUser(user);
            }
            else
            {
                var group = (SytaDor.NtiGroup)record;
                group.RestrictedSites.Sort();
                group.PermanentlyRegisteredSites.Sort();
                msg = new SytaDor.NnmSaveGroup(group);
            }

            errorString = string.Empty;

            try
            {
                if (changeTracker != null)
                {
                    // The tracker is told a fingerprint change is coming before the transaction.
                    // It is told otherwise when a timeout or NAK shows the save did not go
                    // through.
                    changeTracker.SetSuFingerprintChangeExpected(true);
                }

                var ret = NnmCommHelper.DoNnmTransaction(ct, conn, msg, 1500, 3) as SytaDor.NnmAck;
                if (ret != null)
                {
                    result = true;
                }
            }
            catch (NnmCommTimeoutException)
            {
                if (changeTracker != null)
                {
                    changeTracker.SetSuFingerprintChangeExpected(false);
                }
                errorString = string.Format(Lang.GetString("@SAPR_Timeout"), record.Id);
            }
            catch (NnmCommNakException ex)
            {
                if (changeTracker != null)
                {
                    changeTracker.SetSuFingerprintChangeExpected(false);
                }
                switch (ex.NakReason)
                {
                    case SytaDor.NnmNak.NAK_REASONS.NR_USER_NOT_FOUND:
                        errorString = string.Format(Lang.GetString("@SAPR_RecordNotInUr"), SytaDor.NtiUnitRecord.GetRecordTypeDescription(record.GetRecordType()), record.Id);
                        break;
                    case SytaDor.NnmNak.NAK_REASONS.NR_VALIDATION_ERROR:
                        errorString = string.Format(Lang.GetString("@SAPR_Nak_WithRecordId"), record.Id, string.Format(Lang.GetString("@SAPR_Nak"), ex.NakReason.Description())) + Lang.GetString("@SAPR_Validation_MoreInfo");
                        break;
                    default:
                        errorString = string.Format(Lang.GetString("@SAPR_Nak_WithRecordId"), record.Id, string.Format(Lang.GetString("@SAPR_Nak"), ex.NakReason.Description()));
                        break;
                }
            }

            return result;
        }
    }
}
