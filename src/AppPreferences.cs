/*
 * Preferences dialog that lets the user edit four channel colors, a line width from 1 to 4, and
 * two multimeter display choices: segment or matrix font, and color or monochrome. The constructor
 * copies the current values from AppMainForm's static members into private fields and builds every
 * control in code, and OnLoad copies them into the controls again. A tree on the left chooses
 * which of two panels at the same spot is visible. The value controls' event handlers update the
 * matching properties at once, and nothing here writes back to AppMainForm, so whoever shows the
 * dialog reads the properties after it closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

    namespace IXVOTIX {


    public class AppPreferences : Form
        {
        /// <summary>
        /// Working copies of the settings; they start from AppMainForm's values and change as soon
        /// as the user edits a control, even if the dialog is later cancelled.
        /// </summary>
        bool    isMultimeterMonochrome;
         bool    isMultimeterDotMatrix;
          /// <summary>
          /// Holds the width itself (1 to 4 from the combo box), while the combo box holds a
          /// zero-based index, so width = index + 1.
          /// </summary>
          int     lineWidth;

        /// <summary>
        /// Chosen channel colors; each one is mirrored as the BackColor of the swatch with the same
        /// letter.
        /// </summary>
        Color   colorA;
        Color   colorB;
        Color   colorC;
        Color   colorD;

        /// <summary>
        /// Clickable color swatches; their Name strings are what pbColor_Click switches on, so a
        /// renamed swatch no longer updates its color.
        /// </summary>
        PictureBox  pbColorA;
        PictureBox  pbColorB;
        PictureBox  pbColorC;
        PictureBox  pbColorD;
        ComboBox    CbLineWidth;

        /// <summary>
        /// Radio buttons whose Name strings drive the two CheckedChanged handlers; each pair shares
        /// one group box, so checking one button unchecks the other.
        /// </summary>
        RadioButton RbSegment;
        RadioButton RbMatrix;
        RadioButton RbColor;
        RadioButton RbMonochrome;

        /// <summary>
        /// Two panels with the same position and size; the tree handler keeps exactly one of them
        /// visible.
        /// </summary>
        Panel   PanGraphics;
        Panel   PanMultimeter;


        public bool IsMultimeterMonochrome
            {
            set { this.isMultimeterMonochrome = value; }
            get { return this.isMultimeterMonochrome; }
            }


        public bool IsMultimeterDotMatrix
            {
            set { this.isMultimeterDotMatrix = value; }
            get { return this.isMultimeterDotMatrix; }
            }


        public int LineWidth
            {
            // Only the field is set while CbLineWidth is still null, as during the constructor's
            // early assignment.
            set {
                this.lineWidth = value;
                if (this.CbLineWidth != null)
                    {
                    // Clamps the index into the combo's range while the field keeps the unclamped
                    // value: with four items, a value of 0 gives index 0 and a value of 7 gives
                    // index 3.
                    int index = value - 1;
                    if (index < 0)
                        index = 0;
                    if (index > this.CbLineWidth.Items.Count - 1)
                        index = this.CbLineWidth.Items.Count - 1;
                    // Assigning SelectedIndex can raise CbLineWidth_SelectedIndexChanged, which
                    // sets LineWidth again to index + 1 and writes the same index back.
                    this.CbLineWidth.SelectedIndex = index;
                    }
                }
            get { return this.lineWidth; }
            }


        public Color ColorA
            {
            set { this.colorA = value; }
            get { return this.colorA; }
            }


        public Color ColorB
            {
            set { this.colorB = value; }
            get { return this.colorB; }
            }


        public Color ColorC
            {
            set { this.colorC = value; }
            get { return this.colorC; }
            }


        public Color ColorD
            {
            set { this.colorD = value; }
            get { return this.colorD; }
            }


        public AppPreferences()
            {
            // Load the current application values first; the swatches and radio buttons built
            // below take their initial state from these fields.
            this.ColorA = AppMainForm.ColorA;
            this.ColorB = AppMainForm.ColorB;
            this.ColorC = AppMainForm.ColorC;
            this.ColorD = AppMainForm.ColorD;
            // CbLineWidth does not exist yet, so the setter stores the value without touching any
            // control.
            this.LineWidth = AppMainForm.LineWidth;
            this.IsMultimeterDotMatrix = AppMainForm.IsMultimeterDotMatrix;
            this.IsMultimeterMonochrome = AppMainForm.IsMultimeterMonochrome;

            // create GUI

            TreeView tvTree = new TreeView();
            this.PanGraphics = new Panel();
            this.PanMultimeter = new Panel();

            Label lbColorA = new Label();
            Label lbColorB = new Label();
            Label lbColorC = new Label();
            Label lbColorD = new Label();
            Label lbLineWidth = new Label();
            Label lbSegment = new Label();
            Label lbMatrix = new Label();
            Label lbColor = new Label();
            Label lbMonochrome = new Label();

            this.pbColorA = new PictureBox();
            this.pbColorB = new PictureBox();
            this.pbColorC = new PictureBox();
            this.pbColorD = new PictureBox();
            this.CbLineWidth = new ComboBox();

            this.RbSegment = new RadioButton();
            this.RbMatrix = new RadioButton();
            this.RbColor = new RadioButton();
            this.RbMonochrome = new RadioButton();

            Button    buttonReset = new Button();
            Button    buttonOk = new Button();
            Button    buttonCancel = new Button();

            GroupBox    gbColors = new GroupBox();
            GroupBox    gbDrawing = new GroupBox();
            GroupBox    gbFont = new GroupBox();
            GroupBox    gbColorMode = new GroupBox();

            //
            // TreeView
            //

            tvTree.Size = new Size(150, 252);
            tvTree.Location = new Point(8, 8);
            // Selecting a node swaps the visible panel through treeView_AfterSelect.
            tvTree.AfterSelect += new TreeViewEventHandler(this.treeView_AfterSelect);

            // create tree nodes
            TreeNode tnGraphics = new TreeNode( AppStrings.PreferencesNodeGraphicsText );
            TreeNode tnMultimeter = new TreeNode( AppStrings.PreferencesNodeMultimeterText);
            // Node names must match the case labels in treeView_AfterSelect; the displayed text
            // comes from AppStrings and plays no part in switching.
            tnGraphics.Name = "tnGraphics";
            tnMultimeter.Name = "tnMultimeter";
            // add nodes to tree
            tvTree.Nodes.Add(tnGraphics);
            tvTree.Nodes.Add(tnMultimeter);

            //
            // Panel
            //

            PanGraphics.Size = new Size(326, 250);
            PanGraphics.Location = new Point(166, 8);
            // The graphics panel starts visible and the multimeter panel at the same spot starts
            // hidden.
            PanGraphics.Visible = true;
            PanGraphics.Controls.Add(gbColors);
            PanGraphics.Controls.Add(gbDrawing);

            //
            // Colors
            //

            gbColors.Text = AppStrings.PreferencesGbColorsText;
            gbColors.Size = new Size(310, 80);
            gbColors.Location = new Point(8, 8);

            gbColors.Controls.Add(    lbColorA    );
            gbColors.Controls.Add(    lbColorB    );
            gbColors.Controls.Add(    lbColorC    );
            gbColors.Controls.Add(    lbColorD    );

            gbColors.Controls.Add(  this.pbColorA   );
            gbColors.Controls.Add(  this.pbColorB   );
            gbColors.Controls.Add(  this.pbColorC   );
            gbColors.Controls.Add(  this.pbColorD   );

            gbColors.Controls.Add(  buttonReset );

            lbColorA.Text = AppStrings.PreferencesLbChannelAText;
            lbColorA.AutoSize = true;
            lbColorA.Location = new Point(16, 28);

            lbColorB.Text = AppStrings.PreferencesLbChannelBText;
            lbColorB.AutoSize = true;
            // Layout is relative: B sits 110 pixels right of A, C and D sit 4 pixels below A and
            // B, and each swatch sits 70 pixels right of its label and 2 pixels lower.
            lbColorB.Location = new Point(lbColorA.Left + 110, lbColorA.Top);

            lbColorC.Text = AppStrings.PreferencesLbChannelCText;
            lbColorC.AutoSize = true;
            lbColorC.Location = new Point(lbColorA.Left, lbColorA.Bottom + 4);

            lbColorD.Text = AppStrings.PreferencesLbChannelDText;
            lbColorD.AutoSize = true;
            lbColorD.Location = new Point(lbColorB.Left, lbColorB.Bottom + 4);

            this.pbColorA.Name = "pbColorA";
            this.pbColorA.BackColor = this.ColorA;
            this.pbColorA.Size = new Size(14, 10);
            this.pbColorA.Location = new Point(lbColorA.Left + 70, lbColorA.Top + 2);
            this.pbColorA.Click += new EventHandler(this.pbColor_Click);

            this.pbColorB.Name = "pbColorB";
            this.pbColorB.BackColor = this.ColorB;
            this.pbColorB.Size = this.pbColorA.Size;
            this.pbColorB.Location = new Point(lbColorB.Left + 70, lbColorB.Top + 2);
            this.pbColorB.Click += new EventHandler(this.pbColor_Click);

            this.pbColorC.Name = "pbColorC";
            this.pbColorC.BackColor = this.ColorC;
            this.pbColorC.Size = this.pbColorA.Size;
            // C and D reuse the X of the swatches above them, so both columns line up whatever the
            // label widths.
            this.pbColorC.Location = new Point(this.pbColorA.Location.X, lbColorC.Top + 2);
            this.pbColorC.Click += new EventHandler(this.pbColor_Click);

            this.pbColorD.Name = "pbColorD";
            this.pbColorD.BackColor = this.ColorD;
            this.pbColorD.Size = this.pbColorA.Size;
            this.pbColorD.Location = new Point(this.pbColorB.Location.X, lbColorD.Top + 2);
            this.pbColorD.Click += new EventHandler(this.pbColor_Click);

            buttonReset.Text = AppStrings.PreferencesBtResetText;
            buttonReset.Size = new Size(60, 24);
            // The reset button sits 30 pixels right of swatch D, level with the bottom of swatch
            // B.
            buttonReset.Location = new Point(this.pbColorD.Right + 30, this.pbColorB.Bottom);
            buttonReset.Click += new EventHandler(this.buttonReset_Click);

            //
            // Drawing
            //

            gbDrawing.Text = AppStrings.PreferencesGbDrawingText;
            gbDrawing.Size = new Size(310, 60);
            gbDrawing.Location = new Point(gbColors.Left, gbColors.Bottom + 8);
            gbDrawing.Controls.Add( lbLineWidth );
            gbDrawing.Controls.Add( CbLineWidth );

            lbLineWidth.Text = AppStrings.PreferencesLbLineWidthText;
            lbLineWidth.AutoSize = true;
            lbLineWidth.Location = new Point(16, 28);

            // Items are the widths 1 to 4 in order, so the item at index i means width i + 1;
            // DropDownList stops the user typing other values.
            this.CbLineWidth.Items.AddRange( new string[] { "1", "2", "3", "4" });
            this.CbLineWidth.DropDownStyle = ComboBoxStyle.DropDownList;
            // Set before the handler is attached, so this default index 1 (width 2) does not reach
            // LineWidth; OnLoad replaces it with the current setting.
            this.CbLineWidth.SelectedIndex = 1;
            this.CbLineWidth.Size = new Size(40, 24);
            this.CbLineWidth.Location = new Point(lbLineWidth.Right + 40, lbLineWidth.Top - 6);
            this.CbLineWidth.SelectedIndexChanged += new EventHandler(this.CbLineWidth_SelectedIndexChanged);

            //
            // Panel
            //

            PanMultimeter.Size = new Size(326, 250);
            PanMultimeter.Location = new Point(166, 8);
            PanMultimeter.Visible = false; // not visible first time
            PanMultimeter.Controls.Add(gbFont);
            PanMultimeter.Controls.Add(gbColorMode);

            //
            // Font
            //

            gbFont.Text = AppStrings.PreferencesGbFontText;
            gbFont.Size = new Size(310, 56);
            gbFont.Location = new Point(8, 8);
            gbFont.Controls.Add(RbSegment);
            gbFont.Controls.Add(RbMatrix);
            gbFont.Controls.Add(lbSegment);
            gbFont.Controls.Add(lbMatrix);

            RbSegment.Name = "RbSegment";
            RbSegment.AutoSize = true;
            // Each button's Checked is set from the loaded field before its own handler is
            // attached; the buttons carry no text, the labels beside them do.
            RbSegment.Checked = !this.IsMultimeterDotMatrix;
            RbSegment.Location = new Point(16, 28);
            RbSegment.CheckedChanged += new EventHandler(this.RbSegmentMatrix_CheckedChanged);

            RbMatrix.Name = "RbMatrix";
            RbMatrix.AutoSize = true;
            RbMatrix.Checked = this.IsMultimeterDotMatrix;
            // Placed relative to RbSegment's Right, and its label is placed relative to its own
            // Right.
            RbMatrix.Location = new Point(RbSegment.Right + 120, RbSegment.Top);
            RbMatrix.CheckedChanged += new EventHandler(this.RbSegmentMatrix_CheckedChanged);
            
            lbSegment.Text = AppStrings.PreferencesLbSegmentText;
            lbSegment.AutoSize = true;
            lbSegment.Location = new Point(RbSegment.Right + 8, RbSegment.Top);
            lbMatrix.Text = AppStrings.PreferencesLbMatrixText;
            lbMatrix.AutoSize = true;
            lbMatrix.Location = new Point(RbMatrix.Right + 8, RbMatrix.Top);

            //
            // Color-Monochrome
            //

            gbColorMode.Text = AppStrings.PreferencesGbColorModeText;
            gbColorMode.Size = new Size(310, 56);
            gbColorMode.Location = new Point(gbFont.Left, gbFont.Bottom + 8);
            gbColorMode.Controls.Add(RbColor);
            gbColorMode.Controls.Add(RbMonochrome);
            gbColorMode.Controls.Add(lbColor);
            gbColorMode.Controls.Add(lbMonochrome);

            RbColor.Name = "RbColor";
            RbColor.AutoSize = true;
            // Same pattern as the font pair: initial state from the loaded field, with the handler
            // attached afterwards.
            RbColor.Checked = !this.IsMultimeterMonochrome;
            RbColor.Location = new Point(16, 28);
            RbColor.CheckedChanged += new EventHandler(this.RbColorMonochrome_CheckedChanged);
            
            RbMonochrome.Name = "RbMonochrome";
            RbMonochrome.AutoSize = true;
            RbMonochrome.Checked = this.IsMultimeterMonochrome;
            RbMonochrome.Location = new Point(RbColor.Right + 120, RbColor.Top);
            RbMonochrome.CheckedChanged += new EventHandler(this.RbColorMonochrome_CheckedChanged);

            lbColor.Text = AppStrings.PreferencesLbColorText;
            lbColor.AutoSize = true;
            lbColor.Location = new Point(RbColor.Right + 8, RbColor.Top);
            lbMonochrome.Text = AppStrings.PreferencesLbMonochromeText;
            lbMonochrome.AutoSize = true;
            lbMonochrome.Location = new Point(RbMonochrome.Right + 8, RbMonochrome.Top);
  
            //
            // Buttons
            //

            buttonOk.Text = "OK";
            buttonOk.Size = new Size(80, 24);
            buttonOk.Location = new Point(300, 272);
            // OK and Cancel only set DialogResult and close the dialog; the properties are already
            // up to date from the handlers.
            buttonOk.DialogResult = DialogResult.OK;

            buttonCancel.Text = AppStrings.PreferencesBtCancelText;
            buttonCancel.Size = new Size(80, 24);
            buttonCancel.Location = new Point(388, 272);
            buttonCancel.DialogResult = DialogResult.Cancel;


            // The title reuses the menu item text with its last three characters removed; that
            // text must be at least three characters long or Substring throws.
            this.Text = AppStrings.MenuStripSettingsPreferencesText.Substring(0,AppStrings.MenuStripSettingsPreferencesText.Length-3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            // Fixed-size dialog with no maximize or minimize box; CenterParent centers it on the
            // owner when it is shown with ShowDialog.
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ClientSize = new Size(500, 308);
            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;

            // Enter triggers OK and Escape triggers Cancel.
            this.AcceptButton = buttonOk;
            this.CancelButton = buttonCancel;

            this.Controls.Add(tvTree);
            this.Controls.Add(PanGraphics);
            this.Controls.Add(PanMultimeter);
            this.Controls.Add(buttonCancel);
            this.Controls.Add(buttonOk);
            }


        /// <summary>
        /// Re-applies AppMainForm's values to the controls each time the form loads; the change
        /// handlers then push them back into the fields.
        /// </summary>
        protected override void OnLoad(EventArgs e)
            {
            // init with main app settings
            base.OnLoad(e);
            this.pbColorA.BackColor = AppMainForm.ColorA;
            this.pbColorB.BackColor = AppMainForm.ColorB;
            this.pbColorC.BackColor = AppMainForm.ColorC;
            this.pbColorD.BackColor = AppMainForm.ColorD;
            // Expects a width from 1 to 4 so the index lands on one of the four items; for example
            // width 3 selects index 2, and the handler stores 3 again.
            this.CbLineWidth.SelectedIndex = AppMainForm.LineWidth-1;
            // Both buttons of each pair are set explicitly; the handlers act only on whichever one
            // ends up checked.
            this.RbSegment.Checked = !AppMainForm.IsMultimeterDotMatrix;
            this.RbMatrix.Checked = AppMainForm.IsMultimeterDotMatrix;
            this.RbColor.Checked = !AppMainForm.IsMultimeterMonochrome;
            this.RbMonochrome.Checked = AppMainForm.IsMultimeterMonochrome;
            }


        /// <summary>
        /// Draws a separator at y = 259 across the panel area, just under the panels (8 + 250 =
        /// 258) and above the OK and Cancel buttons at y = 272.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
            {
            Graphics g = e.Graphics;
            g.DrawLine(SystemPens.ControlDark, 166, 259, 491, 259);
            }


        void treeView_AfterSelect(object sender, TreeViewEventArgs e)
            {
            // select the panel in relation with the selected node
            switch (e.Node.Name)
                {
                // Any other node name matches no case and leaves both panels as they were.
                case "tnGraphics":
                    this.PanGraphics.Visible = true;
                    this.PanMultimeter.Visible = false;
                    break;
                case "tnMultimeter":
                    this.PanGraphics.Visible = false;
                    this.PanMultimeter.Visible = true;
                    break;
                }
            }


        /// <summary>
        /// Shared by all four swatches; the sender's Name picks which color property gets the new
        /// color.
        /// </summary>
        void pbColor_Click(object sender, EventArgs e)
            {
            // short circuit the type
            PictureBox pb = sender as PictureBox;
            // Senders that are not a PictureBox are ignored.
            if (pb != null)
                {
                // run the color dialog
                ColorDialog cdColor = new ColorDialog();
                // The dialog opens on the swatch's current color with the custom color section
                // expanded.
                cdColor.FullOpen = true;
                cdColor.Color = pb.BackColor;
                // If the user cancels, neither the swatch nor the property changes.
                if (cdColor.ShowDialog() == DialogResult.OK)
                    {
                    pb.BackColor = cdColor.Color;
                    // short circuit the name
                    switch (pb.Name)
                        {
                        case "pbColorA":
                            this.ColorA = cdColor.Color;
                            break;
                        case "pbColorB":
                            this.ColorB = cdColor.Color;
                            break;
                        case "pbColorC":
                            this.ColorC = cdColor.Color;
                            break;
                        case "pbColorD":
                            this.ColorD = cdColor.Color;
                            break;
                        }
                    }
                }
            }


        /// <summary>
        /// Restores four fixed default channel colors in both the properties and the swatches; line
        /// width and the multimeter settings stay as they are.
        /// </summary>
        void buttonReset_Click(object sender, EventArgs e)
            {
            // short circuit the type
            Button bt = sender as Button;
            if (bt != null)
                {
                this.ColorA = Color.FromArgb(70, 120, 255);
                this.ColorB = Color.FromArgb(255, 70, 70);
                this.ColorC = Color.FromArgb(0, 170, 0);
                this.ColorD = Color.FromArgb(220, 150, 0);
                this.pbColorA.BackColor = this.ColorA;
                this.pbColorB.BackColor = this.ColorB;
                this.pbColorC.BackColor = this.ColorC;
                this.pbColorD.BackColor = this.ColorD;
                }
            }


        /// <summary>
        /// Converts the zero-based selection back to a width: index 0 gives 1 and index 3 gives 4.
        /// </summary>
        void CbLineWidth_SelectedIndexChanged(object sender, EventArgs e)
            {
            // short circuit the type
            ComboBox cb = sender as ComboBox;
            if (cb != null)
                {
                this.LineWidth = cb.SelectedIndex + 1;
                }
            }


        /// <summary>
        /// A change within the pair raises CheckedChanged on both buttons, once for the one being
        /// unchecked and once for the one being checked; only the checked one passes the test, so
        /// the property is set once.
        /// </summary>
        void RbSegmentMatrix_CheckedChanged(object sender, EventArgs e)
            {
            // short circuit the type
            RadioButton rb = sender as RadioButton;
            if (rb != null  && rb.Checked == true)
                {
                switch (rb.Name)
                    {
                    case "RbSegment":
                        this.IsMultimeterDotMatrix = false;
                        break;
                    case "RbMatrix":
                        this.IsMultimeterDotMatrix = true;
                        break;
                    // Any other name falls back to the segment font.
                    default:
                        this.IsMultimeterDotMatrix = false;
                        break;
                    }
                }
            }


        /// <summary>
        /// Same pattern as RbSegmentMatrix_CheckedChanged for the color and monochrome pair; an
        /// unknown name means color.
        /// </summary>
        void RbColorMonochrome_CheckedChanged(object sender, EventArgs e)
            {
            // short circuit the type
            RadioButton rb = sender as RadioButton;
            if (rb != null  && rb.Checked == true)
                {
                switch (rb.Name)
                    {
                    case "RbColor":
                        this.IsMultimeterMonochrome = false;
                        break;
                    case "RbMonochrome":
                        this.IsMultimeterMonochrome = true;
                        break;
                    default:
                        this.IsMultimeterMonochrome = false;
                        break;
                    }
                }
            }
        }
    }
