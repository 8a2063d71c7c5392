/*
 * Drives the main window through its menu items and checks the panels, device detection, screen
 * saving and help that follow, then the preferences and language that a closed window writes and a
 * new window reads back. AppMainFormTests builds one window into the static Form and shares it
 * across its tests, so a test that changes the mode puts it back afterwards. AppSettingsTests
 * reuse that same Form through the AppMainFormTests constructor and then close it. Each dialog is
 * answered by a handler registered with Answer before the click that opens it.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

using static IXVOTIX.Tests.TestHelpers;

namespace IXVOTIX.Tests
{
    // The main window as MainClass starts it, used as a person would through its menus.
    public class AppMainFormTests
    {
        /// <summary>
        /// Shared by every test of this class and by AppSettingsTests; the null check in the
        /// constructor keeps it to one window.
        /// </summary>
        internal static AppMainForm Form;

        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test. Clearing
        /// IXVOTIX_DEVICE on each run means a test sees no device unless it sets one.
        /// </summary>
        public AppMainFormTests()
        {
            Environment.SetEnvironmentVariable("IXVOTIX_DEVICE", null);
            if (Form != null)
                return;
            // The registry key is deleted only before the first window is built, so that window
            // starts from default settings.
            Registry.CurrentUser.DeleteSubKeyTree("Software\\" + AppMainForm.AppName, false);
            Form = new AppMainForm();
            Form.Show();
        }

        [Fact]
        public void StartShowsMenusOscilloscopePanelsAndNoDevice()
        {
            // Every listed menu item must exist on the window, looked up by name.
            foreach (string name in new[] { "miFileSaveScreen", "miFileExit", "miModesOscilloscope", "miModesStream",
                "miModesSlowVariable", "miModesMultimeter", "miAutomotiveSparkscope", "miAutomotiveDistributor",
                "miAutomotiveDIS_WS", "miAutomotiveDI_COP", "miSettingsDemo", "miSettingsLanguageEnglish",
                "miSettingsLanguageBulgarian", "miSettingsPreferences", "miHelpHelp", "miHelpUserManual", "miHelpAbout" })
                Assert.NotNull(Item(Form, name));
            // Either the 4-channel or the 2-channel oscilloscope control panel satisfies this
            // check.
            Assert.True(Find<PanelControlOscilloscope4Ch>(Form) != null || Find<PanelControlOscilloscope2Ch>(Form) != null);
            Assert.NotNull(Find<PanelToolsOscilloscope>(Form));
            Assert.NotNull(Find<PanelGraphicsOscilloscope>(Form));
            Assert.NotNull(Find<AppStatusBar>(Form));
            // Device polling every 2 s finds no device.
            Assert.True(Pump(() => !AppMainForm.IsDeviceConnected));
        }

        [Fact]
        public void DemoSwitchesToDemoPanelsAndBack()
        {
            DeviceStatus status = DeviceStatus.None;
            // status keeps the last status raised through EventManager's DeviceChanged; the
            // handler stays subscribed after the test ends.
            EventManager.SignalManagerDeviceChanged += (s, e) => status = e.Status;
            // The Demo item toggles: this click turns demo on, and the second click below turns it
            // off.
            Item(Form, "miSettingsDemo").PerformClick();
            Assert.True(Pump(() => status == DeviceStatus.DeviceDemo));
            // Demo mode also counts as a connected device.
            Assert.True(AppMainForm.IsDemoMode && AppMainForm.IsDeviceConnected);
            Assert.NotNull(Find<PanelControlOscilloscopeDemo>(Form));
            Assert.NotNull(Find<PanelGraphicsOscilloscopeDemo>(Form));
            Item(Form, "miSettingsDemo").PerformClick();
            Assert.True(Pump(() => status == DeviceStatus.None));
            // After leaving demo, only the demo control panel's absence is checked.
            Assert.Null(Find<PanelControlOscilloscopeDemo>(Form));
        }

        [Fact]
        public void DeviceIsDetectedAndAboutShowsItsId()
        {
            // With the value 2, the window must detect a 2-channel device, as the next two
            // assertions require.
            Environment.SetEnvironmentVariable("IXVOTIX_DEVICE", "2");
            Assert.True(Pump(() => AppMainForm.IsDeviceConnected));
            Assert.Equal(Modification.Modification2Ch, AppMainForm.AppModification);
            Assert.NotNull(Find<PanelControlOscilloscope2Ch>(Form));
            // The About box is a private field, so it is read by reflection.
            Form about = (Form)typeof(AppMainForm).GetField("AboutBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
            // The texts of all the About box's controls are joined, and somewhere in them the ID
            // must appear as 0002 followed by three groups of four upper-case hex digits.
            Assert.Matches(@"0002-[0-9A-F]{4}-[0-9A-F]{4}-[0-9A-F]{4}", string.Join(" ", about.Controls.Cast<Control>().Select(c => c.Text)));
            // Not reached if an assertion above fails; the constructor clears the variable before
            // the next test anyway.
            Environment.SetEnvironmentVariable("IXVOTIX_DEVICE", null);
        }

        [Fact]
        public void SaveScreenWritesPngOfTheWindowOrSaysItCannot()
        {
            // A fresh random folder keeps runs from seeing each other's files.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            // missing lies under a folder that is never created, so saving there has to fail.
            string file = Path.Combine(folder, "screen.png"), missing = Path.Combine(folder, "none", "screen.png");

            AnswerSaveDialog(file);
            Item(Form, "miFileSaveScreen").PerformClick();
            using (Image png = Image.FromFile(file))
            {
                Assert.Equal(ImageFormat.Png.Guid, png.RawFormat.Guid);
                // The image matches the window's outer Size, not its ClientSize.
                Assert.Equal(Form.Size, png.Size);
            }

            string message = null;
            AnswerSaveDialog(missing);
            // The message box's text is captured before it is closed with OK.
            Answer("MessageBoxForm", f => { message = (string)Get(f, "msgbox_text"); f.DialogResult = DialogResult.OK; });
            Item(Form, "miFileSaveScreen").PerformClick();
            Assert.Equal("File cannot be saved!", message);
            // A failed save leaves no file behind.
            Assert.False(File.Exists(missing));
            Directory.Delete(folder, true);
        }

        // Types the name into Mono's save dialog and presses its Save button.
        static void AnswerSaveDialog(string fileName)
        {
            Answer("DialogForm", f =>
            {
                // The dialog form's owner field holds the file dialog whose file name box and Save
                // button are driven.
                object dialog = Get(f, "owner");
                ((ComboBox)Get(dialog, "fileNameComboBox")).Text = fileName;
                ((Button)Get(dialog, "openSaveButton")).PerformClick();
            });
        }

        [Fact]
        public void HelpOpensOnThePageOfTheCurrentMode()
        {
            Item(Form, "miModesMultimeter").PerformClick();
            Item(Form, "miHelpHelp").PerformClick();
            Form help = (Form)Get(Form, "HelpBox");
            Assert.True(help.Visible);
            // Help chooses its draw handler by the current mode; with Multimeter chosen and
            // English active, the handler method is HelpMultimeter_en.
            Assert.Equal("HelpMultimeter_en", ((Delegate)Get(help, "DrawHandler")).Method.Name);
            help.Close();
            // Puts the shared window back in Oscilloscope mode for the tests that follow.
            Item(Form, "miModesOscilloscope").PerformClick();
        }
    }

    // Preferences, language and the settings saved on exit, in a process of their own as they end the window.
    public class AppSettingsTests
    {
        [Fact]
        public void PreferencesOkAppliesAndSettingsComeBackAtNextStart()
        {
            // Makes sure the shared Form exists even when this class runs before AppMainFormTests.
            new AppMainFormTests();
            bool changed = false;
            EventManager.MainFormPreferencesChanged += (s, e) => changed = true;
            Answer(nameof(AppPreferences), f =>
            {
                // The preferences box is filled through its properties and accepted, as a user
                // pressing OK would.
                AppPreferences box = (AppPreferences)f;
                box.LineWidth = 4;
                box.ColorA = Color.FromArgb(255, 1, 2, 3);
                box.IsMultimeterDotMatrix = true;
                box.AcceptButton.PerformClick();
            });
            Item(AppMainFormTests.Form, "miSettingsPreferences").PerformClick();
            Assert.True(changed);
            Assert.Equal(4, AppMainForm.LineWidth);
            Assert.Equal(Color.FromArgb(255, 1, 2, 3).ToArgb(), AppMainForm.ColorA.ToArgb());
            Assert.True(AppMainForm.IsMultimeterDotMatrix);

            // Exit writes the settings; the next start reads them.
            AppMainFormTests.Form.Close();
            // LineWidth is set back to 2 by reflection, so a 4 after the next constructor can only
            // come from the saved settings.
            typeof(AppMainForm).GetProperty("LineWidth").SetValue(null, 2);
            new AppMainForm();
            Assert.Equal(4, AppMainForm.LineWidth);
            // Removes the saved settings so later windows start from defaults.
            Registry.CurrentUser.DeleteSubKeyTree("Software\\" + AppMainForm.AppName, false);
        }

        [Fact]
        public void LanguageCancelKeepsItAndChosenLanguageComesBackAtNextStart()
        {
            // The OK branch ends the program and starts a new one, so only Cancel is taken here.
            Registry.CurrentUser.DeleteSubKeyTree("Software\\" + AppMainForm.AppName, false);
            AppMainForm form = new AppMainForm();
            form.Show();
            string prompt = null;
            // Cancel declines the switch; the prompt text is kept to check its language.
            Answer("MessageBoxForm", f => { prompt = (string)Get(f, "msgbox_text"); f.DialogResult = DialogResult.Cancel; });
            Item(form, "miSettingsLanguageBulgarian").PerformClick();
            // The prompt is expected in Bulgarian, the language being chosen, not in the current
            // English.
            Assert.StartsWith("Искате ли", prompt);
            Assert.Equal(Language.English, AppMainForm.AppLanguage);
            Assert.True(Item(form, "miSettingsLanguageEnglish").Checked);
            Assert.False(Item(form, "miSettingsLanguageBulgarian").Checked);

            // What OK sets is saved when the window closes; the next start reads it.
            AppMainForm.AppLanguage = Language.Bulgarian;
            // Closing saves Bulgarian, the value set just above.
            form.Close();
            // Resetting the value in memory means the next constructor can only get Bulgarian from
            // the saved settings.
            AppMainForm.AppLanguage = Language.English;
            form = new AppMainForm();
            Assert.Equal(Language.Bulgarian, AppMainForm.AppLanguage);
            // Menu texts follow the language read at start.
            Assert.Equal("Запис екран...", Item(form, "miFileSaveScreen").Text);
            Assert.True(Item(form, "miSettingsLanguageBulgarian").Checked);
            AppMainForm.AppLanguage = Language.English;
            // Both values are reset so later tests start in English with no saved settings.
            Registry.CurrentUser.DeleteSubKeyTree("Software\\" + AppMainForm.AppName, false);
        }
    }
}
