using System.Drawing;
using System.Windows.Forms;

namespace GalroNex.General {
    /// <summary>
    /// Extension methods the screens share. A form's warning is shown in a bar docked at the top of
    /// the form, which is made the first time a warning is set.
    /// </summary>
    public static class ControlExtentions {
        private const string WARNING_BAR_NAME = "lblFormWarning";

        /// <summary>
        /// Shows warningText in the form's warning bar. isVisible false keeps the text but hides the
        /// bar.
        /// </summary>
        public static void SetWarningValue(this Form form, string warningText, bool isVisible) {
            if (form.IsDisposed)
                return;

            Label warningBar = GetWarningBar(form, true);
            warningBar.Text = warningText;
            warningBar.Visible = isVisible;
        }

        /// <summary>
        /// Empties and hides the form's warning bar, if the form has one.
        /// </summary>
        public static void ClearWarningValue(this Form form) {
            if (form.IsDisposed)
                return;

            Label warningBar = GetWarningBar(form, false);
            if (warningBar != null) {
                warningBar.Text = string.Empty;
                warningBar.Visible = false;
            }
        }

        /// <summary>
        /// Tells the user in the form's warning bar that the site has a reboot pending, so the form
        /// cannot change its settings now. Can be called from any thread.
        /// </summary>
        public static void ShowRebootPendingWarning(this Form form) {
            if (form.IsDisposed)
                return;

            if (form.InvokeRequired) {
                form.BeginInvoke(new MethodInvoker(() => form.ShowRebootPendingWarning()));
                return;
            }

            form.SetWarningValue(Translator.Lang.GetString("@NAK_RebootPending_Body"), true);
        }

        /// <summary>
        /// Makes the input controls in control (and their children) read-only or editable again:
        /// text boxes, grids and up-downs get ReadOnly, check boxes and radio buttons stop
        /// toggling, combo boxes and date pickers are disabled. Buttons and lists are left alone,
        /// so the caller decides which commands stay available.
        /// </summary>
        public static void SetReadOnly(this Control control, bool isReadOnly) {
            foreach (Control child in control.Controls) {
                if (child is TextBoxBase)
                    ((TextBoxBase)child).ReadOnly = isReadOnly;
                else if (child is DataGridView)
                    ((DataGridView)child).ReadOnly = isReadOnly;
                else if (child is UpDownBase)
                    ((UpDownBase)child).ReadOnly = isReadOnly;
                else if (child is CheckBox)
                    ((CheckBox)child).AutoCheck = !isReadOnly;
                else if (child is RadioButton)
                    ((RadioButton)child).AutoCheck = !isReadOnly;
                else if (child is ComboBox || child is DateTimePicker)
                    child.Enabled = !isReadOnly;

                child.SetReadOnly(isReadOnly);
            }
        }

        /// <summary>
        /// The bar is added last, so it is docked first and sits above every other docked control.
        /// </summary>
        private static Label GetWarningBar(Form form, bool create) {
            Label warningBar = form.Controls[WARNING_BAR_NAME] as Label;
            if (warningBar == null && create) {
                warningBar = new Label();
                warningBar.Name = WARNING_BAR_NAME;
                warningBar.AutoSize = true;
                warningBar.Dock = DockStyle.Top;
                warningBar.Padding = new Padding(4);
                warningBar.BackColor = Color.Khaki;
                warningBar.ForeColor = Color.Black;
                warningBar.Visible = false;
                form.Controls.Add(warningBar);
            }
            return warningBar;
        }
    }
}
