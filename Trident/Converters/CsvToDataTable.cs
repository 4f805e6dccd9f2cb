using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace Trident.Converters
{
    /// <summary>
    /// Converts CSV into a DataTable
    /// </summary>
    public class CsvToDataTable : IBaseConverter<string, DataTable>
    {
        private string source;

        /// <summary>
        /// Quote state carries across ParseLine calls so a quoted field can continue onto the next
        /// line. quoteStateChanged tells ReadRow that the current line opened or closed a quote.
        /// </summary>
        private bool inQuotes;
        private bool quoteStateChanged;

        private readonly char delimiter;

        public bool AllowEmptyTables { get; set; }

        /// <summary>
        /// Reads the whole file into memory first. Returns null in the same cases as Convert.
        /// </summary>
        public static DataTable ConvertFile(string file, bool allowEmptyTables = false)
        {
            FileToString ts = new FileToString(file);
            CsvToDataTable cs = new CsvToDataTable();
            cs.SetSource(ts.Convert());
            cs.AllowEmptyTables = allowEmptyTables;
            DataTable ret = cs.Convert();

            return ret;
        }

        /// <summary>
        /// Set input value
        /// </summary>
        /// <param name="input">String containing CSV</param>
        public void SetSource(string input)
        {
            source = input;
        }

        /// <summary>
        /// Convert a string (containing csv values, the first line containing the headers) into a DataTable
        /// </summary>
        /// <returns>Resulting DataTable</returns>
        public DataTable Convert()
        {
            // Also returns null when the input has no non-blank line, or, unless AllowEmptyTables
            // is set, when the header is the last line.
            if (source == null)
            {
                return null;
            }

            DataTable dt = new DataTable();
            using (MemoryStream ms = new MemoryStream(Encoding.Default.GetBytes(source), false))
            using (StreamReader reader = new StreamReader(ms, Encoding.Default))
            {
                string header;
                // skip empty lines
                do
                {
                    if (reader.EndOfStream)
                    {
                        return null;
                    }
                    header = reader.ReadLine();

                    if (reader.EndOfStream && !AllowEmptyTables)
                    {
                        return null;
                    }
                } while (string.IsNullOrWhiteSpace(header));

                List<string> headerFields = ParseLine(header);
                // Header names must be distinct; DataColumnCollection rejects duplicates.
                dt.Columns.AddRange(headerFields.ConvertAll((string name) => new DataColumn(name)).ToArray());

                while (!reader.EndOfStream)
                {
                    List<string> row = ReadRow(reader);

                    DataRow dr = dt.NewRow();
                    // Fields beyond the header count are dropped; missing trailing fields stay
                    // DBNull.
                    for (int i = 0; i < headerFields.Count && i < row.Count; i++)
                    {
                        string col = headerFields[i];
                        dr[col] = row[i];
                    }
                    dt.Rows.Add(dr);
                }
            }

            // Order by alias if the alias column exists
            if (dt.Columns.Contains("Alias"))
            {
                // Rows come back sorted by the Alias column, compared as strings, in a new table.
                return SortDataTable(dt, "Alias");
            }

            return dt;
        }

        public CsvToDataTable(char delim = ',')
        {
            delimiter = delim;
        }

        /// <summary>
        /// Reads one record, joining lines while a quoted field is open; the line break is stored
        /// as CRLF. For example, lines a,"x and y",b give a, x\r\ny and b.
        /// </summary>
        private List<string> ReadRow(StreamReader reader)
        {
            inQuotes = false;

            List<string> ret = new List<string>();
            string joinString = null;
            do
            {
                quoteStateChanged = false;
                List<string> row = ParseLine(reader.ReadLine());

                if (joinString != null)
                {
                    joinString = string.Format("{0}\r\n{1}", joinString, row.First());
                    if (row.Count >= 1)
                    {
                        if (quoteStateChanged)
                            ret.Add(joinString);
                        row.RemoveAt(0);
                    }
                    if (quoteStateChanged)
                        joinString = null;
                }
                if (inQuotes && joinString == null)
                {
                    // The open field's text is kept back so the next line can be appended to it.
                    joinString = row.LastOrDefault();   // storing the string
                    if (joinString != null)
                        row.RemoveAt(row.Count - 1);    // removes the storage string to prevent duplication
                    else
                        joinString = string.Empty;
                }
                ret.AddRange(row);
            } while (inQuotes && !reader.EndOfStream);  // still in a quoted string whilst file continues

            return ret;
        }

        private DataTable SortDataTable(DataTable input, string column)
        {
            input.DefaultView.Sort = string.Format("{0} ASC", column);
            return input.DefaultView.ToTable();
        }

        /// <summary>
        /// Splits on the delimiter, then rejoins the pieces between a part with an odd run of
        /// leading quotes and a part with an odd run of trailing quotes, removing those outer
        /// quotes and turning each doubled quote inside into one. For example, "a,b",c gives a,b
        /// and c, and "say ""hi""" gives say "hi".
        /// </summary>
        private List<string> ParseLine(string line)
        {
            List<string> ret = new List<string>();
            string[] parts = line.Split(delimiter);
            StringBuilder joinString = new StringBuilder();
            int counter = 0;
            foreach (string part in parts)
            {
                counter++;

                if (!inQuotes)
                {
                    // not in quoted string

                    if (!part.Contains("\""))
                    {
                        // normal/middle field
                        if (counter < parts.Length)
                        {
                            ret.Add(part);
                        }
                        else
                        {
                            // make sure we arent greedy on end fields that would be part of a multi-value field
                            joinString.Append(part);
                            ret.Add(joinString.ToString());
                            joinString.Clear();
                        }
                        continue;
                    }

                    int countOfLeadingQuotes = TridentConvert.CountAtBeginning(part, '"');
                    // An even run of leading quotes, such as ""x, does not open a quoted field.
                    if ((countOfLeadingQuotes & 0x01/* is odd */) == 0x01)
                    {
                        quoteStateChanged = true;
                        // start of quoted string

                        int countOfTrailingQuotes = TridentConvert.CountAtEnd(part, '"');
                        // A part of quotes alone, such as the lone quote before a delimiter in
                        // ",x", only opens the field.
                        if ((countOfTrailingQuotes & 0x01/* is odd */) == 0x01 && countOfLeadingQuotes < part.Length)
                        {
                            // full quoted string
                            ret.Add(part.Substring(1, part.Length - 2).Replace("\"\"", "\""));
                        }
                        else
                        {
                            // multiple part string
                            joinString.Clear();
                            inQuotes = true;
                            joinString.Append(part.Substring(1, part.Length - 1).Replace("\"\"", "\""));
                            if (counter < parts.Length)
                            {
                                joinString.Append(this.delimiter);
                            }
                            else
                            {
                                ret.Add(joinString.ToString());
                            }
                        }
                        continue;
                    }

                    int countOfTrailingQuotesPart1 = TridentConvert.CountAtEnd(part, '"');
                    if ((countOfTrailingQuotesPart1 & 0x01/* is odd */) == 0x01)
                    {
                        // in a quoted string (shouldnt happen)
                        quoteStateChanged = true;
                        joinString.Append(part.Substring(0, part.Length - 1));
                        ret.Add(joinString.ToString());
                        inQuotes = false;
                        joinString.Clear();
                        continue;
                    }

                    // An even run of quotes at both ends, such as the empty quoted field "", is a
                    // whole field; a quote inside an unquoted field is kept as it is.
                    ret.Add(countOfLeadingQuotes > 0 ? part.Substring(1, part.Length - 2).Replace("\"\"", "\"") : part);
                }
                else
                {
                    // in quoted string already

                    int countOfTrailingQuotesPart2 = TridentConvert.CountAtEnd(part, '"');
                    if ((countOfTrailingQuotesPart2 & 0x01/* is odd */) == 0x00)
                    {
                        // no ending quote on this part
                        joinString.Append(part.Replace("\"\"", "\""));
                        if (counter < parts.Length)
                        {
                            joinString.Append(this.delimiter);
                        }
                        else
                        {
                            // make sure we arent greedy on end fields (multiline values)
                            ret.Add(joinString.ToString());
                            joinString.Clear();
                        }
                    }
                    else
                    {
                        // ending quote on this part
                        quoteStateChanged = true;
                        joinString.Append(part.Substring(0, part.Length - 1).Replace("\"\"", "\""));
                        ret.Add(joinString.ToString());
                        inQuotes = false;
                        joinString.Clear();
                    }
                }
            }
            return ret;
        }
    }
}
