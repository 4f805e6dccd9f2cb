/*
 * Limits typing in a WinForms text box to digits, and optionally a decimal point and a list
 * separator, then checks the separated values on demand. Typed keys are filtered in the KeyPress
 * handler while PreventInvalidInput is on; IsFieldNumeric and IsTextBoxInRange later re-check the
 * whole Text. The caller reads ResultsMsg for a localized error after IsTextBoxInRange returns
 * false.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;

namespace GalroNex
{
    public class NumericTextBox : TextBox
    {
        /// <summary>
        /// Character codes compared with KeyPress.KeyChar; 48 to 57 are the digits '0' to '9'.
        /// </summary>
        private const int ASCII_BACKSPACE =      8;
        private const int ASCII_SPACE_BAR     = 32;
        private const int ASCII_DECIMAL       = 46;
        private const int ASCII_NUMERIC_START = 48;
        private const int ASCII_NUMERIC_END   = 57;

        /// <summary>
        /// Inclusive bounds checked against every list value by IsTextBoxInRange; with these
        /// defaults only values from 0 to 1 pass.
        /// </summary>
        private double minValue = 0;
        private double maxValue = 1;

        private bool bPreventInvalidInput = true;
        private bool bAllowDecimal = false;
        private bool bAllowSeparatorChar = false;
        private char listSeparationChar = ',';
        private String strDisplayName = null;
        /// <summary>
        /// Only written when IsTextBoxInRange fails, so read it just after a false result.
        /// </summary>
        string resultsMsg = null;

        private System.ComponentModel.IContainer components;

        [Browsable(true), Category("Appearance"), Description("Field name to be displayed when validation errors are found.")]
        public string DisplayName
        {
            get
            {
                // A name set explicitly wins over the one derived from the control's Name.
                if (strDisplayName != null)
                {
                    return strDisplayName;
                }
                string strName = this.Name;
                // Only the first "txt" is removed, e.g. Name "txtPortNumber" gives "PortNumber".
                int intIdx = strName.IndexOf("txt");
                if (intIdx >= 0)
                {
                    strName = strName.Remove(intIdx, 3);
                }
                return strName;
            }
            set
            {
                strDisplayName = value;
            }
        }

        [Browsable(false)]
        public string ResultsMsg
        {
            get
            {
                return resultsMsg;
            }
        }

        [Browsable(true), Category("Appearance"), Description("Minimum value to allow to be entered into the Text property.")]
        public double MinValue
        {
            get
            {
                return minValue;
            }
            set
            {
                minValue = value;
            }
        }

        [Browsable(true), Category("Appearance"), Description("Maximum value to allow to be entered into the Text property.")]
        public double MaxValue
        {
            get
            {
                return maxValue;
            }
            set
            {
                maxValue = value;
            }
        }

        [Browsable(true), Category("Behavior"), Description("Determines if decimal values are allowed to be entered into the Text property.")]
        public bool AllowDecimalEntry
        {
            get
            {
                return bAllowDecimal;
            }
            set
            {
                bAllowDecimal = value;
            }
        }
        [Browsable(true), Category("Behavior"), Description("Determines if live text entry is limited to numeric values.")]
        public bool PreventInvalidInput
        {
            get
            {
                return bPreventInvalidInput;
            }
            set
            {
                bPreventInvalidInput = value;
            }
        }
        [Browsable(true), Category("Behavior"), Description("Determines if the SeparatorCharacter is allowed to be entered into the form.")]
        public bool AllowSeparatorChar
        {
            get
            {
                return bAllowSeparatorChar;
            }
            set
            {
                bAllowSeparatorChar = value;
            }
        }
        [Browsable(true), Category("Appearance"), Description("Character used to separate values in the numeric list.")]
        public char ListSeparationChar
        {
            get
            {
                return listSeparationChar;
            }
            set
            {
                listSeparationChar = value;
            }
        }

        public NumericTextBox()
        {
            InitializeComponent();
            setEvents();
        }

        private void setEvents()
        {
            if (!DesignMode)
            {
                KeyPress += new KeyPressEventHandler(this_KeyPress);
            }
        }

        /// <summary>
        /// Setting Handled to true suppresses the character, so here valid being true means the key
        /// is dropped and false means it is typed.
        /// </summary>
        private void this_KeyPress(object sender, KeyPressEventArgs kpe)
        {
            bool valid = false;

            // With PreventInvalidInput off, valid stays false and every key is typed.
            if (bPreventInvalidInput)
            {
                int k = (int)kpe.KeyChar;
                // Backspace is always let through so the user can delete.
                if (k == ASCII_BACKSPACE)
                {
                    valid = false;
                }
                else if (kpe.KeyChar == listSeparationChar)
                {
                    // The separator is checked before the decimal point, so if ListSeparationChar
                    // is '.' this branch decides and the decimal rules never apply.
                    if (bAllowSeparatorChar == false)
                    {
                        valid = true;
                    }
                }
                else if (k == ASCII_DECIMAL)
                {
                    // With decimals allowed, a second '.' in the same list item is dropped; with
                    // decimals off every '.' is dropped.
                    if (bAllowDecimal)
                    {
                        valid = isAlreadyDecimalInEntry();
                    }
                    else
                    {
                        valid = true;
                    }
                }
                else if (!IsNumberInRange(k, ASCII_NUMERIC_START, ASCII_NUMERIC_END))
                {
                    // Any key outside '0' to '9' that reached this point, such as a letter or a
                    // space, is dropped.
                    valid = true;
                }
            }

            //If it is not valid, handled is set to true so the character
            //is not entered into the text box
            kpe.Handled = valid;
        }


        /// <summary>
        /// Returns true if the last list item of Text already holds a '.', looking back from the
        /// end of Text rather than from the caret.
        /// </summary>
        private bool isAlreadyDecimalInEntry()
        {
            bool result = false;
            // For "1.5,2" the scan meets ',' first and returns false; for "1,2.5" it meets '.' and
            // returns true.
            for (int i = Text.Length - 1; i >= 0; i--)
            {
                char cTest = Text[i];
                if (cTest.ToString().Equals("."))
                {
                    result = true;
                    break;
                }
                else if (cTest == listSeparationChar)
                {
                    break;
                }
            }
            return result;
        }


        /// <summary>
        /// Both bounds are inclusive; the key handler passes character codes here, IsTextBoxInRange
        /// passes parsed values.
        /// </summary>
        public bool IsNumberInRange(double Val, double Min, double Max)
        {
            return (Val >= Min) && (Val <= Max);
        }

        /// <summary>
        /// Each value between separators must parse as a number; the loop stops at the first
        /// failure.
        /// </summary>
        public bool IsFieldNumeric()
        {
            bool result = true;
            if (Text != null)
            {
                // An empty Text splits into one empty string and two separators in a row give an
                // empty item, and both fail to parse.
                string[] unitVals = Text.Split(new char[] { listSeparationChar });
                foreach (string value in unitVals)
                {
                    try
                    {
                        double dVal = 0;   //this has to be initalized, if an empty string occurs
                        // NumberStyles.Any with invariant culture also takes forms the key filter
                        // blocks, such as "1e3", "-5" or "(5)", when they are pasted or set in
                        // code.
                        result = Double.TryParse(value, NumberStyles.Any, NumberFormatInfo.InvariantInfo, out dVal);
                        
                        if (result == false)
                            break;
                    }
                    catch (ArgumentException)
                    {
                        result = false;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns true only when every list value is numeric and within MinValue..MaxValue, and
        /// otherwise sets ResultsMsg.
        /// </summary>
        public bool IsTextBoxInRange()
        {
            bool result = true;
            if (IsFieldNumeric())
            {
                string[] unitVals = Text.Split(new char[] { listSeparationChar });
                foreach (string value in unitVals)
                {
                    // Parse cannot fail here because IsFieldNumeric has just parsed the same items
                    // with the same style and culture.
                    double dVal = Double.Parse(value, NumberStyles.Any, NumberFormatInfo.InvariantInfo);
                    if (!IsNumberInRange(dVal, minValue, maxValue))
                    {
                        result = false;
                        break;
                    }
                }
            }
            else
            {
                result = false;
            }
            if (!result)
            {
                // The resource string gets the display name, the minimum and the maximum as
                // arguments 0, 1 and 2.
                resultsMsg = String.Format(Translator.Lang.GetString("@NumericTextBox_KEY_1"), DisplayName, minValue, maxValue);
            }
            return result;
        }


        #region Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The component container is only disposed on an explicit Dispose, not from the
            // finalizer path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
