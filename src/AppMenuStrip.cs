/*
 * The application's main menu bar. It builds the File, Modes, Automotive, Settings and Help menus,
 * passes item clicks on through its own public events, and listens to static EventManager
 * notifications. One checked item is shared across Modes and Automotive, so choosing any item in
 * either menu unchecks the one chosen before. While a measurement runs, the mode and settings
 * items are locked and a timer moves a green box along a row of seven boxes at the right edge.
 * When no device is connected, red status text is drawn there instead. Changing the language asks
 * for confirmation, stores the choice, closes the form and starts the executable again.
 */
namespace IXVOTIX
{
   using System;
   using System.Drawing;
   using System.Drawing.Drawing2D;
   using System.Windows.Forms;

   /// <summary>
   /// Subscribers to the public events receive the clicked menu item as sender and can tell items
   /// apart by their Name, because each menu shares one handler across all its items.
   /// </summary>
   public class AppMenuStrip : MenuStrip
   {
      /// <summary>
      /// Position of the green box in the indicator, from 0 to 6. The timer advances it, and a mode
      /// switch or a new connection resets it to 0.
      /// </summary>
      private int      Index;
      /// <summary>
      /// Last connection state reported by DeviceChanged; a notice that repeats this state is
      /// ignored.
      /// </summary>
      private bool     IsDeviceConnected;
      /// <summary>
      /// Chooses what OnPaint draws at the right edge: the seven boxes when true, the red
      /// DeviceStatusText when false. Set only from DeviceChanged.
      /// </summary>
      private bool     IsIndicatorVisible;
      /// <summary>
      /// Read once from AppStrings in the constructor and never changed afterwards.
      /// </summary>
      private string   DeviceStatusText;

      private ToolStripMenuItem miFileSaveScreen;
      private ToolStripMenuItem miFileExit;
      private ToolStripMenuItem miModesOscilloscope;
      private ToolStripMenuItem miModesStream;
      private ToolStripMenuItem miModesSlowVariable;
      private ToolStripMenuItem miModesMultimeter;
      private ToolStripMenuItem miAutomotiveSparkscope;
      private ToolStripMenuItem miAutomotiveDistributor;
      private ToolStripMenuItem miAutomotiveDIS_WS;
      private ToolStripMenuItem miAutomotiveDI_COP;
      private ToolStripMenuItem miSettingsDemo;
      private ToolStripMenuItem miSettingsLanguageEnglish;
      private ToolStripMenuItem miSettingsLanguageBulgarian;
      private ToolStripMenuItem miSettingsPreferences;
      private ToolStripMenuItem miHelpHelp;
      private ToolStripMenuItem miHelpUserManual;
      private ToolStripMenuItem miHelpAbout;

      /// <summary>
      /// miCheck holds the single checked item across the Modes and Automotive menus, and
      /// miCheckLanguage holds the checked language item; the click handlers compare and swap them.
      /// </summary>
      private ToolStripMenuItem miCheck, miCheckLanguage;

      /// <summary>
      /// Windows Forms timer, so Tick runs on the UI thread and can repaint directly. It is started
      /// on measurement start and stopped on stop or fail.
      /// </summary>
      private Timer TimerIndicator;

      public event EventHandler FileClick;
      public event EventHandler ModesClick;
      public event EventHandler AutomotiveClick;
      public event EventHandler DemoClick;
      public event EventHandler PreferencesClick;
      public event EventHandler HelpClick;

      // AppMenuStrip
      public AppMenuStrip()
      {
         // TimerIndicator
         TimerIndicator          = new Timer();
         // Each tick moves the green box one position, so a full pass over the seven boxes takes
         // 700 ms.
         TimerIndicator.Interval = 100;
         TimerIndicator.Tick    += new EventHandler(TimerIndicator_Tick);

         // data
         IsDeviceConnected = false;
         DeviceStatusText  = AppStrings.MenuStripDeviceStatusText;

         // temporary initialization MenuItems
         miCheck         = new ToolStripMenuItem();
         // Placeholder instances, so neither field is null before the real items are assigned
         // further down.
         miCheckLanguage = new ToolStripMenuItem();

         // "File"
         EventHandler eventHandler = new EventHandler(FileOnClick);

         // Ctrl+G triggers Save Screen. Save Screen and Exit share FileOnClick, so FileClick
         // subscribers tell them apart by the sender's Name.
         miFileSaveScreen           = new ToolStripMenuItem(AppStrings.MenuStripFileSaveScreenText, null, eventHandler, Keys.Control|Keys.G);
         miFileSaveScreen.Name      = "miFileSaveScreen";
         miFileSaveScreen.ToolTipText = AppStrings.MenuStripFileSaveScreenTtText;

         miFileExit      = new ToolStripMenuItem(AppStrings.MenuStripFileExitText, null, eventHandler);
         miFileExit.Name = "miFileExit";
         miFileExit.ToolTipText = AppStrings.MenuStripFileExitTtText;

         ToolStripMenuItem file = new ToolStripMenuItem(AppStrings.MenuStripFileText, null, new ToolStripItem [] {miFileSaveScreen,
                                                                                                                  new ToolStripSeparator(),
                                                                                                                  miFileExit});
         // "Modes"
         eventHandler = new EventHandler(ModesOnClick);

         miModesOscilloscope           = new ToolStripMenuItem(AppStrings.MenuStripModesOscilloscopeText, null, eventHandler);
         miModesOscilloscope.Name      = "miModesOscilloscope";
         // Oscilloscope starts checked and is stored in miCheck, so the first click on any other
         // mode or automotive item unchecks it.
         miModesOscilloscope.Checked   = true;
         miModesOscilloscope.ToolTipText = AppStrings.MenuStripModesOscilloscopeTtText;
         miCheck = miModesOscilloscope;

         miModesStream                     = new ToolStripMenuItem(AppStrings.MenuStripModesStreamText, null, eventHandler);
         miModesStream.Name                = "miModesStream";
         miModesStream.ToolTipText         = AppStrings.MenuStripModesStreamTtText;

         miModesSlowVariable               = new ToolStripMenuItem(AppStrings.MenuStripModesSlowVariableText, null, eventHandler);
         miModesSlowVariable.Name          = "miModesSlowVariable";
         miModesSlowVariable.ToolTipText   = AppStrings.MenuStripModesSlowVariableTtText;

         miModesMultimeter                 = new ToolStripMenuItem(AppStrings.MenuStripModesMultimeterText, null, eventHandler);
         miModesMultimeter.Name            = "miModesMultimeter";
         miModesMultimeter.ToolTipText     = AppStrings.MenuStripModesMultimeterTtText;

         ToolStripMenuItem modes = new ToolStripMenuItem(AppStrings.MenuStripModesText, null, new ToolStripItem [] {miModesOscilloscope,
                                                                                                                    miModesStream,
                                                                                                                    miModesSlowVariable,
                                                                                                                    miModesMultimeter});
         // "Automotive"
         eventHandler = new EventHandler(AutomotiveOnClick);

         miAutomotiveSparkscope           = new ToolStripMenuItem(AppStrings.MenuStripAutomotiveSparkscopeText, null, eventHandler);
         miAutomotiveSparkscope.Name      = "miAutomotiveSparkscope";
         miAutomotiveSparkscope.ToolTipText = AppStrings.MenuStripAutomotiveSparkscopeTtText;

         miAutomotiveDistributor           = new ToolStripMenuItem(AppStrings.MenuStripAutomotiveDistributorText, null, eventHandler);
         miAutomotiveDistributor.Name      = "miAutomotiveDistributor";
         miAutomotiveDistributor.ToolTipText = AppStrings.MenuStripAutomotiveDistributorTtText;

         miAutomotiveDIS_WS           = new ToolStripMenuItem(AppStrings.MenuStripAutomotiveWastedSparkText, null, eventHandler);
         miAutomotiveDIS_WS.Name      = "miAutomotiveDIS_WS";
         miAutomotiveDIS_WS.ToolTipText = AppStrings.MenuStripAutomotiveWastedSparkTtText;

         miAutomotiveDI_COP           = new ToolStripMenuItem(AppStrings.MenuStripAutomotiveCoilOnPlugText, null, eventHandler);
         miAutomotiveDI_COP.Name      = "miAutomotiveDI_COP";
         miAutomotiveDI_COP.ToolTipText = AppStrings.MenuStripAutomotiveCoilOnPlugTtText;

         ToolStripMenuItem automotive = new ToolStripMenuItem(AppStrings.MenuStripAutomotiveText, null, new ToolStripItem [] {miAutomotiveSparkscope,
                                                                                                                               miAutomotiveDistributor,
                                                                                                                               miAutomotiveDIS_WS,
                                                                                                                               miAutomotiveDI_COP});
         // "Tools"
         ToolStripMenuItem tools = new ToolStripMenuItem(AppStrings.MenuStripToolsText, null, new ToolStripItem [] {});

         // "Settings"
         eventHandler = new EventHandler(DemoOnClick);

         // No shortcut or tooltip; its check state is toggled in DemoOnClick rather than by the
         // item itself.
         miSettingsDemo           = new ToolStripMenuItem(AppStrings.MenuStripSettingsDemoText, null, eventHandler);
         miSettingsDemo.Name      = "miSettingsDemo";

         eventHandler = new EventHandler(SettingsLanguageOnClick);

         // Language captions are fixed literals, not taken from AppStrings, so each language
         // appears under the same name whichever language is active.
         miSettingsLanguageEnglish      = new ToolStripMenuItem("English", null, eventHandler);
         miSettingsLanguageEnglish.Name = "miSettingsLanguageEnglish";

         // Checks the item that matches the current AppLanguage and records it, so clicking the
         // active language again does nothing.
         if (AppMainForm.AppLanguage == Language.English)
         {
            miSettingsLanguageEnglish.Checked = true;
            miCheckLanguage = miSettingsLanguageEnglish;
         }

         miSettingsLanguageBulgarian      = new ToolStripMenuItem("Български", null, eventHandler);
         miSettingsLanguageBulgarian.Name = "miSettingsLanguageBulgarian";

         if (AppMainForm.AppLanguage == Language.Bulgarian)
         {
            miSettingsLanguageBulgarian.Checked = true;
            miCheckLanguage = miSettingsLanguageBulgarian;
         }

         ToolStripMenuItem language = new ToolStripMenuItem(AppStrings.MenuStripSettingsLanguageText, null, new ToolStripItem [] {miSettingsLanguageEnglish,
                                                                                                                                   miSettingsLanguageBulgarian});
         eventHandler = new EventHandler(PreferencesOnClick);

         miSettingsPreferences           = new ToolStripMenuItem(AppStrings.MenuStripSettingsPreferencesText, null, eventHandler);
         miSettingsPreferences.Name      = "miSettingsPreferences";

         ToolStripMenuItem settings = new ToolStripMenuItem(AppStrings.MenuStripSettingsText, null, new ToolStripItem [] {miSettingsDemo,
                                                                                                                          new ToolStripSeparator(),
                                                                                                                          language,
                                                                                                                          miSettingsPreferences});
         // "Help"
         eventHandler = new EventHandler(HelpOnClick);

         miHelpHelp           = new ToolStripMenuItem(AppStrings.MenuStripHelpHelpText, null, eventHandler, Keys.F1);
         miHelpHelp.Name      = "miHelpHelp";

         miHelpUserManual     = new ToolStripMenuItem(AppStrings.MenuStripHelpUserManualText, null, eventHandler);
         miHelpUserManual.Name = "miHelpUserManual";

         miHelpAbout           = new ToolStripMenuItem(AppStrings.MenuStripHelpAboutText, null, eventHandler);
         miHelpAbout.Name      = "miHelpAbout";

         ToolStripMenuItem help = new ToolStripMenuItem(AppStrings.MenuStripHelpText, null, new ToolStripItem [] {miHelpHelp,
                                                                                                                   miHelpUserManual,
                                                                                                                   new ToolStripSeparator(),
                                                                                                                   miHelpAbout});
         // Assigned through ToolStripManager, so the renderer applies to every tool strip that
         // uses the manager's renderer, not only to this menu.
         ToolStripManager.Renderer = new ToolStripProfessionalRenderer(new AppProfessionalColors());

         this.Dock = DockStyle.Top;
         IsIndicatorVisible = false;
         this.AllowMerge = true;
         this.Font = new Font("MS Sans Serif", 10.0f, FontStyle.Bold);
         this.Items.Add(file);
         this.Items.Add(modes);
         this.Items.Add(automotive);
         this.Items.Add(settings);
         this.Items.Add(help);

         // These subscriptions are made on static events and are never removed in this class.
         EventManager.MainFormKeyCommand                        += new KeyEventHandler(EventManager_MainFormKeyCommand);
         EventManager.SignalManagerMeasurementStart             += new EventHandler(EventManager_SignalManagerMeasurementStart);
         EventManager.SignalManagerMeasurementStop              += new EventHandler(EventManager_SignalManagerMeasurementStop);
         EventManager.SignalManagerMeasurementFail              += new EventHandler(EventManager_SignalManagerMeasurementFail);
         EventManager.SignalManagerDeviceChanged                += new DeviceChangedEventHandler(EventManager_SignalManagerDeviceChanged);
         // Save Screen and Help buttons on every tool panel are routed through PerformClick on the
         // menu items, so FileClick and HelpClick fire with the menu item as sender, exactly as
         // for a menu click.
         EventManager.PanelToolsOscilloscopeSaveScreenClick     += new EventHandler(EventManager_PanelsToolsSaveScreenClick);
         EventManager.PanelToolsOscilloscopeHelpClick           += new EventHandler(EventManager_PanelsToolsHelpClick);
         EventManager.PanelToolsStreamSaveScreenClick           += new EventHandler(EventManager_PanelsToolsSaveScreenClick);
         EventManager.PanelToolsStreamHelpClick                 += new EventHandler(EventManager_PanelsToolsHelpClick);
         EventManager.PanelToolsSlowVariableSaveScreenClick     += new EventHandler(EventManager_PanelsToolsSaveScreenClick);
         EventManager.PanelToolsSlowVariableHelpClick           += new EventHandler(EventManager_PanelsToolsHelpClick);
         EventManager.PanelToolsMultimeterSaveScreenClick       += new EventHandler(EventManager_PanelsToolsSaveScreenClick);
         EventManager.PanelToolsMultimeterHelpClick             += new EventHandler(EventManager_PanelsToolsHelpClick);
         EventManager.PanelToolsSparkscopeSaveScreenClick       += new EventHandler(EventManager_PanelsToolsSaveScreenClick);
         EventManager.PanelToolsSparkscopeHelpClick             += new EventHandler(EventManager_PanelsToolsHelpClick);
         EventManager.PanelToolsDistributorSaveScreenClick      += new EventHandler(EventManager_PanelsToolsSaveScreenClick);
         EventManager.PanelToolsDistributorHelpClick            += new EventHandler(EventManager_PanelsToolsHelpClick);
         EventManager.PanelToolsWastedSparkSaveScreenClick      += new EventHandler(EventManager_PanelsToolsSaveScreenClick);
         EventManager.PanelToolsWastedSparkHelpClick            += new EventHandler(EventManager_PanelsToolsHelpClick);
         EventManager.PanelToolsCoilOnPlugSaveScreenClick       += new EventHandler(EventManager_PanelsToolsSaveScreenClick);
         EventManager.PanelToolsCoilOnPlugHelpClick             += new EventHandler(EventManager_PanelsToolsHelpClick);
      }

      /// <summary>
      /// Draws on top of the standard menu rendering. Box i is 12x12 at x = ClientSize.Width - 114
      /// + 15*i, y = 7. For a width of 800, the boxes start at 686, 701, … 776, and the last one
      /// ends at 788, 12 px from the edge.
      /// </summary>
      protected override void OnPaint(PaintEventArgs e)
      {
         base.OnPaint(e);

         Graphics g = e.Graphics;

         if (IsIndicatorVisible)
         {
            GraphicsPath path;
            PathGradientBrush brush;

            // Skips the box at Index so it is not painted grey; the green box is drawn by itself
            // after the loop.
            for (int i = 0; i < 7; i++)
            {
               if (i != Index)
               {
                  path = new GraphicsPath();
                  path.AddRectangle(new Rectangle(this.ClientSize.Width - 114 + i * 15, 7, 12, 12));
                  brush = new PathGradientBrush(path);
                  brush.CenterColor = Color.FromArgb(250, 250, 250);
                  brush.SurroundColors = new Color [] {Color.FromArgb(190, 190, 190)};
                  // The gradient centre sits 4 px right of and 4 px below the box's top-left
                  // corner (11 vs 7). The green box below uses the same offset, written as -110
                  // instead of -114 + 4.
                  brush.CenterPoint = new PointF(this.ClientSize.Width - 114f + i * 15f + 4f, 11f);
                  g.FillPath(brush, path);
               }
            }

            path = new GraphicsPath();
            path.AddRectangle(new Rectangle(this.ClientSize.Width - 114 + 15 * Index, 7, 12, 12));
            brush = new PathGradientBrush(path);
            brush.CenterColor = Color.FromArgb(250, 250, 250);
            brush.SurroundColors = new Color [] {Color.FromArgb(0, 160, 0)};
            brush.CenterPoint = new PointF(this.ClientSize.Width - 110f + 15f * Index, 11f);
            g.FillPath(brush, path);
         }
         else
         {
            // Right-aligns the text 20 px in from the edge. For example, text 150 px wide on an
            // 800 px strip is drawn from x = 630.
            float width = g.MeasureString(DeviceStatusText, this.Font).Width + 20;

            g.DrawString(DeviceStatusText, this.Font, Brushes.Red, this.ClientSize.Width - width, 5);
         }
      }

      /// <summary>
      /// Save Screen and Exit both come here; the handler only relays the event.
      /// </summary>
      private void FileOnClick(Object sender, EventArgs e)
      {
         if (FileClick != null)
            FileClick(sender, e);
      }

      /// <summary>
      /// Reached from any Modes item. The indicator is reset and repainted even when the already
      /// checked item is clicked, but ModesClick fires only when the selection actually changes.
      /// </summary>
      private void ModesOnClick(Object sender, EventArgs e)
      {
         ToolStripMenuItem tsmi = sender as ToolStripMenuItem;

         if (tsmi != null)
         {
            Index = 0;
            // The 120 px strip at the right covers all seven boxes, which run from 114 px to 12 px
            // in from the edge. Update repaints it at once instead of waiting for the message
            // loop.
            Invalidate(new Rectangle(this.Width - 120, 0, 120, this.Height));
            Update();

            // miCheck may currently be a Modes or an Automotive item, so this swap keeps exactly
            // one item checked across both menus.
            if (miCheck != tsmi)
            {
               miCheck.Checked = false;
               tsmi.Checked = true;
               miCheck = tsmi;

               if (ModesClick != null)
                  ModesClick(sender, e);
            }
         }
      }

      /// <summary>
      /// Works the same way as ModesOnClick and shares miCheck with it, but raises AutomotiveClick.
      /// </summary>
      private void AutomotiveOnClick(Object sender, EventArgs e)
      {
         ToolStripMenuItem tsmi = sender as ToolStripMenuItem;

         if (tsmi != null)
         {
            Index = 0;
            Invalidate(new Rectangle(this.Width - 120, 0, 120, this.Height));
            Update();

            if (miCheck != tsmi)
            {
               miCheck.Checked = false;
               tsmi.Checked = true;
               miCheck = tsmi;

               if (AutomotiveClick != null)
                  AutomotiveClick(sender, e);
            }
         }
      }

      private void DemoOnClick(Object sender, EventArgs e)
      {
         ToolStripMenuItem tsmi = sender as ToolStripMenuItem;

         if (tsmi != null)
         {
            // The check is toggled before DemoClick is raised, so a subscriber reading the
            // sender's Checked sees the new state.
            tsmi.Checked = !tsmi.Checked;

            if (DemoClick != null)
               DemoClick(sender, e);
         }
      }

      /// <summary>
      /// Forwards only when the sender is a menu item; the event carries no other state.
      /// </summary>
      private void PreferencesOnClick(Object sender, EventArgs e)
      {
         ToolStripMenuItem tsmi = sender as ToolStripMenuItem;

         if (tsmi != null)
         {
            if (PreferencesClick != null)
               PreferencesClick(sender, e);
         }
      }

      /// <summary>
      /// Does nothing if the active language is clicked again. Otherwise it asks, in the target
      /// language, whether to restart. On Cancel nothing changes, and the old item stays checked.
      /// On OK it stores the language and restarts the application. miCheckLanguage is not updated
      /// because the process is replaced.
      /// </summary>
      private void SettingsLanguageOnClick(Object sender, EventArgs e)
      {
         ToolStripMenuItem tsmi = sender as ToolStripMenuItem;

         if (tsmi != null)
         {
            if (tsmi == miCheckLanguage)
               return;

            string s;

            // Any item name other than the two known ones falls back to the English prompt, and
            // below, to English.
            switch (tsmi.Name)
            {
               case "miSettingsLanguageEnglish"  : s = "Do you want " + AppMainForm.AppName + " to close and reopen automatically with the new language settings?"; break;
               case "miSettingsLanguageBulgarian": s = "Искате ли " + AppMainForm.AppName + " да се затвори и рестартира автоматично с новите езикови настройки?"; break;
               default                           : s = "Do you want " + AppMainForm.AppName + " to close and reopen automatically with the new language settings?"; break;
            }

            if (MessageBox.Show(s, AppMainForm.AppName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
               switch (tsmi.Name)
               {
                  case "miSettingsLanguageEnglish"  : AppMainForm.AppLanguage = Language.English;   break;
                  case "miSettingsLanguageBulgarian": AppMainForm.AppLanguage = Language.Bulgarian; break;
                  default                           : AppMainForm.AppLanguage = Language.English;   break;
               }

               // Direct cast: a parent that is some other control type throws
               // InvalidCastException, while a null parent skips the Close call.
               Form form = (Form)this.Parent;

               if (form != null)
                  form.Close();

               // The executable path is read before Application.Exit, and the new instance is
               // started after Exit returns.
               string pathName = Application.ExecutablePath;
               Application.Exit();
               System.Diagnostics.Process.Start(pathName);
            }
         }
      }

      private void HelpOnClick(Object sender, EventArgs e)
      {
         if (HelpClick != null)
            HelpClick(sender, e);
      }

      /// <summary>
      /// Cycles Index through 0..6. After 6 it wraps to 0, so the green box sweeps left to right
      /// and starts over.
      /// </summary>
      private void TimerIndicator_Tick(Object sender, EventArgs e)
      {
         Index++;

         if (Index == 7)
            Index = 0;

         Invalidate(new Rectangle(this.Width - 120, 0, 120, this.Height));
         Update();
      }

      /// <summary>
      /// F1 reported by the main form clicks the Help item, which raises HelpClick with that item
      /// as sender.
      /// </summary>
      private void EventManager_MainFormKeyCommand(Object sender, KeyEventArgs e)
      {
         if (e.KeyData == Keys.F1) miHelpHelp.PerformClick();
      }

      /// <summary>
      /// Locks every mode, automotive and settings item so nothing can be switched mid-measurement.
      /// File and Help stay usable. The boxes are only visible if a device connection has set
      /// IsIndicatorVisible.
      /// </summary>
      private void EventManager_SignalManagerMeasurementStart(Object sender, EventArgs e)
      {
         miModesOscilloscope.Enabled         =
         miModesStream.Enabled               =
         miModesSlowVariable.Enabled         =
         miModesMultimeter.Enabled           =
         miAutomotiveSparkscope.Enabled      =
         miAutomotiveDistributor.Enabled     =
         miAutomotiveDIS_WS.Enabled          =
         miAutomotiveDI_COP.Enabled          =
         miSettingsDemo.Enabled              =
         miSettingsLanguageEnglish.Enabled   =
         miSettingsLanguageBulgarian.Enabled =
         miSettingsPreferences.Enabled = false;

         TimerIndicator.Start();
      }

      /// <summary>
      /// Unlocks the same items that MeasurementStart locked and stops the animation. Index is not
      /// reset, so the green box stays where it stopped.
      /// </summary>
      private void EventManager_SignalManagerMeasurementStop(Object sender, EventArgs e)
      {
         miModesOscilloscope.Enabled         =
         miModesStream.Enabled               =
         miModesSlowVariable.Enabled         =
         miModesMultimeter.Enabled           =
         miAutomotiveSparkscope.Enabled      =
         miAutomotiveDistributor.Enabled     =
         miAutomotiveDIS_WS.Enabled          =
         miAutomotiveDI_COP.Enabled          =
         miSettingsDemo.Enabled              =
         miSettingsLanguageEnglish.Enabled   =
         miSettingsLanguageBulgarian.Enabled =
         miSettingsPreferences.Enabled = true;

         TimerIndicator.Stop();
      }

      /// <summary>
      /// Treated exactly like a normal stop: the items are unlocked and the animation is halted.
      /// </summary>
      private void EventManager_SignalManagerMeasurementFail(Object sender, EventArgs e)
      {
         miModesOscilloscope.Enabled         =
         miModesStream.Enabled               =
         miModesSlowVariable.Enabled         =
         miModesMultimeter.Enabled           =
         miAutomotiveSparkscope.Enabled      =
         miAutomotiveDistributor.Enabled     =
         miAutomotiveDIS_WS.Enabled          =
         miAutomotiveDI_COP.Enabled          =
         miSettingsDemo.Enabled              =
         miSettingsLanguageEnglish.Enabled   =
         miSettingsLanguageBulgarian.Enabled =
         miSettingsPreferences.Enabled = true;

         TimerIndicator.Stop();
      }

      /// <summary>
      /// Acts only when the connection state changes. On connect the indicator restarts at box 0,
      /// and on disconnect the red status text returns.
      /// </summary>
      private void EventManager_SignalManagerDeviceChanged(Object sender, DeviceChangedEventArgs e)
      {
         if (e.IsConnected != IsDeviceConnected)
         {
            IsDeviceConnected = e.IsConnected;

            if (IsDeviceConnected)
            {
               Index = 0;
               IsIndicatorVisible = true;   
            }
            else
               IsIndicatorVisible = false;

            // The whole strip is repainted at once, because the text and the boxes take up
            // different widths at the right edge.
            Refresh();
         }
      }

      /// <summary>
      /// Shared by the Save Screen buttons of all eight tool panels.
      /// </summary>
      private void EventManager_PanelsToolsSaveScreenClick(Object sender, EventArgs e)
      {
         miFileSaveScreen.PerformClick();
      }

      /// <summary>
      /// Shared by the Help buttons of all eight tool panels.
      /// </summary>
      private void EventManager_PanelsToolsHelpClick(Object sender, EventArgs e)
      {
         miHelpHelp.PerformClick();
      }
   }

   /// <summary>
   /// Colour table for the professional renderer set in the AppMenuStrip constructor. Every colour
   /// comes from SystemColors, so the gradients follow the Windows colour scheme.
   /// </summary>
   public class AppProfessionalColors : ProfessionalColorTable
   {
      public override Color ToolStripPanelGradientBegin
      {
         get
         {
            return SystemColors.Control;
         }
      }

      public override Color ToolStripPanelGradientEnd
      {
         get
         {
            return SystemColors.ControlLightLight;
         }
      }

      /// <summary>
      /// The tool strip gradient runs from ControlLightLight through ControlLight to ControlDark.
      /// </summary>
      public override Color ToolStripGradientBegin
      {
         get
         {
            return SystemColors.ControlLightLight;
         }
      }

      public override Color ToolStripGradientMiddle
      {
         get
         {
            return SystemColors.ControlLight;
         }
      }

      public override Color ToolStripGradientEnd
      {
         get
         {
            return SystemColors.ControlDark;
         }
      }

      public override Color OverflowButtonGradientBegin
      {
         get
         {
            return SystemColors.ControlLight;
         }
      }

      public override Color OverflowButtonGradientMiddle
      {
         get
         {
            return SystemColors.Control;
         }
      }

      public override Color OverflowButtonGradientEnd
      {
         get
         {
            return SystemColors.ControlDarkDark;
         }
      }

      public override Color StatusStripGradientBegin
      {
         get
         {
            return SystemColors.Control;
         }
      }

      public override Color StatusStripGradientEnd
      {
         get
         {
            return SystemColors.ControlLightLight;
         }
      }

      /// <summary>
      /// The menu strip background fades from Control to ControlLightLight, and its border uses
      /// ControlDark.
      /// </summary>
      public override Color MenuStripGradientBegin
      {
         get
         {
            return SystemColors.Control;
         }
      }

      public override Color MenuStripGradientEnd
      {
         get
         {
            return SystemColors.ControlLightLight;
         }
      }

      public override Color MenuBorder
      {
         get
         {
            return SystemColors.ControlDark;
         }
      }
   }
}
