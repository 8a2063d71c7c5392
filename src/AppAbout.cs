using System;
using System.Drawing;
using System.Windows.Forms;

// Class that contains About dialog box for IXVOTIX Software for Windows
namespace IXVOTIX
  {
  public class AppAbout : Form
    {
    // Member controls
    private Label LabelDeviceNumber;

    // Basic constructor for this class
    public AppAbout()
      {
      // Create controls
      PictureBox pbPicture = new PictureBox();
      LinkLabel llWebLink = new LinkLabel();
      // The device ID label is a member so the device change handler can rewrite its text after
      // construction.
      LabelDeviceNumber = new Label();
      Button btnOk = new Button();

      // Setup picture control
      pbPicture.Image = new Bitmap(typeof(AppAbout), "Pictures.Car96.png");
      pbPicture.ClientSize = new Size(96, 96);
      pbPicture.Location = new Point(20, 16);

      // Setup link label control
      llWebLink.Text = "www.scopetools.example";
      llWebLink.Location = new Point(15, 150);
      llWebLink.AutoSize = true;
      llWebLink.TabIndex = 2;
      llWebLink.LinkClicked += new LinkLabelLinkClickedEventHandler(linkLabel_LinkClicked);

      // Setup display label control
      LabelDeviceNumber.Text = AppStrings.AboutBoxIdText;
      LabelDeviceNumber.TextAlign = ContentAlignment.MiddleLeft;
      LabelDeviceNumber.Size = new Size(216, 16);
      LabelDeviceNumber.Location = new Point(24, 192);

      // Setup OK button control
      btnOk.Text = "OK";
      btnOk.Size = new Size(80, 24);
      btnOk.Location = new Point(248, 186);
      // Tab index 0 gives the OK button first focus, ahead of the link label at tab index 2.
      btnOk.TabIndex = 0;
      // Setting DialogResult lets the button close the modal dialog without a click handler.
      btnOk.DialogResult = DialogResult.OK;

      // Setup basic attributes for this form
      Text = AppStrings.AboutBoxText;
      MaximizeBox = false;
      MinimizeBox = false;
      FormBorderStyle = FormBorderStyle.FixedDialog;
      // Fixed 350 by 220 client area, which the hard-coded coordinates of the controls and painted
      // lines assume.
      ClientSize = new Size(350, 220);
      StartPosition = FormStartPosition.CenterParent;
      ShowInTaskbar = false;
      AcceptButton = btnOk;

      // Attach static event handlers
      EventManager.SignalManagerDeviceChanged += new DeviceChangedEventHandler(EventManager_SignalManagerDeviceChanged);

      // Add child controls into client window
      Controls.Add(pbPicture);
      Controls.Add(llWebLink);
      Controls.Add(LabelDeviceNumber);
      Controls.Add(btnOk);
      }

    // Protected method to draw dialog box background elements
    protected override void OnPaint(PaintEventArgs e)
      {
      // Get Graphics device context
      Graphics g = e.Graphics;

      // Create fonts and brushes
      Font fontAppName = new Font("MS Sans Serif", 12, FontStyle.Bold);
      // Fonts are created anew on every paint and are not disposed.
      Font fontVersion = new Font("MS Sans Serif", 8, FontStyle.Bold);
      Brush txtBrush = SystemBrushes.ControlText;

      // Draw dialog text strings
      g.DrawString(AppMainForm.AppName + "™", fontAppName, txtBrush, 150, 30);
      // The version number is fixed here rather than read from the assembly.
      g.DrawString(AppStrings.AboutBoxVersionText + " 2.4", fontVersion, txtBrush, 174, 70);
      g.DrawString("Copyright © 2024 " + AppStrings.AboutBoxCopyrightText, Font, txtBrush, 15, 130);

      // Draw separation lines
      g.DrawLine(SystemPens.ControlDark, 15, 173, 335, 173);
      // A dark line with a light line one pixel below it gives the etched separator look.
      g.DrawLine(SystemPens.ControlLightLight, 15, 174, 335, 174);
      }

    // Private event handler to detect device changes
    private void EventManager_SignalManagerDeviceChanged(object sender, DeviceChangedEventArgs e)
      {
      // CTU exists?
      if (e.Number != 0)
        {
        // Split 64-bit device number to show 16-bit quads
        ushort w3 = (ushort)(e.Number >> 48);
        // Each cast to ushort keeps only the low 16 bits of the shifted value, so for example
        // 0x0123456789ABCDEF shows as 0123-4567-89AB-CDEF.
        ushort w2 = (ushort)(e.Number >> 32);
        ushort w1 = (ushort)(e.Number >> 16);
        ushort w0 = (ushort)e.Number;

        // Set this label to show device number
        LabelDeviceNumber.Text = "Device ID:   " + String.Format("{0:X4}-{1:X4}-{2:X4}-{3:X4}", w3, w2, w1, w0);
        }
      else
        {
        // Set this label to show that no CTU exists
        LabelDeviceNumber.Text = "Device ID:   ";
        }
      }

    // Private link label method to launch web page
    private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
      {
      // Cast the sender object it's true type
      LinkLabel llTemp = sender as LinkLabel;

      // Did cast operation succeed?
      if (llTemp != null)
        {
        // Process.Start opens the link text through the shell, and any failure to launch is
        // swallowed so a click never raises an error.
        try
          {
          // Set visited link
          llTemp.LinkVisited = true;

          // Navigate to web page
          System.Diagnostics.Process.Start(llTemp.Text);
          }
        // Otherwise, eat exception
        catch (Exception)
          {
          // Something wrong happened, ignore it
          }
        }
      }
    }
  }
