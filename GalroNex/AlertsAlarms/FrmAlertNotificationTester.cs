using SytaDor;
using SytaDor.AlertsAlarms;
using SytaDor.smtp;
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SytaDor.Connections;

namespace GalroNex.AlertsAlarms
{
  public partial class FrmAlertNotificationTester : Form
  {
    // Used to build the alert when sent to EMP
    private NtiFaultNotificationGroup notificationGroup;

    // Used to send alert notification test.
    private SytaDor.Connections.NtiNetConnection c;

    public FrmAlertNotificationTester(SytaDor.Connections.NtiNetConnection c,
                                      NtiFaultNotificationGroup notificationGroup)
    {
      InitializeComponent();
      this.c = c;
      // Subscribed before Shown calls Start, so a test response that follows the ack right away is
      // not missed. FormClosing removes this handler.
      c.Con.NnmReceived += new SytaDor.Connections.NnmHandler(c_NnmReceived);
      this.notificationGroup = notificationGroup;

      // Wraps the group's current prefix in the localized format before Start builds the request
      // from this group, so the test mail carries the marked subject.
      this.notificationGroup.EmailSubjectPrefix = string.Format(Translator.Lang.GetString("@FrmAlertNotificationTester_KEY_14"), this.notificationGroup.EmailSubjectPrefix);
    }

    // (void; Asynchronous) Event handler for NnmReceived. If received a NnmAlertNotificationTestResponse,
    // display data to UI. This is a CALLBACK method and will be called on another thread than the thread 
    // UI is running on.
    void c_NnmReceived(object sender, NtiNetMsg msg)
    {
      if (msg is NnmAlertNotificationTestResponse)
      {
        NnmAlertNotificationTestResponse testResp = msg as NnmAlertNotificationTestResponse;
        // Runs on the connection's thread. HandleTestResponse and DisableForm queue their work to
        // the UI thread with BeginInvoke.
        HandleTestResponse(testResp);

        // Only restores the cursor. The animation keeps running in whatever mode the response set,
        // until the form closes.
        DisableForm(false);
      }
    }

    // Handle test response thread safe.
    private void HandleTestResponse(NnmAlertNotificationTestResponse testResp)
    {
      if (InvokeRequired)
      {
        MethodInvoker method = () => HandleTestResponse(testResp);
        BeginInvoke(method);
      }
      else
      {
        if (testResp != null)
        {
          SetStatusFromFailureType(testResp.FailureType);

          // Set log.
          this.rtbEmailLog.Text = testResp.EmailLog;
          this.progressAnimator.AnimationMode = PROGRESS_ANIMATION_CONTROL_MODES.ALTERNATE;
        }
      }
    }

    // Update status label and animation control from the failure type.
    private void SetStatusFromFailureType(NtiSmtpFailureTypes failureType)
    {
      StringBuilder sb = new StringBuilder();

      switch (failureType)
      {
        case NtiSmtpFailureTypes.NONE:
          sb.Append(Translator.Lang.GetString("@FrmAlertNotificationTester_KEY_1"));
          break;
        case NtiSmtpFailureTypes.SSL_CONN_FAILED:
          sb.Append(Translator.Lang.GetString("@FrmAlertNotificationTester_KEY_2"));
          break;
        case NtiSmtpFailureTypes.ADDRESS_FAILED:
          sb.Append(Translator.Lang.GetString("@FrmAlertNotificationTester_KEY_3"));
          break;
        case NtiSmtpFailureTypes.SEND_FAILED:
          sb.Append(Translator.Lang.GetString("@FrmAlertNotificationTester_KEY_4"));
          break;
        case NtiSmtpFailureTypes.MailboxBusy:
          sb.Append(Translator.Lang.GetString("@FrmAlertNotificationTester_KEY_5"));
          break;
        case NtiSmtpFailureTypes.MailboxUnavailable:
          sb.Append(Translator.Lang.GetString("@FrmAlertNotificationTester_KEY_6"));
          break;
        case NtiSmtpFailureTypes.PickupFolderCorrupt:
          sb.Append(Translator.Lang.GetString("@FrmAlertNotificationTester_KEY_7"));
          break;
        case NtiSmtpFailureTypes.RecipientNotSet:
          sb.Append(Translator.Lang.GetString("@FrmAlertNotificationTester_KEY_8"));
          break;
        case NtiSmtpFailureTypes.NO_CONFIGURATION:
          sb.Append(Translator.Lang.GetString("@FrmAlertNotificationTester_KEY_9"));
          break;
      }

      // Any value other than None blinks, including a failure type that no case above lists, which
      // also leaves the status empty.
      if (failureType == NtiSmtpFailureTypes.NONE)
      {
        this.progressAnimator.AnimationMode = PROGRESS_ANIMATION_CONTROL_MODES.ALTERNATE;
      }
      else
      {
        this.progressAnimator.AnimationMode = PROGRESS_ANIMATION_CONTROL_MODES.BLINK;
      }
      UpdateStatus(sb.ToString());
    }

    // (Event Handler) On Form Load. Do Nothing.
    private void FrmAlertNotificationTester_Load(object sender, EventArgs e)
    {
    }

    // (Event Handler) On Form Shown. Starts Working.
    private void FrmAlertNotificationTester_Shown(object sender, EventArgs e)
    {
      Start();
    }

    // Sends the test request and waits for its acknowledgement.
    private void Start()
    {
      // If there is no connection or group, nothing is sent: the status stays empty and the
      // animation never starts.
      if (this.c.Con != null && this.notificationGroup != null)
      {
        UpdateStatus(Translator.Lang.GetString("@FrmAlertNotificationTester_KEY_10"));
        DisableForm(true);

        // Send NnmAlertNotificationTestRequest and receive NnmAck.
        NnmTrans trans = new NnmTrans(c.Con);
        NnmAlertNotificationTestRequest msg = new NnmAlertNotificationTestRequest(notificationGroup);

        // Called from Shown on the UI thread, so the form does not respond until SendWait returns.
        NtiNetMsg resp = trans.SendWait(msg);
        // A null reply and a reply other than an ack get different messages. Both restore the
        // cursor, and the animation then blinks.
        if (resp != null)
        {
          if (!(resp is NnmAck))
          {
            ShowError(Translator.Lang.GetString("@FrmAlertNotificationTester_KEY_11"));
            DisableForm(false);
          }
          else
          {
            // Waiting for test response.
            UpdateStatus(Translator.Lang.GetString("@FrmAlertNotificationTester_KEY_12"));
          }
        }
        else
        {
          ShowError(Translator.Lang.GetString("@FrmAlertNotificationTester_KEY_13"));
          DisableForm(false);
        }
      }
    }

    // Disable form. UI thread safe.
    private void DisableForm(bool isDisabled)
    {
      if (InvokeRequired)
      {
        MethodInvoker method = () => DisableForm(isDisabled);
        BeginInvoke(method);
      }
      else
      {
        if (isDisabled)
        {
          // The animation is started only here. DisableForm(false) does not stop it; only
          // FormClosing does.
          this.progressAnimator.StartAnimation();
          this.Cursor = Cursors.WaitCursor;
        }
        else
        {
          this.Cursor = Cursors.Default;
        }
      }
    }

    // Show error. UI thread safe.
    private void ShowError(string errorMsg)
    {
      if (InvokeRequired)
      {
        MethodInvoker method = () => ShowError(errorMsg);
        BeginInvoke(method);
      }
      else
      {
        this.progressAnimator.AnimationMode = PROGRESS_ANIMATION_CONTROL_MODES.BLINK;
        UpdateStatus(errorMsg);
      }
    }

    // Update the status textbox. UI thread safe.
    private void UpdateStatus(string status)
    {
      if (InvokeRequired)
      {
        MethodInvoker method = () => UpdateStatus(status);
        BeginInvoke(method);
      }
      else
      {
        lblStatus.Text = status;
      }
    }

    // (Event Handler) On cancel button click. Closes the form.
    private void btnCancel_Click(object sender, EventArgs e)
    {
      DisableForm(false);
      Close();
    }

    // (Event Handler) On Form Closing. Stop animation and detach the message handler.
    private void FrmAlertNotificationTester_FormClosing(object sender, FormClosingEventArgs e)
    {
      this.progressAnimator.StopAnimation();
      if (this.c != null && this.c.Con != null)
      {
        // A new delegate for the same target and method is equal to the one added, so this removes
        // the subscription made in the constructor.
        this.c.Con.NnmReceived -= new SytaDor.Connections.NnmHandler(c_NnmReceived);
      }
    }
  }
}
