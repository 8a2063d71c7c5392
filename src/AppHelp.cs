/*
 * Shows a help window that paints usage instructions for the current mode, in English or
 * Bulgarian, onto one large picture box instead of using text controls. The constructor builds the
 * shared fonts, the brush and six embedded help bitmaps, picks a starting page and subscribes one
 * handler to the main-menu click events raised through EventManager. That handler maps the clicked
 * item's Name, together with AppMainForm.AppLanguage, to one drawing method, stores it in the
 * DrawHandler delegate and forces a repaint. The Paint handler then calls whatever method is
 * stored, and each painter lays out its text by hand from a fixed left margin and a line height
 * measured during that paint pass. Closing the window only hides it, so the instance keeps its
 * resources and its selected page between showings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IXVOTIX
{
    /// <summary>
    /// Application Help form
    /// </summary>
    public class AppHelp : Form
    {
        //---------------------------------------------
        // Private objects

        // delegate defined in order to implemennt external method invoking
        private delegate void DrawHelp(Graphics g); // draw help text
        //
        private Font FontTitle;                     // help text title font
        /// <summary>
        /// Body font for every paragraph. Each painter also measures one line of it to get DeltaY,
        /// the vertical step for all of its layout, so changing this size moves every line and
        /// block on every page together.
        /// </summary>
        private Font FontText;                      // general help text font
        /// <summary>
        /// Used for section headings and for the CAUTION, NOTE and model-label prefixes. The
        /// prefixes are measured in this same font, so the regular text drawn after a prefix starts
        /// exactly where the bold prefix ends.
        /// </summary>
        private Font FontTextBold;                  // bold pieces of help text font
        //
        private SolidBrush BrushText;               // text brush
        //
        private PictureBox pbHelp;                  // picture box control where the help text is presented

        // drawing handles
        private DrawHelp DrawHandler;

        // help images
        Bitmap BmpDistributor_en;
        /// <summary>
        /// Each connection picture is drawn at its own pixel size, so its height directly decides
        /// how far the notes painted beneath it are pushed down the page.
        /// </summary>
        Bitmap BmpDistributor_bg;
        Bitmap BmpWastedSpark_en;
        /// <summary>
        /// The English and Bulgarian pictures are separate resources because each painter draws
        /// only the bitmap for its own language.
        /// </summary>
        Bitmap BmpWastedSpark_bg;
        Bitmap BmpCoilOnPlug_en;
        /// <summary>
        /// All six bitmaps are created in the constructor and kept in fields, so painting never
        /// reloads them from resources.
        /// </summary>
        Bitmap BmpCoilOnPlug_bg;

        /// <summary>
        /// Public constructor
        /// </summary>
        public AppHelp()
        {
            // Created before anything else because the form's ClientSize later reads pbHelp.Width,
            // and every painter reads that same width to centre its title.
            pbHelp = new PictureBox();

            // set title font
            string fName = "Arial";
            // Sizes are in points, so the pixel height of a line, and with it DeltaY, depends on
            // the resolution of the Graphics used at paint time rather than on a fixed pixel
            // count.
            float tSize = 16, fSize = 12;
            // The three fonts are kept in fields so every paint pass reuses them instead of
            // creating new Font objects on each repaint.
            FontTitle = new Font(fName, tSize, FontStyle.Bold);
            FontText = new Font(fName, fSize);
            FontTextBold = new Font(fName, fSize, FontStyle.Bold);

            //
            BrushText = new SolidBrush(Color.FromArgb(50, 50, 50));

            // load help images
            BmpDistributor_en = new Bitmap(typeof(AppHelp), "Pictures.Distributor_en.png");
            // The Bitmap constructor that takes a type looks the name up as an embedded resource
            // in that type's assembly, prefixed by the type's namespace. If any of the six images
            // is not embedded under that name, the constructor throws and the form cannot be
            // built.
            BmpDistributor_bg = new Bitmap(typeof(AppHelp), "Pictures.Distributor_bg.png");
            BmpWastedSpark_en = new Bitmap(typeof(AppHelp), "Pictures.WastedSpark_en.png");
            BmpWastedSpark_bg = new Bitmap(typeof(AppHelp), "Pictures.WastedSpark_bg.png");
            BmpCoilOnPlug_en = new Bitmap(typeof(AppHelp), "Pictures.CoilOnPlug_en.png");
            BmpCoilOnPlug_bg = new Bitmap(typeof(AppHelp), "Pictures.CoilOnPlug_bg.png");
            
            // set default help mode
            switch (AppMainForm.AppLanguage)
            {
                // Starting page, shown before any menu click: the Oscilloscope help in the
                // language current at construction time.
                case Language.English:
                    DrawHandler = HelpOscilloscope_en;
                    break;
                case Language.Bulgarian:
                    DrawHandler = HelpOscilloscope_bg;
                    break;
                // Any language value other than the two listed falls back to English, so
                // DrawHandler is always assigned; pbHelp_Paint calls it without a null check.
                default:
                    DrawHandler = HelpOscilloscope_en;
                    break;
            }

            // picture box
            pbHelp.BackColor = Color.White;
            // No border, so the drawn page blends into the white form background and the
            // coordinates used by the painters start at the control's very edge.
            pbHelp.BorderStyle = BorderStyle.None;
            // set large size for the picture box control, in order to display all the help info
            pbHelp.Size = new Size(1000, 1000);
            // Placed at the top-left of the client area. With AutoScroll on, the form derives its
            // scroll range from the bounds of this single child control.
            pbHelp.Location = new Point(0, 0);
            // Painting is the only place content appears. The picture box holds no Image, so the
            // whole page is redrawn through DrawHandler on every invalidation, including those
            // caused by scrolling.
            pbHelp.Paint += new PaintEventHandler(pbHelp_Paint);

            // setup form
            this.BackColor = Color.White;
            // The window caption is set only here, from AppStrings, while the page painters are
            // chosen again on each menu click.
            this.Text = AppStrings.HelpBoxTitleText;
            
            // form other settings
            this.ShowInTaskbar = false;
            // Minimize and maximize are removed, so the size set below is the one the user works
            // with; only the scroll bar reveals more of the page.
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            // Client width equals the picture box width, so no horizontal scrolling is needed. The
            // 600-pixel height is smaller than the 1000-pixel box, which is what makes AutoScroll
            // show a vertical scroll bar.
            this.ClientSize = new Size(pbHelp.Width, 600); // the rest of the help is reached by scrolling
            this.ShowIcon = false;
            // The scroll range comes from the bounds of the child controls, and pbHelp is the only
            // child.
            this.AutoScroll = true;

            // Register event handler for Main Menu item click events
            EventManager.MainMenuModesClick += EventManager_MainMenuClick;
            // Both the Modes and the Automotive menu events go to the same handler, which tells
            // the items apart by their Name. The subscription is made once and kept, because the
            // form only hides instead of closing.
            EventManager.MainMenuAutomotiveClick += EventManager_MainMenuClick;

            // Added last, so its size, position, colours and Paint subscription are all in place
            // before it becomes part of the form.
            this.Controls.Add(pbHelp);
        }

        /// <summary>
        /// Hides the form instead of closing it
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // The base call raises the Closing event for any subscribers first. Cancel is then
            // forced to true whatever they set, so the close box never disposes the form, and the
            // fonts, bitmaps and selected page survive for the next showing.
            base.OnClosing(e);

            // hide
            this.Visible = false;

            // cancel closing
            e.Cancel = true;
        }

        /// <summary>
        /// Help picture box paint handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pbHelp_Paint(Object sender, PaintEventArgs e)
        {
            // Runs on every repaint of pbHelp and simply forwards the paint Graphics to the
            // selected page method, so switching pages costs nothing more than a delegate
            // assignment and a refresh.
            DrawHandler(e.Graphics);
        }

        /// <summary>
        /// Common Main Menu item click event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EventManager_MainMenuClick(object sender, EventArgs e)
        {
            // If the sender is not a ToolStripMenuItem, tsmi is null and the handler does nothing
            // at all, not even a repaint.
            ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
            if (tsmi != null)
            {
                // Pages are chosen by matching the item's Name exactly. A name not listed here
                // leaves DrawHandler unchanged, but the repaint after the switch still runs.
                switch (tsmi.Name)
                {
                    // Every case below repeats the same language switch: Bulgarian picks the _bg
                    // painter, while English or any other value picks the _en painter. The
                    // language is read at click time, so the chosen page follows the language
                    // current when the item was clicked.
                    case "miModesOscilloscope":
                        switch (AppMainForm.AppLanguage)
                        {
                            case Language.English:
                                DrawHandler = HelpOscilloscope_en;
                                break;
                            case Language.Bulgarian:
                                DrawHandler = HelpOscilloscope_bg;
                                break;
                            default:
                                DrawHandler = HelpOscilloscope_en;
                                break;
                        }
                        break;
                    // Stream mode page, with the same six input-range blocks as the Oscilloscope
                    // page below a three-line description.
                    case "miModesStream":
                        switch (AppMainForm.AppLanguage)
                        {
                            case Language.English:
                                DrawHandler = HelpStream_en;
                                break;
                            case Language.Bulgarian:
                                DrawHandler = HelpStream_bg;
                                break;
                            default:
                                DrawHandler = HelpStream_en;
                                break;
                        }
                        break;
                    // Slow Variable page; its layout matches the Stream page and only the
                    // description text differs.
                    case "miModesSlowVariable":
                        switch (AppMainForm.AppLanguage)
                        {
                            case Language.English:
                                DrawHandler = HelpSlowVariable_en;
                                break;
                            case Language.Bulgarian:
                                DrawHandler = HelpSlowVariable_bg;
                                break;
                            default:
                                DrawHandler = HelpSlowVariable_en;
                                break;
                        }
                        break;
                    // Multimeter page, whose description is one line shorter, so its blocks start
                    // one step higher.
                    case "miModesMultimeter":
                        switch (AppMainForm.AppLanguage)
                        {
                            case Language.English:
                                DrawHandler = HelpMultimeter_en;
                                break;
                            case Language.Bulgarian:
                                DrawHandler = HelpMultimeter_bg;
                                break;
                            default:
                                DrawHandler = HelpMultimeter_en;
                                break;
                        }
                        break;
                    // Sparkscope page: the six shared range blocks plus an extra 10000:1 block
                    // with a red warning. It is the only page on this menu that draws no bitmap.
                    case "miAutomotiveSparkscope":
                        switch (AppMainForm.AppLanguage)
                        {
                            case Language.English:
                                DrawHandler = HelpSparkscope_en;
                                break;
                            case Language.Bulgarian:
                                DrawHandler = HelpSparkscope_bg;
                                break;
                            default:
                                DrawHandler = HelpSparkscope_en;
                                break;
                        }
                        break;
                    // Distributor page, which draws the BmpDistributor picture for the matching
                    // language between its instructions and its notes.
                    case "miAutomotiveDistributor":
                        switch (AppMainForm.AppLanguage)
                        {
                            case Language.English:
                                DrawHandler = HelpDistributor_en;
                                break;
                            case Language.Bulgarian:
                                DrawHandler = HelpDistributor_bg;
                                break;
                            default:
                                DrawHandler = HelpDistributor_en;
                                break;
                        }
                        break;
                    // Wasted Spark page, with separate instructions for the two- and four-clamp
                    // models followed by the BmpWastedSpark picture.
                    case "miAutomotiveDIS_WS":
                        switch (AppMainForm.AppLanguage)
                        {
                            case Language.English:
                                DrawHandler = HelpWastedSpark_en;
                                break;
                            case Language.Bulgarian:
                                DrawHandler = HelpWastedSpark_bg;
                                break;
                            default:
                                DrawHandler = HelpWastedSpark_en;
                                break;
                        }
                        break;
                    // Coil-On-Plug page, laid out like the Wasted Spark page but using the
                    // BmpCoilOnPlug pictures.
                    case "miAutomotiveDI_COP":
                        switch (AppMainForm.AppLanguage)
                        {
                            case Language.English:
                                DrawHandler = HelpCoilOnPlug_en;
                                break;
                            case Language.Bulgarian:
                                DrawHandler = HelpCoilOnPlug_bg;
                                break;
                            default:
                                DrawHandler = HelpCoilOnPlug_en;
                                break;
                        }
                        break;
                }
                // Refresh invalidates pbHelp and repaints it at once, so the newly selected page
                // replaces the old one immediately when the form is already visible.
                pbHelp.Refresh();
            }
        }

        /// <summary>
        /// English help text for the Oscilloscope mode
        /// </summary>
        /// <param name="g">Graphics context</param>
        private void HelpOscilloscope_en(Graphics g)
        {
            // Page layout shared by the mode pages: a centred title at y = 20, a description at y
            // = 100, then one block per input range, each a bold heading and a one-line
            // recommendation.
            string title = "Oscilloscope (Lab Scope)";
            // measure title string
            float titleWidth;
            // Measuring the title in the 16-point bold font lets it be centred in the 1000-pixel
            // box. For a title 300 pixels wide, the left edge is 0.5 * (1000 - 300) = 350.
            titleWidth = g.MeasureString(title, FontTitle).Width;
            g.DrawString(title, FontTitle, BrushText, 0.5f * (pbHelp.Width - titleWidth), 20);
            // position parameters
            float x, y, DeltaY;
            // Body text starts 50 pixels from the left edge and at y = 100, leaving space below
            // the title drawn at y = 20.
            x = 50; y = 100;
            // The line step is the height of one line of FontText; "ABC" only needs to produce a
            // single line, so its letters do not matter. Bold headings use the same step, so they
            // take the same vertical space as regular lines.
            DeltaY = g.MeasureString("ABC", FontText).Height;
            // draw text
            g.DrawString("General purpose digital lab scope mode.", // name of the mode
                FontText, BrushText, x, y);

            // Each range block advances three steps in all: a blank line, the heading, then its
            // recommendation. With DeltaY = 19, the first heading lands at 100 + 2*19 = 138 and
            // its recommendation at 157.
            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Voltage 1:1", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("A BNC cable should be used connected to the channel input.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            // The second block repeats the pattern, so with DeltaY = 19 this heading lands at 100
            // + 5*19 = 195.
            g.DrawString("Voltage 10:1", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("An attenuator 10:1 should be connected to the channel input.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Voltage 20:1", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("An attenuator 20:1 should be connected to the channel input.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            // The current blocks pair a clamp type with its sensitivity. The text is fixed and is
            // not computed from any channel setting.
            g.DrawString("Current ±20A", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("CA-60 current clamps or similar should be used in the range of 1mV / 10mA.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Current ±60A", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("CA-60 current clamps or similar should be used in the range of 1mV / 100mA.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Current ±600A", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            // Six blocks of three steps each put this last line at 100 + 18*DeltaY, which is 442
            // with DeltaY = 19, well inside the 1000-pixel box.
            g.DrawString("CA-600 current clamps or similar should be used in the range of 1mV / 1A.", // cable recommendation
                FontText, BrushText, x, y);
        }

        /// <summary>
        /// Bulgarian help text for the Oscilloscope mode
        /// </summary>
        /// <param name="g">Graphics context</param>
        private void HelpOscilloscope_bg(Graphics g)
        {
            // Bulgarian counterpart of the Oscilloscope page with identical positions. Only the
            // strings differ, so the layout depends on each string fitting on one line.
            string title = "Осцилоскоп";
            // measure title string
            float titleWidth;
            titleWidth = g.MeasureString(title, FontTitle).Width;
            // The title width is measured from the Bulgarian text itself, so the centring adapts
            // to its length just as it does for the English title.
            g.DrawString(title, FontTitle, BrushText, 0.5f * (pbHelp.Width - titleWidth), 20);
            // position parameters
            float x, y, DeltaY;
            x = 50; y = 100;
            // Measured again here, not shared with the English painter, because each paint pass
            // may come with a different Graphics.
            DeltaY = g.MeasureString("ABC", FontText).Height;
            // draw text
            g.DrawString("Режим на универсален цифров осцилоскоп за измерване на произволни електрически сигнали.", // name of the mode
                FontText, BrushText, x, y);

            // The same three-step block rhythm as the English page keeps both languages vertically
            // aligned block for block.
            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Напрежение 1:1", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("Използвайте обикновен BNC кабел за свързване към входа на дадения канал.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Напрежение 10:1", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("Използвайте затихвател 10:1 свързан към входа на дадения канал.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Напрежение 20:1", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("Използвайте затихвател 20:1 свързан към входа на дадения канал.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Ток ±20A", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            // Drawing a string at a point does not wrap it, so each recommendation must fit
            // between x = 50 and the 1000-pixel edge on its own.
            g.DrawString("Използвайте токови клещи CA-60 или подобни в обхват 1mV / 10mA.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Ток ±60A", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("Използвайте токови клещи CA-60 или подобни в обхват 1mV / 100mA.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Ток ±600A", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("Използвайте токови клещи CA-600 или подобни в обхват 1mV / 1A.", // cable recommendation
                FontText, BrushText, x, y);
        }

        /// <summary>
        /// English help text for the Stream mode
        /// </summary>
        /// <param name="g">Graphics context</param>
        private void HelpStream_en(Graphics g)
        {
            // Same six range blocks as the Oscilloscope page, but with a three-line description,
            // so every block sits one step lower.
            string title = "Stream";
            // measure title string
            float titleWidth;
            titleWidth = g.MeasureString(title, FontTitle).Width;
            // Centred in the same way as every other title: half of the width left over after the
            // measured title.
            g.DrawString(title, FontTitle, BrushText, 0.5f * (pbHelp.Width - titleWidth), 20);
            // position parameters
            float x, y, DeltaY;
            x = 50; y = 100;
            DeltaY = g.MeasureString("ABC", FontText).Height;
            // draw text
            g.DrawString("General purpose digital lab scope mode intended for measurements in the time range 1s ÷ 100s. A typical use\n" +
                "of this mode is Oxygen sensor (Lambda sensor) signal measurements. Alsow, this mode can be used in any\n" +
                "of the input channel modes for measurements in this time range.", // description
                FontText, BrushText, x, y);

            // Four steps in all: three for the description, whose two embedded newlines make
            // DrawString stack three lines, plus one blank. With DeltaY = 19 the first heading
            // lands at 100 + 4*19 = 176, and the offsets count each of those stacked lines as one
            // DeltaY.
            y += DeltaY; // + empty line
            y += DeltaY; // + 3 lines
            y += DeltaY;
            y += DeltaY;
            g.DrawString("Voltage 1:1", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("A BNC cable should be used connected to the channel input.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Voltage 10:1", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("An attenuator 10:1 should be connected to the channel input.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Voltage 20:1", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("An attenuator 20:1 should be connected to the channel input.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            // From here on the blocks match the Oscilloscope page one step lower, so with DeltaY =
            // 19 this heading is at 100 + 13*19 = 347.
            g.DrawString("Current ±20A", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("CA-60 current clamps or similar should be used in the range of 1mV / 10mA.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Current ±60A", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("CA-60 current clamps or similar should be used in the range of 1mV / 100mA.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Current ±600A", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            // The last line is at 100 + 19*DeltaY, one step lower than on the Oscilloscope page
            // because of the longer description.
            g.DrawString("CA-600 current clamps or similar should be used in the range of 1mV / 1A.", // cable recommendation
                FontText, BrushText, x, y);
        }

        /// <summary>
        /// Bulgarian help text for the Stream mode
        /// </summary>
        /// <param name="g">Graphics context</param>
        private void HelpStream_bg(Graphics g)
        {
            // Bulgarian counterpart of the Stream page. Its description also has two embedded
            // newlines, so the same four-step offset applies.
            string title = "Поточен";
            // measure title string
            float titleWidth;
            titleWidth = g.MeasureString(title, FontTitle).Width;
            g.DrawString(title, FontTitle, BrushText, 0.5f * (pbHelp.Width - titleWidth), 20);
            // position parameters
            float x, y, DeltaY;
            x = 50; y = 100;
            DeltaY = g.MeasureString("ABC", FontText).Height;
            // draw text
            g.DrawString("Режим на универсален цифров осцилоскоп предназначен за измерване на сигнали в диапазона 1s ÷ 100s.\n" +
                "Типично приложение е наблюдение на сигнала от Ламбда сондата. Може да се използва и във всеки един от\n" +
                "входните канални режими за измервания в дадения времеви обхват.",
                FontText, BrushText, x, y);

            // These four steps match the English page only because this description also breaks
            // into exactly three lines. Adding or removing a newline in it would make the heading
            // overlap the text or leave a gap.
            y += DeltaY; // + empty line
            y += DeltaY; // + 3 lines
            y += DeltaY;
            y += DeltaY;
            g.DrawString("Напрежение 1:1", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("Използвайте обикновен BNC кабел за свързване към входа на дадения канал.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Напрежение 10:1", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("Използвайте затихвател 10:1 свързан към входа на дадения канал.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Напрежение 20:1", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("Използвайте затихвател 20:1 свързан към входа на дадения канал.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Ток ±20A", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("Използвайте токови клещи CA-60 или подобни в обхват 1mV / 10mA.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Ток ±60A", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("Използвайте токови клещи CA-60 или подобни в обхват 1mV / 100mA.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Ток ±600A", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("Използвайте токови клещи CA-600 или подобни в обхват 1mV / 1A.", // cable recommendation
                FontText, BrushText, x, y);
        }

        /// <summary>
        /// English help text for the SlowVariable mode
        /// </summary>
        /// <param name="g">Graphics context</param>
        private void HelpSlowVariable_en(Graphics g)
        {
            // Same layout as the Stream page: a three-line description, then the six range blocks.
            string title = "Slow Variable";
            // measure title string
            float titleWidth;
            titleWidth = g.MeasureString(title, FontTitle).Width;
            g.DrawString(title, FontTitle, BrushText, 0.5f * (pbHelp.Width - titleWidth), 20);
            // position parameters
            float x, y, DeltaY;
            x = 50; y = 100;
            DeltaY = g.MeasureString("ABC", FontText).Height;
            // draw text
            g.DrawString("General purpose digital lab scope mode intended for measurements in the time range 0.5min ÷ 100min. A typical use\n" +
                "of this mode is Engine Coolant Temperature (ECT) sensor signal measurements. Alsow, this mode can be used in any\n" +
                "of the input channel modes for measurements in this time range.", // description
                FontText, BrushText, x, y);

            // Three description lines plus a blank put the first heading at 100 + 4*DeltaY, which
            // is 176 with DeltaY = 19.
            y += DeltaY; // + empty line
            y += DeltaY; // + 3 lines
            y += DeltaY;
            y += DeltaY;
            g.DrawString("Voltage 1:1", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("A BNC cable should be used connected to the channel input.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Voltage 10:1", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("An attenuator 10:1 should be connected to the channel input.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Voltage 20:1", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("An attenuator 20:1 should be connected to the channel input.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Current ±20A", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("CA-60 current clamps or similar should be used in the range of 1mV / 10mA.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Current ±60A", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("CA-60 current clamps or similar should be used in the range of 1mV / 100mA.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Current ±600A", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("CA-600 current clamps or similar should be used in the range of 1mV / 1A.", // cable recommendation
                FontText, BrushText, x, y);
        }

        /// <summary>
        /// Bulgarian help text for the SlowVariable mode
        /// </summary>
        /// <param name="g">Graphics context</param>
        private void HelpSlowVariable_bg(Graphics g)
        {
            // Bulgarian counterpart of the Slow Variable page, with the same three-line
            // description and the same offsets.
            string title = "Бавнопроменлив";
            // measure title string
            float titleWidth;
            titleWidth = g.MeasureString(title, FontTitle).Width;
            g.DrawString(title, FontTitle, BrushText, 0.5f * (pbHelp.Width - titleWidth), 20);
            // position parameters
            float x, y, DeltaY;
            x = 50; y = 100;
            DeltaY = g.MeasureString("ABC", FontText).Height;
            // draw text
            g.DrawString("Режим на универсален цифров осцилоскоп предназначен за измерване на сигнали в диапазона 0.5min ÷ 100min.\n" +
                "Типично приложение е наблюдение на сигнала от датчика за температурата на охладителната система (ECT).\n" +
                "Може да се използва и във всеки един от входните канални режими за измервания в дадения времеви обхват.",
                FontText, BrushText, x, y);

            // Kept at four steps to match the description's three hand-broken lines, as on the
            // English page.
            y += DeltaY; // + empty line
            y += DeltaY; // + 3 lines
            y += DeltaY;
            y += DeltaY;
            g.DrawString("Напрежение 1:1", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("Използвайте обикновен BNC кабел за свързване към входа на дадения канал.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Напрежение 10:1", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("Използвайте затихвател 10:1 свързан към входа на дадения канал.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Напрежение 20:1", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("Използвайте затихвател 20:1 свързан към входа на дадения канал.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Ток ±20A", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("Използвайте токови клещи CA-60 или подобни в обхват 1mV / 10mA.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Ток ±60A", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("Използвайте токови клещи CA-60 или подобни в обхват 1mV / 100mA.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Ток ±600A", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("Използвайте токови клещи CA-600 или подобни в обхват 1mV / 1A.", // cable recommendation
                FontText, BrushText, x, y);
        }

        /// <summary>
        /// English help text for the Multimeter mode
        /// </summary>
        /// <param name="g">Graphics context</param>
        private void HelpMultimeter_en(Graphics g)
        {
            // Same range blocks, but the description has only one embedded newline, so it spans
            // two lines.
            string title = "Multimeter";
            // measure title string
            float titleWidth;
            titleWidth = g.MeasureString(title, FontTitle).Width;
            g.DrawString(title, FontTitle, BrushText, 0.5f * (pbHelp.Width - titleWidth), 20);
            // position parameters
            float x, y, DeltaY;
            x = 50; y = 100;
            DeltaY = g.MeasureString("ABC", FontText).Height;
            // draw text
            g.DrawString("General purpose digital multimeter mode. Displays discrete values of the signal in digital form. Can be used\n" +
                "for measurements in any of the input channel modes.", // description
                FontText, BrushText, x, y);

            // Three steps cover the two description lines and one blank, one step fewer than on
            // the Stream pages. With DeltaY = 19 the first heading is at 100 + 3*19 = 157.
            y += DeltaY; // + 3 lines
            y += DeltaY;
            y += DeltaY;
            g.DrawString("Voltage 1:1", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("A BNC cable should be used connected to the channel input.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Voltage 10:1", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("An attenuator 10:1 should be connected to the channel input.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Voltage 20:1", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("An attenuator 20:1 should be connected to the channel input.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Current ±20A", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("CA-60 current clamps or similar should be used in the range of 1mV / 10mA.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Current ±60A", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("CA-60 current clamps or similar should be used in the range of 1mV / 100mA.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Current ±600A", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("CA-600 current clamps or similar should be used in the range of 1mV / 1A.", // cable recommendation
                FontText, BrushText, x, y);
        }

        /// <summary>
        /// Bulgarian help text for the Multimeter mode
        /// </summary>
        /// <param name="g">Graphics context</param>
        private void HelpMultimeter_bg(Graphics g)
        {
            // Bulgarian counterpart of the Multimeter page. Its description is also two lines, so
            // the three-step offset carries over unchanged.
            string title = "Мултицет";
            // measure title string
            float titleWidth;
            titleWidth = g.MeasureString(title, FontTitle).Width;
            g.DrawString(title, FontTitle, BrushText, 0.5f * (pbHelp.Width - titleWidth), 20);
            // position parameters
            float x, y, DeltaY;
            x = 50; y = 100;
            DeltaY = g.MeasureString("ABC", FontText).Height;
            // draw text
            g.DrawString("Режим на универсален цифров мултицет. Показва моментните стойности на сигнала в цифров вид. Подходящ\n" +
                "за измервания във всеки един от входните канални режими.",
                FontText, BrushText, x, y);

            // Same three-step offset as the English page: two description lines and one blank.
            y += DeltaY; // + 3 lines
            y += DeltaY;
            y += DeltaY;
            g.DrawString("Напрежение 1:1", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("Използвайте обикновен BNC кабел за свързване към входа на дадения канал.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Напрежение 10:1", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("Използвайте затихвател 10:1 свързан към входа на дадения канал.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Напрежение 20:1", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("Използвайте затихвател 20:1 свързан към входа на дадения канал.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Ток ±20A", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("Използвайте токови клещи CA-60 или подобни в обхват 1mV / 10mA.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Ток ±60A", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("Използвайте токови клещи CA-60 или подобни в обхват 1mV / 100mA.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Ток ±600A", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("Използвайте токови клещи CA-600 или подобни в обхват 1mV / 1A.", // cable recommendation
                FontText, BrushText, x, y);
        }

        /// <summary>
        /// English help text for the Sparkscope mode
        /// </summary>
        /// <param name="g">Graphics context</param>
        private void HelpSparkscope_en(Graphics g)
        {
            // Multimeter-style layout with a two-line description and the six range blocks,
            // followed by an extra 10000:1 block that ends in a red warning split across two
            // lines.
            string title = "Sparkscope";
            // measure title string
            float titleWidth;
            titleWidth = g.MeasureString(title, FontTitle).Width;
            g.DrawString(title, FontTitle, BrushText, 0.5f * (pbHelp.Width - titleWidth), 20);
            // position parameters
            float x, y, DeltaY, DeltaHelpHeaderText;
            // DeltaHelpHeaderText holds the width of a bold prefix, so the regular text after the
            // prefix can start exactly where the prefix ends.
            x = 50; y = 100; DeltaHelpHeaderText = 0;
            DeltaY = g.MeasureString("ABC", FontText).Height;
            // draw text
            g.DrawString("General purpose digital lab scope mode with enhanced capabilities of spike-like signal measurements, typical in petrol\n" +
                "engine primary and secondary ignition systems.", // description
                FontText, BrushText, x, y);

            // Two description lines and one blank: the first heading is at 100 + 3*DeltaY, as on
            // the Multimeter page.
            y += DeltaY; // + 3 lines
            y += DeltaY;
            y += DeltaY;
            g.DrawString("Voltage 1:1", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("A BNC cable should be used connected to the channel input.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Voltage 10:1", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("An attenuator 10:1 should be connected to the channel input.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Voltage 20:1", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("An attenuator 20:1 should be connected to the channel input.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Current ±20A", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("CA-60 current clamps or similar should be used in the range of 1mV / 10mA.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Current ±60A", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("CA-60 current clamps or similar should be used in the range of 1mV / 100mA.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Current ±600A", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("CA-600 current clamps or similar should be used in the range of 1mV / 1A.", // cable recommendation
                FontText, BrushText, x, y);

            // An extra block after the six shared ranges. With DeltaY = 19 its heading is at 100 +
            // 20*19 = 480.
            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Voltage 10000:1", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            // The prefix, including its two trailing spaces, is measured in the bold font so the
            // warning sentence can follow it on the same line. For a 90-pixel prefix the sentence
            // starts at x = 50 + 90 = 140.
            DeltaHelpHeaderText = g.MeasureString("CAUTION:  ", FontTextBold).Width;
            // Only the prefix uses the red system brush; the sentences keep BrushText.
            g.DrawString("CAUTION:  ", FontTextBold, Brushes.Red, x, y); // caution
            g.DrawString("High voltage ignition circuit! A capacitive pickup clamps with ratio 10000:1 should be used only!", // caution
                FontText, BrushText, x + DeltaHelpHeaderText, y);
            // The leading newline makes DrawString start this sentence one line lower but back at
            // x, not at the prefix offset, so the continuation sits flush with the left margin
            // under CAUTION. y is not advanced because nothing is drawn after it.
            g.DrawString("\nThe use of standard oscilloscope probes may lead to serious damage of the device hardware!", // caution
                FontText, BrushText, x, y);

        }

        /// <summary>
        /// Bulgarian help text for the Sparkscope mode
        /// </summary>
        /// <param name="g">Graphics context</param>
        private void HelpSparkscope_bg(Graphics g)
        {
            // Bulgarian counterpart of the Sparkscope page, with the same blocks and a longer
            // warning that needs a third line.
            string title = "Спаркскоп";
            // measure title string
            float titleWidth;
            titleWidth = g.MeasureString(title, FontTitle).Width;
            g.DrawString(title, FontTitle, BrushText, 0.5f * (pbHelp.Width - titleWidth), 20);
            // position parameters
            float x, y, DeltaY, DeltaHelpHeaderText;
            x = 50; y = 100; DeltaHelpHeaderText = 0;
            DeltaY = g.MeasureString("ABC", FontText).Height;
            // draw text
            g.DrawString("Режим на универсален цифров осцилоскоп с увеличени възможности за измерване на сигнали съдържащи\nвисокочестотни компоненти. Типичен пример са картините от запалването при бензиновите двигатели.\n",
                FontText, BrushText, x, y);

            // This description ends with a trailing newline that only adds an empty third line.
            // The three steps therefore give the same spacing as the English two-line description.
            y += DeltaY; // + 3 lines
            y += DeltaY;
            y += DeltaY;
            g.DrawString("Напрежение 1:1", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("Използвайте обикновен BNC кабел за свързване към входа на дадения канал.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Напрежение 10:1", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("Използвайте затихвател 10:1 свързан към входа на дадения канал.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Напрежение 20:1", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("Използвайте затихвател 20:1 свързан към входа на дадения канал.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Ток ±20A", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("Използвайте токови клещи CA-60 или подобни в обхват 1mV / 10mA.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Ток ±60A", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("Използвайте токови клещи CA-60 или подобни в обхват 1mV / 100mA.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            g.DrawString("Ток ±600A", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            g.DrawString("Използвайте токови клещи CA-600 или подобни в обхват 1mV / 1A.", // cable recommendation
                FontText, BrushText, x, y);

            y += DeltaY; // + empty line
            y += DeltaY; // + 1 line
            // The extra 10000:1 block sits at the same height as on the English page, because
            // every earlier offset matches.
            g.DrawString("Напрежение 10000:1", FontTextBold, BrushText, x, y);
            y += DeltaY; // + 1 line
            // Measured from the Bulgarian prefix, which is wider than the English one, so the
            // first warning sentence starts further to the right.
            DeltaHelpHeaderText = g.MeasureString("ВНИМАНИЕ:  ", FontTextBold).Width;
            g.DrawString("ВНИМАНИЕ:  ", FontTextBold, Brushes.Red, x, y); // caution
            g.DrawString("Високоволтова запалителна верига! За измерването задължително използвайте капацитивна",
                FontText, BrushText, x + DeltaHelpHeaderText, y);
            // A leading newline and an inner one put the rest of the warning on two further lines,
            // both starting at x. These are the last lines on the page, so y is left as it is.
            g.DrawString("\nщипка 10000:1 включена към входа на дадения канал! Използването на стандартните сонди за осцилоскоп\n" +
                "може да доведе до неговата повреда!",
                FontText, BrushText, x, y);

        }

        /// <summary>
        /// English help text for the Distributor mode
        /// </summary>
        /// <param name="g">Graphics context</param>
        private void HelpDistributor_en(Graphics g)
        {
            // Automotive page layout: a description, a red high-voltage warning, connection
            // instructions, a connection picture, then two notes. Every step count depends on how
            // many lines each earlier string spans.
            string title = "Distributor";
            // measure title string
            float titleWidth;
            titleWidth = g.MeasureString(title, FontTitle).Width;
            // Same centring rule as the mode pages, so titles line up across every help page.
            g.DrawString(title, FontTitle, BrushText, 0.5f * (pbHelp.Width - titleWidth), 20);
            // position parameters
            float x, y, DeltaY, DeltaHelpHeaderText;
            x = 50; y = 100; DeltaHelpHeaderText = 0;
            DeltaY = g.MeasureString("ABC", FontText).Height;
            // draw text
            g.DrawString("Secondary ignition measurement mode designed for diagnostics of vehicles with mechanical distributor ignition systems.", // name of the mode
                FontText, BrushText, x, y);
            // A one-line description plus one blank: the caution line is at 100 + 2*DeltaY, which
            // is 138 with DeltaY = 19.
            y += 2 * DeltaY; // + 2 lines
            // The prefix width is measured per page rather than stored, since the painters share
            // nothing but the fields.
            DeltaHelpHeaderText = g.MeasureString("CAUTION:  ", FontTextBold).Width;
            g.DrawString("CAUTION:  ", FontTextBold, Brushes.Red, x, y); // caution
            g.DrawString("High voltage ignition circuit! A capacitive pickup clamps with ratio 10000:1 should be used only!", // caution
                FontText, BrushText, x + DeltaHelpHeaderText, y);
            // The continuation starts one line lower at the left margin, through its leading
            // newline, while the first sentence sits after the prefix.
            g.DrawString("\nThe use of standard oscilloscope probes may lead to serious damage of the device hardware!", // caution
                FontText, BrushText, x, y);
            // Three steps cover the two warning lines and one blank. With DeltaY = 19 the
            // instructions start at 195.
            y += 3 * DeltaY; // + 3 lines
            // Five hand-broken lines. The six steps that follow depend on that count.
            g.DrawString("Connect high-voltage capacitive pick-up clamp to the common wire between the ignition coil and  distributor\n" +
                "(as close as possible to the coil) and plug it into channel A on the oscilloscope. Connect ground wire to the\n" +
                "vehicle’s chassis ground. In order to have a correct RPM value and first cylinder synchronization, connect\n" +
                "the inductive pick-up clamp to the high-voltage cable on the first cylinder (near the spark plug) and plug it\n" +
                "into channel B on the oscilloscope. Start the engine and let it idle.", // recommendations for connections
                FontText, BrushText, x, y);
            // Six steps: five instruction lines plus one blank. With DeltaY = 19 the picture's top
            // edge is at 195 + 114 = 309.
            y += 6 * DeltaY; // + 6 lines
            // The bitmap is drawn at its own pixel size and indented to x = 3 * 50 = 150. Its
            // Height, not DeltaY, decides how far the notes below it move.
            g.DrawImage(BmpDistributor_en, 3 * x, y, BmpDistributor_en.Width, BmpDistributor_en.Height); // connections image
            // Everything below the picture must end above 1000 pixels. With DeltaY = 19 the second
            // note's line ends at 309 + Height + 76, so a picture taller than about 615 pixels
            // would leave it out of view.
            y += BmpDistributor_en.Height;
            y += 1 * DeltaY; // + 1 lines
            // Measured once here; the second note reuses this width because its prefix string and
            // font are the same.
            DeltaHelpHeaderText = g.MeasureString("NOTE:  ", FontTextBold).Width;
            g.DrawString("NOTE:  ", FontTextBold, BrushText, x, y); // note
            g.DrawString("You can use a standard high-voltage 10000:1 capacitive pick-up clamp to measure RPM instead of inductive one.", // note
                FontText, BrushText, x + DeltaHelpHeaderText, y);
            // Two steps: the first note fits on one line, so one blank line separates it from the
            // second note.
            y += 2 * DeltaY; // + 2 lines
            // Reuses the width measured for the first NOTE, which stays correct only while both
            // prefixes are identical.
            g.DrawString("NOTE:  ", FontTextBold, BrushText, x, y); // note
            g.DrawString("This mode suggests a 4-cylinder engine with standard firing order of 1-3-4-2.", // note
                FontText, BrushText, x + DeltaHelpHeaderText, y);
            
        }

        /// <summary>
        /// Bulgarian help text for the Distributor mode
        /// </summary>
        /// <param name="g">Graphics context</param>
        private void HelpDistributor_bg(Graphics g)
        {
            // Bulgarian counterpart of the Distributor page. Several strings here span one line
            // more than their English versions, so most step counts are larger.
            string title = "Дистрибутор";
            // measure title string
            float titleWidth;
            titleWidth = g.MeasureString(title, FontTitle).Width;
            g.DrawString(title, FontTitle, BrushText, 0.5f * (pbHelp.Width - titleWidth), 20);
            // position parameters
            float x, y, DeltaY, DeltaHelpHeaderText;
            x = 50; y = 100; DeltaHelpHeaderText = 0;
            DeltaY = g.MeasureString("ABC", FontText).Height;
            // draw text
            g.DrawString("Режим за наблюдение на вторична запалителна верига предназначен за диагностика на системи с механичен\nдистрибутор.",
                FontText, BrushText, x, y);
            // The description wraps onto a second line through an embedded newline, so three
            // steps, not two as in English, reach the caution line.
            y += 3 * DeltaY; // + 3 lines
            DeltaHelpHeaderText = g.MeasureString("ВНИМАНИЕ:  ", FontTextBold).Width;
            g.DrawString("ВНИМАНИЕ:  ", FontTextBold, Brushes.Red, x, y); // caution
            g.DrawString("Високоволтова запалителна верига! За измерването задължително използвайте капацитивна",
                FontText, BrushText, x + DeltaHelpHeaderText, y);
            // A leading newline and an inner one give the Bulgarian warning three lines in all:
            // the first beside the prefix, the other two at the left margin.
            g.DrawString("\nщипка 10000:1 включена към входа на дадения канал! Използването на стандартните сонди за осцилоскоп\n" +
                "може да доведе до неговата повреда!",
                FontText, BrushText, x, y);
            // Four steps: three warning lines and one blank, one more than the English page's
            // two-line warning.
            y += 4 * DeltaY; // + 4 lines
            g.DrawString("Свържете високоволтовата капацитивна сонда към общия кабел между запалителната бобина и дистрибутора\n" +
                "(близо до бобината) и я включете към канал A на осцилоскопа. Заземителния проводник свържете към масата\n" +
                "на шасито на автомобила. За коректно измерване на оборотите на двигателя, както и за синхронизация по\n" +
                "първи цилиндър, свържете към високоволтовия кабел на първи цилиндър (близо до свещта) индуктивна сонда\n"+
                "и я включете към канал B на осцилоскопа. Стартирайте двигателя и оставете да работи на празен ход. ",
                FontText, BrushText, x, y);
            // Six steps, as on the English page: five instruction lines and one blank. With DeltaY
            // = 19 the picture's top edge is at 100 + 13*19 = 347, one step lower than in English.
            y += 6 * DeltaY; // + 6 lines
            // Drawn at the same x = 150 indent and natural size as the English picture, but from
            // the Bulgarian bitmap.
            g.DrawImage(BmpDistributor_bg, 3 * x, y, BmpDistributor_bg.Width, BmpDistributor_bg.Height); // connections image
            // As on the English page, the picture's own height moves the notes down, so a taller
            // Bulgarian picture pushes them lower.
            y += BmpDistributor_bg.Height;
            y += 1 * DeltaY; // + 1 lines
            // The Bulgarian note prefix is measured here once and reused for the second note
            // below.
            DeltaHelpHeaderText = g.MeasureString("БЕЛЕЖКА:  ", FontTextBold).Width;
            g.DrawString("БЕЛЕЖКА:  ", FontTextBold, BrushText, x, y); // note
            g.DrawString("Вместо индуктивна сонда, за измерване оборотите на двигателя може да използвате стандартна",
                FontText, BrushText, x + DeltaHelpHeaderText, y);
            // Continues the first note on a second line at the left margin rather than under the
            // text beside the prefix.
            g.DrawString("\nвисоковолтова капацитивна сонда.", FontText, BrushText, x, y);
            // Three steps: two note lines and one blank, one step more than the English page
            // because this note wraps.
            y += 3 * DeltaY; // + 3 lines
            // Same prefix string as the first note, so the width measured above still fits.
            g.DrawString("БЕЛЕЖКА:  ", FontTextBold, BrushText, x, y); // note
            g.DrawString("Този режим предполага стандартен ред на запалването за 4-цилиндров двигател 1-3-4-2.", // note
                FontText, BrushText, x + DeltaHelpHeaderText, y);

        }

        /// <summary>
        /// English help text for the WastedSpark mode
        /// </summary>
        /// <param name="g">Graphics context</param>
        private void HelpWastedSpark_en(Graphics g)
        {
            // Same automotive layout, with separate connection instructions for the two-clamp and
            // four-clamp models before the picture.
            string title = "DIS – Wasted Spark";
            // measure title string
            float titleWidth;
            titleWidth = g.MeasureString(title, FontTitle).Width;
            // The title includes a dash and is centred from its own measured width like every
            // other title.
            g.DrawString(title, FontTitle, BrushText, 0.5f * (pbHelp.Width - titleWidth), 20);
            // position parameters
            float x, y, DeltaY, DeltaHelpHeaderText;
            x = 50; y = 100; DeltaHelpHeaderText = 0;
            DeltaY = g.MeasureString("ABC", FontText).Height;
            // draw text
            g.DrawString("Secondary ignition measurement mode designed for diagnostics of vehicles with single coil on two plugs.", // name of the mode
                FontText, BrushText, x, y);
            // A one-line description plus one blank put the caution line at 100 + 2*DeltaY.
            y += 2 * DeltaY; // + 2 lines
            DeltaHelpHeaderText = g.MeasureString("CAUTION:  ", FontTextBold).Width;
            g.DrawString("CAUTION:  ", FontTextBold, Brushes.Red, x, y); // caution
            g.DrawString("High voltage ignition circuit! A capacitive pickup clamps with ratio 10000:1 should be used only!", // caution
                FontText, BrushText, x + DeltaHelpHeaderText, y);
            g.DrawString("\nThe use of standard oscilloscope probes may lead to serious damage of the device hardware!", // caution
                FontText, BrushText, x, y);
            // Three steps: two warning lines and one blank. With DeltaY = 19 the first model label
            // is at 195.
            y += 3 * DeltaY; // + 3 lines
            // Each model label is measured separately, because the offset of the text beside it
            // depends on that exact string in bold.
            DeltaHelpHeaderText = g.MeasureString("IXVOTIX-02:  ", FontTextBold).Width;
            g.DrawString("IXVOTIX-02:  ", FontTextBold, BrushText, x, y); // note
            g.DrawString("Connect two high-voltage capacitive pick-up clamps to the spark plug wires pair from a single", // note
                FontText, BrushText, x + DeltaHelpHeaderText, y);
            // Two more lines through the leading and inner newlines, all starting at x, so this
            // instruction spans three lines together with the one beside the label.
            g.DrawString("\nignition coil and plug them into oscilloscope inputs. Connect ground wires to the common point on the vehicle’s\n" + // note
                "chassis ground. Start the engine and let it idle.",
                FontText, BrushText, x, y);
            // Four steps: the label line, two continuation lines and one blank. With DeltaY = 19
            // the second model label is at 195 + 76 = 271.
            y += 4 * DeltaY; // + 4 lines
            DeltaHelpHeaderText = g.MeasureString("IXVOTIX-04:  ", FontTextBold).Width;
            g.DrawString("IXVOTIX-04:  ", FontTextBold, BrushText, x, y); // note
            g.DrawString("Connect four high-voltage capacitive pick-up clamps to the four spark plug wires from two ignition", // note
                FontText, BrushText, x + DeltaHelpHeaderText, y);
            // Three continuation lines this time, so this instruction spans four lines in all.
            g.DrawString("\ncoils and plug them into oscilloscope inputs, respectively, the 1st cylinder - channel A, 2nd cylinder - channel B,\n" +
                "3rd cylinder - channel C, 4th cylinder - channel D. Connect ground wires to the common point on the vehicle’s\n" + // note
                "chassis ground. Start the engine and let it idle.",
                FontText, BrushText, x, y);
            // Five steps: four instruction lines and one blank. With DeltaY = 19 the picture's top
            // edge is at 271 + 95 = 366.
            y += 5 * DeltaY; // + 5 lines
            // Drawn at its natural size with the same x = 150 indent as the other connection
            // pictures.
            g.DrawImage(BmpWastedSpark_en, 3 * x, y, BmpWastedSpark_en.Width, BmpWastedSpark_en.Height); // connections image
            // The picture's pixel height becomes part of y, so the notes follow directly under it
            // whatever its size.
            y += BmpWastedSpark_en.Height;
            y += 1 * DeltaY; // + 1 lines
            // Measured once and reused for the second note, since both use the same prefix.
            DeltaHelpHeaderText = g.MeasureString("NOTE:  ", FontTextBold).Width;
            g.DrawString("NOTE:  ", FontTextBold, BrushText, x, y); // note
            g.DrawString("In this mode, the signal from the cylinder connected to channel A is used to determine the RPM value.", // note
                FontText, BrushText, x + DeltaHelpHeaderText, y);
            // Two steps: the first note fits on one line here, while the Bulgarian page needs
            // three steps for its wrapped note.
            y += 2 * DeltaY; // + 2 lines
            g.DrawString("NOTE:  ", FontTextBold, BrushText, x, y); // note
            g.DrawString("This mode suggests a 4-cylinder engine with standard firing order of 1-3-4-2.", // note
                FontText, BrushText, x + DeltaHelpHeaderText, y);
        }

        /// <summary>
        /// Bulgarian help text for the WastedSpark mode
        /// </summary>
        /// <param name="g">Graphics context</param>
        private void HelpWastedSpark_bg(Graphics g)
        {
            // Bulgarian counterpart of the Wasted Spark page. Every string that gains a line over
            // its English version adds one step to the offset after it.
            string title = "DIS – Халосна искра";
            // measure title string
            float titleWidth;
            titleWidth = g.MeasureString(title, FontTitle).Width;
            g.DrawString(title, FontTitle, BrushText, 0.5f * (pbHelp.Width - titleWidth), 20);
            // position parameters
            float x, y, DeltaY, DeltaHelpHeaderText;
            x = 50; y = 100; DeltaHelpHeaderText = 0;
            DeltaY = g.MeasureString("ABC", FontText).Height;
            // draw text
            g.DrawString("Режим за наблюдение на вторична запалителна верига предназначен за диагностика на системи с обща бобина\nна две свещи.",
                FontText, BrushText, x, y);
            // Two description lines plus one blank: three steps to the caution line.
            y += 3 * DeltaY; // + 3 lines
            DeltaHelpHeaderText = g.MeasureString("ВНИМАНИЕ:  ", FontTextBold).Width;
            g.DrawString("ВНИМАНИЕ:  ", FontTextBold, Brushes.Red, x, y); // caution
            g.DrawString("Високоволтова запалителна верига! За измерването задължително използвайте капацитивна",
                FontText, BrushText, x + DeltaHelpHeaderText, y);
            // Together with the sentence beside the prefix, the warning spans three lines.
            g.DrawString("\nщипка 10000:1 включена към входа на дадения канал! Използването на стандартните сонди за осцилоскоп\n" +
                "може да доведе до неговата повреда!",
                FontText, BrushText, x, y);
            // Four steps: three warning lines and one blank.
            y += 4 * DeltaY; // + 4 lines
            // Same labels as the English page, so these widths equal the English ones and only the
            // text beside them differs.
            DeltaHelpHeaderText = g.MeasureString("IXVOTIX-02:  ", FontTextBold).Width;
            g.DrawString("IXVOTIX-02:  ", FontTextBold, BrushText, x, y); // note
            g.DrawString("Свържете двете високоволтови капацитивни сонди към двата кабела от една запалителна бобина и ги",
                FontText, BrushText, x + DeltaHelpHeaderText, y);
            // Two continuation lines, so this instruction spans three lines in all.
            g.DrawString("\nвключете съответно към канал A и канал B на осцилоскопа. Заземителните проводници свържете към обща точка\n" +
                "от масата на автомобилното шаси. Стартирайте двигателя и оставете да работи на празен ход.",
                FontText, BrushText, x, y);
            // Four steps: three instruction lines and one blank, the same count as the English
            // page.
            y += 4 * DeltaY; // + 4 lines
            DeltaHelpHeaderText = g.MeasureString("IXVOTIX-04:  ", FontTextBold).Width;
            g.DrawString("IXVOTIX-04:  ", FontTextBold, BrushText, x, y); // note
            g.DrawString("Свържете четирите високоволтови капацитивни сонди към четирите кабела от двете запалителни бобини",
                FontText, BrushText, x + DeltaHelpHeaderText, y);
            // Three continuation lines, so this instruction spans four lines in all.
            g.DrawString("\nкато ги включете към входовете на осцилоскопа, съответно 1-ви цилиндър – канал A, 2-ри цилиндър – канал B,\n" +
                "3-ти цилиндър – канал C, 4-ти цилиндър  – канал D. Заземителните проводници свържете към обща точка от масата\n" +
                "на автомобилното шаси. Стартирайте двигателя и оставете да работи на празен ход.",
                FontText, BrushText, x, y);
            // Five steps: four instruction lines and one blank, matching the English page.
            y += 5 * DeltaY; // + 5 lines
            // Drawn at its natural size from the Bulgarian picture, at the usual x = 150 indent.
            g.DrawImage(BmpWastedSpark_bg, 3 * x, y, BmpWastedSpark_bg.Width, BmpWastedSpark_bg.Height); // connections image
            // The picture height is added as-is, so the notes always start just below the drawn
            // picture.
            y += BmpWastedSpark_bg.Height;
            y += 1 * DeltaY; // + 1 lines
            DeltaHelpHeaderText = g.MeasureString("БЕЛЕЖКА:  ", FontTextBold).Width;
            g.DrawString("БЕЛЕЖКА:  ", FontTextBold, BrushText, x, y); // note
            g.DrawString("При този режим, за определяне оборотите на двигателя се използва сигналът от цилиндъра",
                FontText, BrushText, x + DeltaHelpHeaderText, y);
            // Carries the first note onto a second line at the left margin.
            g.DrawString("\nвключен към канал A.", FontText, BrushText, x, y);
            // Three steps: two note lines and one blank.
            y += 3 * DeltaY; // + 3 lines
            g.DrawString("БЕЛЕЖКА:  ", FontTextBold, BrushText, x, y); // note
            g.DrawString("Този режим предполага стандартен ред на запалването за 4-цилиндров двигател 1-3-4-2.", // note
                FontText, BrushText, x + DeltaHelpHeaderText, y);
        }

        /// <summary>
        /// English help text for the CoilOnPlug mode
        /// </summary>
        /// <param name="g">Graphics context</param>
        private void HelpCoilOnPlug_en(Graphics g)
        {
            // Same layout as the Wasted Spark page, with instructions for single-coil-per-plug
            // systems and the BmpCoilOnPlug picture.
            string title = "DI – Coil-On-Plug";
            // measure title string
            float titleWidth;
            titleWidth = g.MeasureString(title, FontTitle).Width;
            // Centred in the 1000-pixel box like every other title.
            g.DrawString(title, FontTitle, BrushText, 0.5f * (pbHelp.Width - titleWidth), 20);
            // position parameters
            float x, y, DeltaY, DeltaHelpHeaderText;
            x = 50; y = 100; DeltaHelpHeaderText = 0;
            DeltaY = g.MeasureString("ABC", FontText).Height;
            // draw text
            g.DrawString("Secondary ignition measurement mode designed for diagnostics of vehicles with single coil on single plug.",
                FontText, BrushText, x, y);
            // One description line plus one blank: two steps to the caution line.
            y += 2 * DeltaY; // + 2 lines
            DeltaHelpHeaderText = g.MeasureString("CAUTION:  ", FontTextBold).Width;
            g.DrawString("CAUTION:  ", FontTextBold, Brushes.Red, x, y); // caution
            g.DrawString("High voltage ignition circuit! A capacitive pickup clamps with ratio 10000:1 should be used only!", // caution
                FontText, BrushText, x + DeltaHelpHeaderText, y);
            g.DrawString("\nThe use of standard oscilloscope probes may lead to serious damage of the device hardware!", // caution
                FontText, BrushText, x, y);
            // Three steps: two warning lines and one blank.
            y += 3 * DeltaY; // + 3 lines
            DeltaHelpHeaderText = g.MeasureString("IXVOTIX-02:  ", FontTextBold).Width;
            g.DrawString("IXVOTIX-02:  ", FontTextBold, BrushText, x, y); // note
            g.DrawString("Connect two high-voltage capacitive pick-up clamps to the spark plug wires for any two cylinders",
                FontText, BrushText, x + DeltaHelpHeaderText, y);
            // Two more lines through the newlines, so this instruction spans three lines with the
            // one beside the label.
            g.DrawString("\nand plug them into oscilloscope inputs. Connect ground wires to the common point on the vehicle’s chassis ground.\nStart the engine and let it idle.", // note
                FontText, BrushText, x, y);
            // Four steps: three instruction lines and one blank.
            y += 4 * DeltaY; // + 4 lines
            DeltaHelpHeaderText = g.MeasureString("IXVOTIX-04:  ", FontTextBold).Width;
            g.DrawString("IXVOTIX-04:  ", FontTextBold, BrushText, x, y); // note
            g.DrawString("Connect four high-voltage capacitive pick-up clamps to the four spark plug wires and plug them into",
                FontText, BrushText, x + DeltaHelpHeaderText, y);
            // Three continuation lines, so this instruction spans four lines in all.
            g.DrawString("\noscilloscope inputs, respectively, the 1st cylinder - channel A, 2nd cylinder - channel B, 3rd cylinder - channel C,\n" +
                "4th cylinder - channel D. Connect ground wires to the common point on the vehicle’s chassis ground. Start the engine\n" +
                "and let it idle.",
                FontText, BrushText, x, y);
            // Five steps: four instruction lines and one blank. With DeltaY = 19 the picture's top
            // edge is at 100 + 18*19 = 442.
            y += 5 * DeltaY; // + 5 lines
            // Natural-size picture at x = 150, like the other automotive pages.
            g.DrawImage(BmpCoilOnPlug_en, 3 * x, y, BmpCoilOnPlug_en.Width, BmpCoilOnPlug_en.Height); // connections image
            // y moves past the picture by its own height, so the layout below adapts to the bitmap
            // without any fixed offset.
            y += BmpCoilOnPlug_en.Height;
            y += 1 * DeltaY; // + 1 lines
            // One measurement serves both notes because their prefixes match.
            DeltaHelpHeaderText = g.MeasureString("NOTE:  ", FontTextBold).Width;
            g.DrawString("NOTE:  ", FontTextBold, BrushText, x, y); // note
            g.DrawString("In this mode, the signal from the cylinder connected to channel A is used to determine the RPM value.",
                FontText, BrushText, x + DeltaHelpHeaderText, y);
            // Two steps, because the first note here fits on one line.
            y += 2 * DeltaY; // + 2 lines
            g.DrawString("NOTE:  ", FontTextBold, BrushText, x, y); // note
            g.DrawString("This mode suggests a 4-cylinder engine with standard firing order of 1-3-4-2.", // note
                FontText, BrushText, x + DeltaHelpHeaderText, y);
        }

        /// <summary>
        /// Bulgarian help text for the CoilOnPlug mode
        /// </summary>
        /// <param name="g">Graphics context</param>
        private void HelpCoilOnPlug_bg(Graphics g)
        {
            // Bulgarian counterpart of the Coil-On-Plug page, following the same step rules as the
            // Bulgarian Wasted Spark page.
            string title = "DI – Бобина-свещ";
            // measure title string
            float titleWidth;
            titleWidth = g.MeasureString(title, FontTitle).Width;
            g.DrawString(title, FontTitle, BrushText, 0.5f * (pbHelp.Width - titleWidth), 20);
            // position parameters
            float x, y, DeltaY, DeltaHelpHeaderText;
            x = 50; y = 100; DeltaHelpHeaderText = 0;
            DeltaY = g.MeasureString("ABC", FontText).Height;
            // draw text
            g.DrawString("Режим за наблюдение на вторична запалителна верига предназначен за диагностика на системи с отделна бобина\nна всяка свещ.",
                FontText, BrushText, x, y);
            // Two description lines plus one blank: three steps to the caution line.
            y += 3 * DeltaY; // + 3 lines
            DeltaHelpHeaderText = g.MeasureString("ВНИМАНИЕ:  ", FontTextBold).Width;
            g.DrawString("ВНИМАНИЕ:  ", FontTextBold, Brushes.Red, x, y); // caution
            g.DrawString("Високоволтова запалителна верига! За измерването задължително използвайте капацитивна",
                FontText, BrushText, x + DeltaHelpHeaderText, y);
            // Two lines added at the left margin, so the warning spans three lines.
            g.DrawString("\nщипка 10000:1 включена към входа на дадения канал! Използването на стандартните сонди за осцилоскоп\n" +
                "може да доведе до неговата повреда!",
                FontText, BrushText, x, y);
            // Four steps: three warning lines and one blank.
            y += 4 * DeltaY; // + 4 lines
            DeltaHelpHeaderText = g.MeasureString("IXVOTIX-02:  ", FontTextBold).Width;
            g.DrawString("IXVOTIX-02:  ", FontTextBold, BrushText, x, y); // note
            g.DrawString("Свържете двете високоволтови капацитивни сонди към кабелите на свещите за кои и да са",
                FontText, BrushText, x + DeltaHelpHeaderText, y);
            // Two continuation lines, so this instruction spans three lines.
            g.DrawString("\nдва цилиндъра и ги включете към входовете на осцилоскопа. Заземителните проводници свържете към обща точка\n" +
                "от масата на автомобилното шаси. Стартирайте двигателя и оставете да работи на празен ход.",
                FontText, BrushText, x, y);
            // Four steps: three instruction lines and one blank.
            y += 4 * DeltaY; // + 4 lines
            DeltaHelpHeaderText = g.MeasureString("IXVOTIX-04:  ", FontTextBold).Width;
            g.DrawString("IXVOTIX-04:  ", FontTextBold, BrushText, x, y); // note
            g.DrawString("Свържете четирите високоволтови капацитивни сонди към четирите кабела на свещите и ги",
                FontText, BrushText, x + DeltaHelpHeaderText, y);
            // Three continuation lines, so this instruction spans four lines.
            g.DrawString("\nвключете към входовете на осцилоскопа, съответно 1-ви цилиндър – канал A, 2-ри цилиндър – канал B,\n" +
                "3-ти цилиндър – канал C, 4-ти цилиндър  – канал D. Заземителните проводници свържете към обща точка\n" +
                "от масата на автомобилното шаси. Стартирайте двигателя и оставете да работи на празен ход.",
                FontText, BrushText, x, y);
            // Five steps: four instruction lines and one blank. With DeltaY = 19 the picture's top
            // edge is at 100 + 20*19 = 480.
            y += 5 * DeltaY; // + 5 lines
            // The Bulgarian picture at its natural size and the shared x = 150 indent.
            g.DrawImage(BmpCoilOnPlug_bg, 3 * x, y, BmpCoilOnPlug_bg.Width, BmpCoilOnPlug_bg.Height); // connections image
            // Adding the picture height here means a taller image moves the closing notes further
            // toward the 1000-pixel limit.
            y += BmpCoilOnPlug_bg.Height;
            y += 1 * DeltaY; // + 1 lines
            DeltaHelpHeaderText = g.MeasureString("БЕЛЕЖКА:  ", FontTextBold).Width;
            g.DrawString("БЕЛЕЖКА:  ", FontTextBold, BrushText, x, y); // note
            g.DrawString("При този режим, за определяне оборотите на двигателя се използва сигналът от цилиндъра",
                FontText, BrushText, x + DeltaHelpHeaderText, y);
            // Continues the first note on a second line at the left margin.
            g.DrawString("\nвключен към канал A.", FontText, BrushText, x, y);
            // Three steps: two note lines and one blank.
            y += 3 * DeltaY; // + 3 lines
            g.DrawString("БЕЛЕЖКА:  ", FontTextBold, BrushText, x, y); // note
            // Last line of the page. With DeltaY = 19 it lands at 480 + Height + 76, so it stays
            // visible only while that total is below 1000 minus one line.
            g.DrawString("Този режим предполага стандартен ред на запалването за 4-цилиндров двигател 1-3-4-2.", // note
                FontText, BrushText, x + DeltaHelpHeaderText, y);
        }
    }
}
