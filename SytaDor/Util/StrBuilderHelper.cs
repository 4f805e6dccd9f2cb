/*
 * Formats an integer array as a translated list phrase using templates fetched from
 * Translator.Lang: one for an empty array, one for two items, and a per-item separator plus an
 * ending template for three or more. A single item is written as its number alone.
 */
using System.Linq;
using System.Text;


namespace SytaDor.Util
{
    /**
     * this class provide some fuction that help the string build
     */
    public static class StrBuilderHelper
    {
        /**
         * input an integer list, It will return a string includes the comma separated list
         *                  ex:    input : {1,5,7,9}         output:  "1,5,7 and 9"
         */
        public static string GetIntegerListAsCommaSeparatedString(int[] vals)
        {
            // All four templates are fetched on every call, even when the chosen branch uses none
            // of them.
            string listSeparationTemplate = Translator.Lang.GetString("@StrBuilderHelper.ListSeparationTemplate");
            string twoItemListTemplate = Translator.Lang.GetString("@StrBuilderHelper.TwoItemListTemplate");
            string multipleItemListEndingTemplate = Translator.Lang.GetString("@StrBuilderHelper.MultipleItemListEndingTemplate");
            string listEmpty = Translator.Lang.GetString("@StrBuilderHelper.ListEmpty");
            StringBuilder listStringBuilder = new StringBuilder();
            if (vals.Length > 0)
            {
                if (vals.Length == 1)
                {
                    listStringBuilder.Append(vals[0].ToString());
                }
                else if (vals.Length == 2)
                {
                    listStringBuilder.AppendFormat(twoItemListTemplate, vals[0], vals[1]);
                }
                else if (vals.Length >= 3)
                {
                    // For {1,5,7,9}, the separator template is applied to 1, 5 and 7 in turn and
                    // the results are joined together; the ending template then gets that text as
                    // argument 0 and 9 as argument 1.
                    StringBuilder groupsInitials = new StringBuilder();
                    for (int i = 0; i < vals.Length - 1; i++)
                    {
                        groupsInitials.AppendFormat(listSeparationTemplate, vals[i]);
                    }
                    listStringBuilder.AppendFormat(multipleItemListEndingTemplate, groupsInitials.ToString(), vals[vals.Length - 1]);
                }
            }
            else
            {
                listStringBuilder.Append(listEmpty);
            }

            return listStringBuilder.ToString();
        }
    }
}
