/*
 * Lets the user choose between rebooting now and rebooting later. Save closes the dialog with OK
 * and stores the choice in RebootFlag, while Cancel closes it with Cancel and does not set
 * RebootFlag.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using SytaDor.FileXfer;

namespace GalroNex.Config
{
    public partial class ConfigRebootDialog : Form
    {
        public RebootFlags RebootFlag { get; private set; }

        public ConfigRebootDialog(int protocolVersion)
        {   
            InitializeComponent();

            // Below protocol version 1, only reboot-now can be chosen, and the designer checks it
            // by default.
            if (protocolVersion >= 1)
            {
                rbRebootLater.Enabled = true;
            }
            else
            {
                rbRebootLater.Enabled = false;
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            // If neither option is checked, RebootFlag is not assigned, but reboot-now starts out
            // checked.
            if (rbRebootNow.Checked)
            {
                RebootFlag = RebootFlags.RebootNow;
            }
            else if (rbRebootLater.Checked)
            {
                RebootFlag = RebootFlags.RebootPending;
            }
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Both radio buttons use this handler, and it also fires for the button being unchecked.
        /// Because it reads the current state, the caption always ends up matching the checked
        /// option.
        /// </summary>
        private void rbReboot_CheckedChanged(object sender, EventArgs e)
        {
            if (rbRebootNow.Checked)
            {
                btnSave.Text = Translator.Lang.GetString("@ConfigRebootDialog_SaveAndRebootNow");
            }
            else if (rbRebootLater.Checked)
            {
                btnSave.Text = Translator.Lang.GetString("@ConfigRebootDialog_SaveAndRebootLater");
            }
        }
    }
}
