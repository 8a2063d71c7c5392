/*
 * Main window that loads display settings from the current user's registry, exposes them as static
 * properties for other code, and writes them back when the form closes. The constructor runs
 * AppInitialization first, so colors, line width and cursors exist before the preferences dialog
 * is seeded and the child controls are created. Menu clicks and device changes arrive through
 * events on EventManager; the constructor subscribes to them and registers this form, the signal
 * manager and the menu there. Keys caught in ProcessCmdKey are raised again as KeyCommand.
 * Accepting the preferences dialog updates the static settings, rebuilds the cursors and raises
 * PreferencesChanged.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using Microsoft.Win32;

namespace IXVOTIX
{
    public class AppMainForm : Form
    {
        // Fields
        private AppAbout AboutBox;
        /// <summary>
        /// The same dialog instance is reused on every Preferences click, so whatever it holds
        /// carries over from one opening to the next.
        /// </summary>
        private AppPreferences PreferencesBox;
        /// <summary>
        /// Shown modelessly and reused; the Visible check in the help handler keeps a second Show
        /// from being attempted while it is open.
        /// </summary>
        private AppHelp HelpBox;

        // Properties
        #region Public Properties

        /// <summary>
        /// If the device connected
        /// </summary>
        public static bool IsDeviceConnected { get; private set; }

        /// <summary>
        /// If the device is in Demo Mode
        /// </summary>
        public static bool IsDemoMode { get; private set; }

        /// <summary>
        /// Application name
        /// </summary>
        public static string AppName { get { return "BelviRex"; } }

        /// <summary>
        /// If multimeter monochrome mode
        /// </summary>
        public static bool IsMultimeterMonochrome { get; private set; }

        /// <summary>
        /// If multimeter dot mode
        /// </summary>
        public static bool IsMultimeterDotMatrix { get; private set; }

        /// <summary>
        /// Line width of the signals in pixels
        /// </summary>
        public static int LineWidth { get; private set; }

        /// <summary>
        /// Color of signals
        /// </summary>
        public static Color ColorA { get; private set; }

        /// <summary>
        /// Color of signals
        /// </summary>
        public static Color ColorB { get; private set; }

        /// <summary>
        /// Color of signals
        /// </summary>
        public static Color ColorC { get; private set; }

        /// <summary>
        /// Color of signals
        /// </summary>
        public static Color ColorD { get; private set; }

        /// <summary>
        /// Color of main controls
        /// </summary>
        public static Color ColorMain { get { return Color.FromArgb(120, 100, 160); } }

        /// <summary>
        /// Color of monochrome mode
        /// </summary>
        public static Color ColorMonochrome { get { return Color.FromArgb(30, 30, 30); } }

        /// <summary>
        /// Color of transition and Cross points
        /// </summary>
        public static Color ColorPhaseMarker { get { return Color.FromArgb(220, 0, 220); } }

        /// <summary>
        /// Cursor A (color)
        /// </summary>
        public static Cursor CursorA { get; private set; }

        /// <summary>
        /// Cursor B (color)
        /// </summary>
        public static Cursor CursorB { get; private set; }

        /// <summary>
        /// Cursor C (color)
        /// </summary>
        public static Cursor CursorC { get; private set; }

        /// <summary>
        /// Cursor D (color)
        /// </summary>
        public static Cursor CursorD { get; private set; }

        /// <summary>
        /// Cursor H (horizontal)
        /// </summary>
        public static Cursor CursorH { get { return CreateCursor(Color.FromArgb(100, 100, 100), false); } }

        /// <summary>
        /// Stored modification
        /// </summary>
        public static Modification AppModification { get; private set; }

        /// <summary>
        /// Application language
        /// </summary>
        public static Language AppLanguage { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public AppMainForm()
            : base()
        {
            // Initializing
            AppInitialization();

            // Instantiating
            AppAbout aboutBox = new AppAbout();
            AppPreferences preferencesBox = new AppPreferences();
            AppHelp helpBox = new AppHelp();
            AppSignalManager signalManager = new AppSignalManager();
            AppMenuStrip mainMenu = new AppMenuStrip();
            AppMainPanel mainPanel = new AppMainPanel();
            AppStatusBar statusBar = new AppStatusBar();

            // Only the three dialogs are kept in fields. The signal manager and menu are reached
            // through EventManager, and the panels through Controls.
            this.AboutBox = aboutBox;
            this.PreferencesBox = preferencesBox;
            this.HelpBox = helpBox;


            // Setups
            preferencesBox.ColorA = ColorA;
            // These values exist only because AppInitialization ran first. Without it the static
            // properties would still hold their type defaults: Color.Empty, a width of 0 and
            // false.
            preferencesBox.ColorB = ColorB;
            preferencesBox.ColorC = ColorC;
            preferencesBox.ColorD = ColorD;
            preferencesBox.LineWidth = LineWidth;
            preferencesBox.IsMultimeterDotMatrix = IsMultimeterDotMatrix;
            preferencesBox.IsMultimeterMonochrome = IsMultimeterMonochrome;

            // Form props
            this.Text = AppName;
            this.WindowState = FormWindowState.Maximized;
            // Resizing can never shrink the window below 980 by 580 pixels.
            this.MinimumSize = new Size(980, 580);
            this.StartPosition = FormStartPosition.CenterScreen;
            // Lets the form's key events see keystrokes before the focused child control.
            this.KeyPreview = true;
            this.Font = new Font("MS Sans Serif", 10.0f, FontStyle.Bold);
            // Loaded from an embedded resource whose name is resolved relative to the namespace of
            // the AppMainForm type.
            this.Icon = new Icon(typeof(AppMainForm), "Pictures.Car.ico");

            // Events
            EventManager.MainMenuFileClick += new EventHandler(EventManager_MainMenuFileClick);
            // The handlers are attached through the type name, so they are static subscriptions.
            // Nothing shown here removes them.
            EventManager.MainMenuPreferencesClick += new EventHandler(EventManager_MainMenuPreferencesClick);
            EventManager.MainMenuHelpClick += new EventHandler(EventManager_MainMenuHelpClick);
            EventManager.SignalManagerDeviceChanged += new DeviceChangedEventHandler(EventManager_SignalManagerDeviceChanged);

            // After these assignments, other components can reach the form, the signal manager and
            // the menu through EventManager.
            EventManager.MainForm = this;
            EventManager.SignalManager = signalManager;
            EventManager.MainMenu = mainMenu;

            // Controls
            this.Controls.Add(mainPanel);
            this.Controls.Add(statusBar);
            this.Controls.Add(mainMenu);

        }

        #endregion

        // Methods
        #region Protected Methods

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Every key listed here is consumed. It is raised as KeyCommand and true is returned,
            // so neither the focused control nor menu shortcuts see it. For example, pressing A
            // while a text box has focus types nothing.
            switch (keyData)
            {
                case Keys.F2:
                case Keys.F9:                
                case Keys.D1:
                case Keys.D2:
                case Keys.D3:
                case Keys.D4:
                case Keys.NumPad1:
                case Keys.NumPad2:
                case Keys.NumPad3:
                case Keys.NumPad4:
                case Keys.A:
                case Keys.B:
                case Keys.C:
                case Keys.D:
                case Keys.H:
                // keyData carries modifier flags, so Control+A is a different value from plain A.
                // Control with any other letter matches no case and falls through to the base
                // handling.
                case Keys.Control | Keys.A:
                case Keys.Control | Keys.B:
                case Keys.Control | Keys.C:
                case Keys.Control | Keys.D:
                case Keys.Right:
                case Keys.Left:
                case Keys.Up:
                case Keys.Down:
                case Keys.Space:
                // These combined values are the numeric equivalents of Shift with Right, Left,
                // Up and Down, because the Keys flags overlap. For example,
                // LButton|RButton|MButton|Space is 1|2|4|0x20, which is 0x27, the value of
                // Keys.Right.
                case Keys.LButton | Keys.RButton | Keys.MButton | Keys.Shift | Keys.Space:
                case Keys.LButton | Keys.MButton | Keys.Shift | Keys.Space:
                case Keys.RButton | Keys.MButton | Keys.Shift | Keys.Space:
                case Keys.Back | Keys.Shift | Keys.Space:
                // Prior and Next are the Page Up and Page Down keys.
                case Keys.Prior:
                case Keys.Next:
                case Keys.Home:
                case Keys.End:
                    // The event arguments are built from keyData, so subscribers can read both
                    // KeyCode and Modifiers.
                    OnKeyCommand(new KeyEventArgs(keyData));
                    return true;
            }

            // Escape is handled outside the switch because it needs confirmation. Either answer
            // returns true, so Escape never reaches child controls.
            if (keyData == Keys.Escape)
            {
                DialogResult result = MessageBox.Show(
                    "Application exit!",
                    "Warning",
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Warning);

                if (result == DialogResult.OK)
                {
                    // Application.Exit raises the closing events of open forms, so OnClosing still
                    // stores the settings.
                    Application.Exit();
                }

                return true;
            }

            // Any other key gets normal processing, such as menu shortcuts and dialog keys.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // The settings are written after the base method has raised the Closing event.
            base.OnClosing(e);
            
            //  Store app registry settings
            try
            {
                // The key is opened writable. On first run it does not exist yet and is created
                // below.
                RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\BelviRex", true); // WRITE
                if (key == null)
                {
                    key = Registry.CurrentUser.CreateSubKey("Software\\BelviRex");
                }
                // Modification and Language are stored as enum names, which AppInitialization
                // matches back as strings.
                key.SetValue("Modification", AppMainForm.AppModification.ToString());
                key.SetValue("Language", AppMainForm.AppLanguage.ToString());
                // Booleans are stored as 0 or 1 ints because AppInitialization casts them back
                // with (int). Colors are stored as signed ARGB ints; for example, the default
                // ColorA (70,120,255), fully opaque, is 0xFF4678FF, which is -12158721.
                key.SetValue("IsMultimeterMonochrome", Convert.ToInt32(AppMainForm.IsMultimeterMonochrome));
                key.SetValue("IsMultimeterDotMatrix", Convert.ToInt32(AppMainForm.IsMultimeterDotMatrix));
                key.SetValue("LineWidth", AppMainForm.LineWidth);
                key.SetValue("ColorA", AppMainForm.ColorA.ToArgb());
                key.SetValue("ColorB", AppMainForm.ColorB.ToArgb());
                key.SetValue("ColorC", AppMainForm.ColorC.ToArgb());
                key.SetValue("ColorD", AppMainForm.ColorD.ToArgb());

                // Any failure in this block is swallowed, so saving can never stop the window from
                // closing.
                key.Close();
            }
            catch (Exception) { }
        }

        #endregion

        // Event handlers - Private callers - Events
        #region Events

        public event KeyEventHandler KeyCommand;

        public event EventHandler PreferencesChanged;

        #region Private callers

        private void OnKeyCommand(KeyEventArgs e)
        {
            // Raising the event with no subscribers would throw a NullReferenceException, so the
            // null check skips it.
            if (KeyCommand != null)
            {
                KeyCommand(this, e);
            }
        }

        private void OnPreferencesChanged(EventArgs e)
        {
            if (PreferencesChanged != null)
            {
                PreferencesChanged(this, e);
            }
        }

        #endregion

        /// <summary>
        /// IsConnected is false only when the status is None. Only the 2Ch and 4Ch statuses change
        /// AppModification. Demo, None and any other status keep the previous value, and that value
        /// is saved at close.
        /// </summary>
        private void EventManager_SignalManagerDeviceChanged(object sender, DeviceChangedEventArgs e)
        {
            IsDeviceConnected = e.IsConnected;
            IsDemoMode = e.Status == DeviceStatus.DeviceDemo;
            switch (e.Status)
            {
                case DeviceStatus.Device2Ch:
                    AppModification = Modification.Modification2Ch;
                    break;
                case DeviceStatus.Device4Ch:
                    AppModification = Modification.Modification4Ch;
                    break;
            }
        }

        private void EventManager_MainMenuFileClick(object sender, EventArgs e)
        {
            // Senders that are not menu items are ignored. Items are told apart by their Name, so
            // these strings must match the names given to the menu items.
            ToolStripMenuItem menu = sender as ToolStripMenuItem;
            if (menu != null)
            {

                switch (menu.Name)
                {
                    case "miFileSaveScreen":

                        try
                        {
                            SaveFileDialog saveFileDialog = new SaveFileDialog();
                            saveFileDialog.DefaultExt = "png";
                            saveFileDialog.Filter = "Image file (*.png)|*.png|All files (*.*)|*.*";
                            saveFileDialog.Title = "Save screen";

                            if (saveFileDialog.ShowDialog() == DialogResult.OK)
                            {
                                // For a top-level form, Bounds is in screen coordinates. Refresh
                                // repaints first so the capture shows the current content.
                                // CopyFromScreen takes whatever is visible in that rectangle,
                                // including windows that overlap it.
                                Rectangle appRect = this.Bounds;
                                Bitmap bitmap = new Bitmap(appRect.Width, appRect.Height);
                                Graphics graphics = Graphics.FromImage(bitmap);
                                this.Refresh();
                                graphics.CopyFromScreen(new Point(appRect.X, appRect.Y), Point.Empty, appRect.Size);
                                // The image is always encoded as PNG, even when the user picks
                                // another extension under All files. A bad path or a write error
                                // lands in the catch and shows the error box.
                                bitmap.Save(saveFileDialog.FileName, System.Drawing.Imaging.ImageFormat.Png);
                            }
                        }
                        catch (Exception)
                        {
                            MessageBox.Show("File cannot be saved!",
                                "Error",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Hand);
                        }
                        break;
                    case "miFileExit":
                        // Close runs OnClosing, which stores the settings, and then Exit ends the
                        // application.
                        this.Close();
                        Application.Exit();
                        break;
                }
            }
        }

        private void EventManager_MainMenuPreferencesClick(object sender, EventArgs e)
        {
            ToolStripMenuItem menu = sender as ToolStripMenuItem;
            if (menu != null)
            {
                // The dialog is modal, and its DialogResult is read after it closes. Only OK
                // copies its values back; Modification and Language are not taken from it.
                PreferencesBox.ShowDialog();
                if (PreferencesBox.DialogResult == DialogResult.OK)
                {
                    IsMultimeterMonochrome = PreferencesBox.IsMultimeterMonochrome;
                    IsMultimeterDotMatrix = PreferencesBox.IsMultimeterDotMatrix;
                    LineWidth = PreferencesBox.LineWidth;
                    ColorA = PreferencesBox.ColorA;
                    ColorB = PreferencesBox.ColorB;
                    ColorC = PreferencesBox.ColorC;
                    ColorD = PreferencesBox.ColorD;

                    // A cursor's color is fixed when it is created, so all four are rebuilt from
                    // the new colors before subscribers are told of the change.
                    CursorA = CreateCursor(ColorA, true);
                    CursorB = CreateCursor(ColorB, true);
                    CursorC = CreateCursor(ColorC, true);
                    CursorD = CreateCursor(ColorD, true);

                    OnPreferencesChanged(new EventArgs());
                }

            }
        }

        private void EventManager_MainMenuHelpClick(object sender, EventArgs e)
        {
            ToolStripMenuItem menu = sender as ToolStripMenuItem;
            if (menu != null)
            {
                switch (menu.Name)
                {
                    case "miHelpHelp":
                        if (!HelpBox.Visible)
                        {
                            // Shown with this form as owner, so it stays above the main window
                            // without blocking it.
                            HelpBox.Show(this);
                        }
                        break;
                    case "miHelpUserManual":
                        try
                        {
                            // The PDF is opened by a relative file name through its file
                            // association, so it is looked up relative to the current working
                            // directory. A missing file or missing association throws and shows
                            // the message. The default case covers any other Language value.
                            switch (AppMainForm.AppLanguage)
                            {
                                case Language.English:
                                    System.Diagnostics.Process.Start("ixvotix-user-manual-en.pdf");
                                    break;
                                case Language.Bulgarian:
                                    System.Diagnostics.Process.Start("ixvotix-user-manual-bg.pdf");
                                    break;
                                default:
                                    System.Diagnostics.Process.Start("ixvotix-user-manual-en.pdf");
                                    break;
                            }
                        }
                        catch
                        {
                            MessageBox.Show("File not found.",
                                "Error",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Hand);
                        }
                        break;
                    case "miHelpAbout":
                        // Opened as a modal dialog, so the main window waits until it closes.
                        AboutBox.ShowDialog();
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs before any control is created and fills every static setting plus the four colored
        /// cursors.
        /// </summary>
        private void AppInitialization()
        {
            // read registry keys and setup app
            try
            {
                // The key is opened read-only; a null result means nothing has been saved yet.
                RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\BelviRex"); // READ ONLY
                if (key == null) // If this is the first time the app is used
                {
                    AppModification = Modification.Modification4Ch;
                    AppLanguage = Language.English;
                    IsMultimeterMonochrome = false;
                    IsMultimeterDotMatrix = false;
                    LineWidth = 2;
                    ColorA = Color.FromArgb(70, 120, 255);
                    ColorB = Color.FromArgb(255, 70, 70);
                    ColorC = Color.FromArgb(0, 170, 0);
                    ColorD = Color.FromArgb(220, 150, 0);
                }
                else // Apply the user's settings from the registry
                {
                    // GetValue returns null for a missing value, so ToString throws and the catch
                    // resets everything to defaults. A name that is present but unknown falls back
                    // to 4Ch or English.
                    switch (key.GetValue("Modification").ToString())
                    {
                        case "Modification2Ch":
                            AppModification = Modification.Modification2Ch;
                            break;
                        case "Modification4Ch":
                            AppModification = Modification.Modification4Ch;
                            break;
                        default:
                            AppModification = Modification.Modification4Ch;
                            break;
                    }
                    switch (key.GetValue("Language").ToString())
                    {
                        case "English":
                            AppLanguage = Language.English;
                            break;
                        case "Bulgarian":
                            AppLanguage = Language.Bulgarian;
                            break;
                        default:
                            AppLanguage = Language.English;
                            break;
                    }
                    
                    // The (int) casts require DWORD values. A value of another type throws
                    // InvalidCastException, and the catch then resets all settings, not just the
                    // bad one, overwriting anything already assigned here.
                    IsMultimeterMonochrome = Convert.ToBoolean((int)key.GetValue("IsMultimeterMonochrome"));
                    IsMultimeterDotMatrix = Convert.ToBoolean((int)key.GetValue("IsMultimeterDotMatrix"));
                    LineWidth = (int)key.GetValue("LineWidth");
                    ColorA = Color.FromArgb((int)key.GetValue("ColorA"));
                    ColorB = Color.FromArgb((int)key.GetValue("ColorB"));
                    ColorC = Color.FromArgb((int)key.GetValue("ColorC"));
                    ColorD = Color.FromArgb((int)key.GetValue("ColorD"));
                }
                key.Close();
            }
            catch (Exception) // If anything went wrong reset to defaults
            {
                // Same defaults as the first-run branch: opaque blue, red, green and orange for
                // channels A to D, with a line width of 2.
                AppModification = Modification.Modification4Ch;
                AppLanguage = Language.English;
                IsMultimeterMonochrome = false;
                IsMultimeterDotMatrix = false;
                LineWidth = 2;
                ColorA = Color.FromArgb(70, 120, 255);
                ColorB = Color.FromArgb(255, 70, 70);
                ColorC = Color.FromArgb(0, 170, 0);
                ColorD = Color.FromArgb(220, 150, 0);
            }

            // Built after both branches so the cursors always match the colors that were just
            // loaded or defaulted.
            CursorA = CreateCursor(ColorA, true);
            CursorB = CreateCursor(ColorB, true);
            CursorC = CreateCursor(ColorC, true);
            CursorD = CreateCursor(ColorD, true);
        }

        /// <summary>
        /// Draws a 16x16 double-headed arrow on a transparent bitmap. When isVertical is true, the
        /// up and down triangles are joined by a 3x4 bar at (6,6); otherwise the left and right
        /// triangles are joined by a 4x3 bar. Tips at -1 and 16 lie just past the edges, so they
        /// are clipped to the border. CursorH calls this on every read and returns a new cursor
        /// each time.
        /// </summary>
        static Cursor CreateCursor(Color color, bool isVertical)
        {
            Bitmap cursor = new Bitmap(16, 16);
            using (Graphics graphics = Graphics.FromImage(cursor))
            {
                graphics.Clear(Color.Transparent);

                Point[] top = new Point[] { new Point(3, 4), new Point(12, 4), new Point(7, -1) };
                Point[] bottom = new Point[] { new Point(4, 12), new Point(11, 12), new Point(7, 16) };
                Point[] left = new Point[] { new Point(-1, 7), new Point(4, 3), new Point(4, 11) };
                Point[] right = new Point[] { new Point(12, 3), new Point(12, 11), new Point(16, 7) };

                if (isVertical)
                {
                    graphics.FillPolygon(new SolidBrush(color), top);
                    graphics.FillRectangle(new SolidBrush(color), 6, 6, 3, 4);
                    graphics.FillPolygon(new SolidBrush(color), bottom);
                }
                else
                {
                    graphics.FillPolygon(new SolidBrush(color), left);
                    graphics.FillRectangle(new SolidBrush(color), 6, 6, 4, 3);
                    graphics.FillPolygon(new SolidBrush(color), right);
                }
            }
            return new Cursor(cursor.GetHicon());
        }

        #endregion
    }
}
