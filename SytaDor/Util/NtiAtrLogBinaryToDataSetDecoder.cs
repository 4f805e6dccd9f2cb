/*
 * Turns an air-time log stream into DataSet rows. Decode subscribes to record and completion
 * callbacks on a NtiAirTimeRecord and lets it parse the stream. For each parsed record it copies
 * the result schema, adds one main row and that call's key-up and emergency rows, and raises the
 * copy through the base class's RecordDecoded. A timer reports progress while parsing runs, and
 * HandleStart passes UpdateComplete false if any call time failed to convert.
 */
using SytaDor.Connections;
using SytaDor.Localization;
using SytaDor.Util.ComEnum;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;

namespace SytaDor.Util {
	public class NtiAtrLogBinaryToDataSetDecoder : NtiBinaryToDataSetDecoder {
		public const string TABLE_NAME_MAIN = "AtrMain";
		public const string TABLE_NAME_KEYTIME = "AtrKeyTime";
		public const string TABLE_NAME_EMERGENCY = "AtrEmergency";

		/// <summary>
		/// Serializes the record and completion callbacks, so row building and the doneParsing flag
		/// are not touched by two threads at once.
		/// </summary>
		private object parseLockObject = new object();

		private NtiSiteInfoCache siteInfoCache;
		private ProjResourceMgr projResourceMgr;

		/// <summary>
		/// Computed once per decoder, so every start and end time in one run uses the same
		/// localized format.
		/// </summary>
		private string dtFormat = DateTimeHelper.GetLocalizedDtFormatWithMillis();
		private bool doneParsing = false;

		public NtiAtrLogBinaryToDataSetDecoder(NtiSiteInfoCache siteInfoCache, ProjResourceMgr projResourceMgr) {
			this.siteInfoCache = siteInfoCache;
			this.projResourceMgr = projResourceMgr;
		}

		protected override void HandleStart() {
			// HandleStart runs on the base class's background task, so Decode blocks that task and
			// not the caller of StartAsync.
			UpdateComplete(Decode(inputStream, token));
		}

		private bool Decode(Stream inputStream, CancellationToken token) {
			var isParseError = false;
			// The counters begin at the stream's current position, not zero, so progress stays
			// correct when the caller has already read part of the stream.
			bytesDecoded = (UInt64)inputStream.Position;
			totalBytes = (UInt64)inputStream.Length;

			var airTimeRecord = new NtiAirTimeRecord();
			// Reports progress every 100 ms from a timer thread while parsing runs, using whatever
			// counters the callback last stored.
			var progressTimer = new Timer((state) => {
				UpdateProgress(0, bytesDecoded, totalBytes);
			}, null, 100, 100);

			// Existing tables are reused, and columns are added only when the main table has none,
			// so the schema is built once and not duplicated.
			var mainTable = result.Tables[TABLE_NAME_MAIN] ?? result.Tables.Add(TABLE_NAME_MAIN);
			var keyTimeTable = result.Tables[TABLE_NAME_KEYTIME] ?? result.Tables.Add(TABLE_NAME_KEYTIME);
			var emergencyTable = result.Tables[TABLE_NAME_EMERGENCY] ?? result.Tables.Add(TABLE_NAME_EMERGENCY);
			if (mainTable.Columns.Count == 0) {
				// Column names come from localized comma-separated resource strings, for example
				// "A,B,C" gives three columns; the row indexes below rely on this order.
				mainTable.Columns.AddRange(projResourceMgr.GetString("@Air_Time_CSV_Headers").Split(',').Select(item => new DataColumn(item)).ToArray());
				keyTimeTable.Columns.AddRange(projResourceMgr.GetString("@Key_Time_Header").Split(',').Select(item => new DataColumn(item)).ToArray());
				emergencyTable.Columns.AddRange(projResourceMgr.GetString("@Emergency_Dec_Header").Split(',').Select(item => new DataColumn(item)).ToArray());
			}

			NtiAirTimeRecord.RecordParsedDelegate recordParsed = (NtiAirTimeRecord record, UInt64 processed, UInt64 bytes) => {
				lock (parseLockObject) {
					// Rows go into a copy, never into result, so each fired DataSet holds only
					// this record's rows on top of the shared schema.
					var callLog = result.Copy();
					var mainRow = callLog.Tables[TABLE_NAME_MAIN].NewRow();
					// The call id bytes become a hex string without dashes, for example bytes 0x0A
					// 0x1B give "0A1B". The key-up and emergency rows reuse it to link back to
					// this row.
					mainRow[(int)EnumAtrColumns.Call_Id] = BitConverter.ToString(record.CallId.val).Replace("-", "");
					mainRow[(int)EnumAtrColumns.Source_Id] = record.SourceId.ToString();
					mainRow[(int)EnumAtrColumns.Target_Id] = record.TargetId.ToString();
					mainRow[(int)EnumAtrColumns.Call_Type_Description] = GetCallTypeString(record.CallType);
					mainRow[(int)EnumAtrColumns.Assigned_Repeater] = record.RepeaterId.ToString();
					mainRow[(int)EnumAtrColumns.Assigned_Slot] = record.RepeaterSlot.ToString();

					try {
						mainRow[(int)EnumAtrColumns.Start_Date_Time] = DateTimeHelper.JavaTimeToDateTime(record.CallStartTime).ToString(dtFormat);
						mainRow[(int)EnumAtrColumns.End_Date_Time] = DateTimeHelper.JavaTimeToDateTime(record.CallEndTime).ToString(dtFormat);
					} catch (Exception) {
						// The row is still added with its time cells left empty; the flag only
						// turns the final result into false.
						isParseError = true;
					}

					mainRow[(int)EnumAtrColumns.Shutdown_Description] = SessionShutdownStateEnumExtension.Description((SessionShutdownEnum)record.ShutdownReason);
					mainRow[(int)EnumAtrColumns.Failure_Description] = record.ErrorDescription;
					record.keyups.ForEach((keyup) => {
						var newRow = callLog.Tables[TABLE_NAME_KEYTIME].NewRow();
						newRow[(int)EnumKeyTimeColumns.Call_Identifier] = mainRow[(int)EnumAtrColumns.Call_Id];
						newRow[(int)EnumKeyTimeColumns.UnitId_Keyed_Up] = keyup.UnitId.ToString();
						newRow[(int)EnumKeyTimeColumns.Key_Time] = keyup.KeyTime.ToString();
						callLog.Tables[TABLE_NAME_KEYTIME].Rows.Add(newRow);
					});
					record.emergencyDeclarers.ForEach((emergency) => {
						var newRow = callLog.Tables[TABLE_NAME_EMERGENCY].NewRow();
						newRow[(int)EnumKeyTimeColumns.Call_Identifier] = mainRow[(int)EnumAtrColumns.Call_Id];
						newRow[(int)EnumKeyTimeColumns.UnitId_Keyed_Up] = emergency.ToString();
						callLog.Tables[TABLE_NAME_EMERGENCY].Rows.Add(newRow);
					});
					callLog.Tables[TABLE_NAME_MAIN].Rows.Add(mainRow);

					// The parser's own counts replace the stream-position values, so the next
					// timer tick and the fired event both report this record's progress.
					this.bytesDecoded = processed;
					this.totalBytes = bytes;
					FireRecordDecoded(callLog);
				}
			};

			// anonymous delegate for record end signaling thread stop
			NtiAirTimeRecord.ParseCompleteDelegate parseComplete = () => {
				lock (parseLockObject) {
					doneParsing = true;
				}
			};

			airTimeRecord.RecordParsed += recordParsed;
			airTimeRecord.ParseComplete += parseComplete;
			// Both handlers are attached before parsing and detached afterwards, so a reused
			// NtiAirTimeRecord does not call them again.
			airTimeRecord.ParseRecords(inputStream);
			airTimeRecord.RecordParsed -= recordParsed;
			airTimeRecord.ParseComplete -= parseComplete;

			// keep alive just in case some data is still coming so application showing records does not freeze and exit out
			while (!doneParsing && !token.IsCancellationRequested) {
				// Polls every 100 ms until parseComplete has run or the token is cancelled, so
				// cancellation ends the wait even if completion never comes.
				Thread.Sleep(100);
			}
			progressTimer.Dispose();
			// A last progress report after the timer is disposed, so listeners see the final
			// counts.
			UpdateProgress(0, bytesDecoded, totalBytes);
			return !isParseError;
		}

		/// <returns>Special call type strings for registration, deregistration, BSI, and Interference</returns>
		private string GetCallTypeString(int callType) {
			// Codes 252 to 255 get their own localized strings; every other value is cast to
			// CallRequestTypeEnum and described by its extension.
			switch (callType) {
				case 255:
					return projResourceMgr.GetString("@Air_Time_Reg");
				case 254:
					return projResourceMgr.GetString("@Air_Time_Dereg");
				case 253:
					return projResourceMgr.GetString("@Air_Time_BSI");
				case 252:
					return projResourceMgr.GetString("@Air_Time_Ifx");
				default:
					return CallRequestTypeEnumExtension.Description((CallRequestTypeEnum)callType);
			}
		}
	}
}
