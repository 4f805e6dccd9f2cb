/*
 * Scans a binary stream for framed FGPS records and turns each valid one into DataSet rows. Decode
 * is a byte-by-byte state machine: four start words, four length bytes and a header CRC, then the
 * body and a body CRC. A CRC mismatch rewinds the stream and scanning starts again. Each body that
 * passes is decoded into an NtiFgpsSuperframe, and AddSuperFrameToDataTable raises one DataSet per
 * superframe with a row for each window. A timer reports progress meanwhile.
 */
using SytaDor.Connections;
using SytaDor.Fgps;
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Trident;

namespace SytaDor.Util {
	public class NtiFgpsLogBinaryToDataSetDecoder : NtiBinaryToDataSetDecoder {
		public const byte START_WORD1 = 0xCA;
		public const byte START_WORD2 = 0xBE;
		public const byte START_WORD3 = 0xD0;
		public const byte START_WORD4 = 0x0D;

		NtiSiteInfoCache siteInfoCache;
		/// <summary>
		/// Kept for the whole run; each valid body is loaded into it with Populate before the
		/// superframe reads from it.
		/// </summary>
		private readonly NtiNetMsgVisitorDecoder decoder = new NtiNetMsgVisitorDecoder(ByteShift.NtiUtf8, ByteShift.NtiUtf8);
		/// <summary>
		/// The values run in stream order, so each state moves on with decodeState + 1, and Body
		/// must be followed by BodyCrc1 and BodyCrc2.
		/// </summary>
		private enum DecodeState {
			StartWord1 = 0,
			StartWord2 = 1,
			StartWord3 = 2,
			StartWord4 = 3,
			Length1 = 4,
			Length2 = 5,
			Length3 = 6,
			Length4 = 7,
			HeaderCrc1 = 8,
			HeaderCrc2 = 9,
			Body = 10,
			BodyCrc1 = 11,
			BodyCrc2 = 12,
		};

		private string dtFormat = DateTimeHelper.GetLocalizedDtFormatWithMillis();

		public NtiFgpsLogBinaryToDataSetDecoder(NtiSiteInfoCache siteInfoCache) {
			this.siteInfoCache = siteInfoCache;
		}

		protected override void HandleStart() {
			UpdateComplete(Decode(inputStream, token));
		}

		private bool Decode(Stream iStream, CancellationToken token) {
			var decodeState = DecodeState.StartWord1;
			// Holds the last byte read; -1 means end of stream and ends the loop.
			int rByte = -1;
			var headerStream = new MemoryStream();
			var bodyStream = new MemoryStream();

			// starPos is where to resume after a bad header CRC (just after the start words), and
			// headerPos is where to resume after a bad body CRC (just after the header CRC).
			long starPos = 0, headerPos = 0;
			int expectedHeaderSize = 0;
			int actualHeaderSize = 0;
			int headerCrc = 0;
			int bodyCrc = 0;
			totalBytes = (UInt64)iStream.Length;

			var progressTimer = new Timer((state) => {
				UpdateProgress(0, bytesDecoded, totalBytes);
			}, null, 100, 100);

			// The table is added, not looked up, so a second run on the same decoder would fail
			// here because "FgpsLog" already exists.
			var mainTable = result.Tables.Add("FgpsLog");
			mainTable.Columns.AddRange(NtiFgpsHistDataExportColsCsvExt.GetHeaderRow().Split(',').Select(item => new DataColumn(item)).ToArray());

			// The loop ends at end of stream or on cancellation; a frame cut off mid-way is
			// dropped with no row.
			while (!token.IsCancellationRequested && (rByte = iStream.ReadByte()) != -1) {
				switch (decodeState) {
					case DecodeState.StartWord1:
						if (rByte.Equals(START_WORD1)) {
							// A new frame resets both CRC accumulators, both sizes and both
							// buffers, so nothing from an earlier frame leaks into this one.
							expectedHeaderSize = 0;
							actualHeaderSize = 0;
							headerCrc = 0;
							bodyCrc = 0;
							headerStream = new MemoryStream();
							bodyStream = new MemoryStream();
							headerStream.WriteByte((byte)rByte);
							decodeState = decodeState + 1;
						}
						break;
					case DecodeState.StartWord2:
						if (rByte.Equals(START_WORD2)) {
							headerStream.WriteByte((byte)rByte);
							decodeState = decodeState + 1;
						} else {
							decodeState = DecodeState.StartWord1;
							// Steps back one byte so the byte that failed is checked again as a
							// first start word; in CA CA BE D0 0D, the second CA fails as word 2
							// but then starts the real frame.
							iStream.Seek(-1, SeekOrigin.Current);
						}
						break;
					case DecodeState.StartWord3:
						if (rByte.Equals(START_WORD3)) {
							headerStream.WriteByte((byte)rByte);
							decodeState = decodeState + 1;
						} else {
							decodeState = DecodeState.StartWord1;
							iStream.Seek(-1, SeekOrigin.Current);
						}
						break;
					case DecodeState.StartWord4:
						if (rByte.Equals(START_WORD4)) {
							// Update potential starting position to resume from on a header crc mismatch
							starPos = iStream.Position;
							headerStream.WriteByte((byte)rByte);
							decodeState = decodeState + 1;
						} else {
							decodeState = DecodeState.StartWord1;
							iStream.Seek(-1, SeekOrigin.Current);
						}
						break;
					case DecodeState.Length1:
						// All four length bytes also go into headerStream, so the header CRC
						// covers the start words and the length. The two CRC bytes are not added.
						expectedHeaderSize |= rByte;
						headerStream.WriteByte((byte)rByte);
						decodeState = decodeState + 1;
						break;
					case DecodeState.Length2:
						expectedHeaderSize |= (rByte << 16);
						headerStream.WriteByte((byte)rByte);
						decodeState = decodeState + 1;
						break;
					case DecodeState.Length3:
						expectedHeaderSize |= (rByte << 8);
						headerStream.WriteByte((byte)rByte);
						decodeState = decodeState + 1;
						break;
					case DecodeState.Length4:
						expectedHeaderSize |= rByte;
						headerStream.WriteByte((byte)rByte);
						decodeState = decodeState + 1;
						break;
					case DecodeState.HeaderCrc1:
						headerCrc |= (rByte << 8);
						decodeState = decodeState + 1;
						break;
					case DecodeState.HeaderCrc2:
						headerCrc |= rByte;
						// The CRC is taken over the eight bytes of start words and length gathered
						// so far.
						var crc = ByteShift.GetCrc16CCITT(headerStream.ToArray());
						if (headerCrc.Equals(crc)) {
							// Update start position to when header is successfully read to reset to in the case of body CRC mismatch
							headerPos = iStream.Position;
							decodeState = decodeState + 1;
						} else {
							decodeState = DecodeState.StartWord1;
							// Rewinds to just after the fourth start word, so a false sync pattern
							// costs only those bytes and bytes inside it can still start a frame.
							iStream.Seek(starPos, SeekOrigin.Begin);
						}
						break;
					case DecodeState.Body:
						actualHeaderSize++;
						bodyStream.WriteByte((byte)rByte);
						// The body ends when the byte count reaches the length built from the four
						// length bytes; only then are the body CRC bytes read.
						if (actualHeaderSize.Equals(expectedHeaderSize)) {
							decodeState = decodeState + 1;
						}
						break;
					case DecodeState.BodyCrc1:
						bodyCrc |= (rByte << 8);
						decodeState = decodeState + 1;
						break;
					case DecodeState.BodyCrc2:
						bodyCrc |= rByte;
						crc = ByteShift.GetCrc16CCITT(bodyStream.ToArray());
						if (bodyCrc.Equals(crc)) {
							// bodyStream.ToArray() excludes the CRC bytes, so the decoder gets
							// exactly the frame body.
							decoder.Populate(bodyStream.ToArray());
							var superframe = new NtiFgpsSuperframe();
							superframe.Accept(decoder);
							// Progress is only moved on after a frame passes, so the reported
							// count ends at the last good frame.
							bytesDecoded = (UInt64)iStream.Position;
							AddSuperFrameToDataTable(superframe);
							decodeState = DecodeState.StartWord1;
						} else {
							decodeState = DecodeState.StartWord1;
							// Rewinds to just after the header, so the body bytes are scanned
							// again for a start pattern instead of being skipped.
							iStream.Seek(headerPos, SeekOrigin.Begin);
						}
						break;
				}
			}

			progressTimer.Dispose();
			UpdateProgress(0, bytesDecoded, totalBytes);
			// Returns false only when cancelled; CRC mismatches just skip data and do not count as
			// failure.
			return !token.IsCancellationRequested;
		}

		private void AddSuperFrameToDataTable(NtiFgpsSuperframe superframe) {
			// Rows are added to a copy of result, so each fired DataSet holds only this
			// superframe's rows and result stays empty.
			var clone = result.Copy();

			// Reads frames 0 through 15 of the superframe. Cancellation stops the loop early, but
			// the rows built so far are still fired.
			for (var frameIndex = 0; frameIndex < 16; frameIndex++) {
				if (token.IsCancellationRequested) {
					break;
				}
				var frame = superframe.GetFrame(frameIndex);
				// One row per window in the frame; the header fields are copied into every row so
				// each row stands alone.
				foreach (var window in frame) {
					var newRow = clone.Tables["FgpsLog"].NewRow();
					// Network and site ids come from the site cache as they are when the row is
					// built, not from the log data.
					newRow[NtiFgpsHistDataExportColsCsvExt.Description(NtiFgpsHistDataExportColsCsv.NetworkId)] = siteInfoCache.NetworkId;
					newRow[NtiFgpsHistDataExportColsCsvExt.Description(NtiFgpsHistDataExportColsCsv.SiteId)] = siteInfoCache.SiteId;
					newRow[NtiFgpsHistDataExportColsCsvExt.Description(NtiFgpsHistDataExportColsCsv.SuperframeStartDt)] = superframe.Header.StartTime.ToString(dtFormat);
					newRow[NtiFgpsHistDataExportColsCsvExt.Description(NtiFgpsHistDataExportColsCsv.RepeaterId)] = superframe.Header.Repeater.ToString(CultureInfo.InvariantCulture);
					newRow[NtiFgpsHistDataExportColsCsvExt.Description(NtiFgpsHistDataExportColsCsv.RepeaterSlot)] = superframe.Header.Slot.ToString(CultureInfo.InvariantCulture);
					newRow[NtiFgpsHistDataExportColsCsvExt.Description(NtiFgpsHistDataExportColsCsv.MaxWindowNumber)] = superframe.Header.TotalWindows;
					newRow[NtiFgpsHistDataExportColsCsvExt.Description(NtiFgpsHistDataExportColsCsv.FrameType)] = superframe.Header.FrameType.IntervalSeconds().ToString(CultureInfo.InvariantCulture);
					newRow[NtiFgpsHistDataExportColsCsvExt.Description(NtiFgpsHistDataExportColsCsv.FrameInterval)] = window.GetFrameIntervalSeconds(superframe.Header.FrameType);
					newRow[NtiFgpsHistDataExportColsCsvExt.Description(NtiFgpsHistDataExportColsCsv.FrameNumber)] = window.FrameNumber.ToString(CultureInfo.InvariantCulture);
					newRow[NtiFgpsHistDataExportColsCsvExt.Description(NtiFgpsHistDataExportColsCsv.WindowNumber)] = window.WindowNumber.ToString(CultureInfo.InvariantCulture);
					newRow[NtiFgpsHistDataExportColsCsvExt.Description(NtiFgpsHistDataExportColsCsv.Suid)] = window.Suid.ToString(CultureInfo.InvariantCulture);
					// Every set flag's description goes into one cell, joined with "|".
					newRow[NtiFgpsHistDataExportColsCsvExt.Description(NtiFgpsHistDataExportColsCsv.Flags)] = window.Flags.GetAllSetFlagDescriptions("|");
					newRow[NtiFgpsHistDataExportColsCsvExt.Description(NtiFgpsHistDataExportColsCsv.NumberOfRequests)] = window.NumberOfRequests.ToString(CultureInfo.InvariantCulture);
					newRow[NtiFgpsHistDataExportColsCsvExt.Description(NtiFgpsHistDataExportColsCsv.NumberOfResponses)] = window.NumberOfResponses.ToString(CultureInfo.InvariantCulture);
					newRow[NtiFgpsHistDataExportColsCsvExt.Description(NtiFgpsHistDataExportColsCsv.MissedReports)] = window.MissedReportsCount.ToString(CultureInfo.InvariantCulture);
					clone.Tables["FgpsLog"].Rows.Add(newRow);
				}
			}
			FireRecordDecoded(clone);
		}
	};
}
