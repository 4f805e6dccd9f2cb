using System.Data;
using System.Linq;
using System.Text;

namespace Trident.Converters
{
    /// <summary>
    /// Extension methods over DataTableToCsv.
    /// </summary>
    public static class DataTableToCsvHelper
    {
        public static string ToCsv(this DataTable self)
        {
            DataTableToCsv csv = new DataTableToCsv();
            csv.SetSource(self);
            return csv.Convert();
        }

        /// <summary>
        /// StringToFile writes inside SetSource, so this call creates or truncates the file and
        /// writes it as UTF-8.
        /// </summary>
        public static void ToCsvFile(this DataTable self, string file)
        {
            string csv = ToCsv(self);
            StringToFile csvFile = new StringToFile(file);
            csvFile.SetSource(csv);
        }
    }

    /// <summary>
    /// Converts a DataTable to CSV
    /// </summary>
    public class DataTableToCsv : IBaseConverter<DataTable, string>
    {
        private DataTable dt;

        /// <summary>
        /// Set input value
        /// </summary>
        /// <param name="input">DataTable to be converted to CSV</param>
        public void SetSource(DataTable input)
        {
            dt = input;
        }

        /// <summary>
        /// Convert a DataTable into String (containing CSV)
        /// </summary>
        /// <returns>String containing CSV</returns>
        public string Convert()
        {
            if (dt == null)
            {
                return null;
            }

            StringBuilder sb = new StringBuilder();
            bool first = true;
            foreach (object o in dt.Columns)
            {
                if (!first)
                {
                    sb.Append(",");
                }
                else
                {
                    first = false;
                }
                // DataColumn.ToString gives the column name, so the header line lists the names.
                string data = o.ToString();
                sb.Append(Cleanup(data));
            }
            sb.AppendLine();
            foreach (DataRow dr in dt.Rows)
            {
                first = true;
                foreach (object o in dt.Columns)
                {
                    if (!first)
                    {
                        sb.Append(",");
                    }
                    else
                    {
                        first = false;
                    }
                    string name = o.ToString();
                    // DBNull values print as empty fields.
                    string data = dr[name].ToString();
                    sb.Append(Cleanup(data));
                }
                sb.AppendLine();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Quotes a value only when it contains a comma, a quote, CR or LF, and doubles embedded
        /// quotes. For example, a,"b" becomes "a,""b""", and say "hi" becomes "say ""hi""". The
        /// separator is always a comma.
        /// </summary>
        private static string Cleanup(string value)
        {
            if (value.Contains(',') || value.Contains("\"") || value.Contains("\n") || value.Contains("\r"))
            {
                return string.Format("\"{0}\"", value.Replace("\"", "\"\""));
            }
            return value;
        }
    }
}
