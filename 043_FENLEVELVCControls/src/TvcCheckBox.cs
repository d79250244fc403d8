/*
 * A CheckBox that paints its own text and state glyph, taking the glyph either from a custom
 * ImageList through a TvcCBImageIndexes or from ControlCom's shared bitmaps. Each Paint event runs
 * DrawItem, which first calls GetDrawData to pick the glyph and measure the text rectangle, then
 * fills the background and draws the text and the glyph. AutoAdjustSize reuses GetDrawData to
 * resize the box when AutoSize is on. Boxes with the same nonzero GroupIndex under one parent act
 * as a group: checking one unchecks the others, and AllowAllUnchecked, copied across the group,
 * decides whether the last checked box may be cleared. An optional Associate control has its
 * Enabled state follow Checked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FENLEVEL.VC.Controls {
    public class TvcCheckBox : CheckBox {
        /// <summary>
        /// Chooses the glyph for the Indeterminate state; it matters only when no custom image
        /// applies.
        /// </summary>
        public enum GrayedStyle {
            GsNormal, // = 0
            GsQuestionMark, // = 1
            GsBlueQuestionMark, // = 2
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Control whose Enabled state follows Checked, recursing into child controls when it is a
        /// UserControl (see EnableCtrl).
        /// </summary>
        private Control FAssociate;
        private bool FAllowAllUnchecked = true;
        private bool FAutoSize;
        /// <summary>
        /// GetDrawData replaces this with the paint event's Graphics before DrawItem draws, so
        /// painting goes to the current paint surface.
        /// </summary>
        private Graphics FGraphics;
        private TvcCBImageIndexes FCustomImages;
        /// <summary>
        /// True when this box created FCustomImages itself; false after ListViewCreate hands in a
        /// set from outside.
        /// </summary>
        private bool FCustomImagesOwned;
        /// <summary>
        /// When true, Unchecked moves to Indeterminate (or to Checked) and Indeterminate moves to
        /// Checked; see Toggle.
        /// </summary>
        private bool FGrayedToChecked;
        /// <summary>
        /// 0 puts the box in no group; any other value groups it with siblings that have the same
        /// value.
        /// </summary>
        private int FGroupIndex;
        private bool FRadioStyle;
        private bool FSingleLine;
        /// <summary>
        /// Set once AutoAdjustSize has run, so later design-time resizes run the size adjustment
        /// again.
        /// </summary>
        private bool FSizable;
        private string FStringData;
        private GrayedStyle FGrayStyle = GrayedStyle.GsNormal;
        private bool FWordWrap;


        public TvcCheckBox() {
            InitializeComponent();
            CreateCommon(this);
            // The box owns its index set and is passed as its owner, so any change to the indexes
            // or to the image list repaints the box.
            FCustomImages = new TvcCBImageIndexes(this as FENLEVEL.VC.Controls.TvcCheckBox);
            FCustomImagesOwned = true;
            FAllowAllUnchecked = true;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                FAssociate.Dispose();
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // vcCheckBox
            // 
            CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.MinimumSize = new System.Drawing.Size(80, 17);
            this.FontChanged += new System.EventHandler(this.vcCheckBox_FontChanged);
            this.Resize += new System.EventHandler(this.vcCheckBox_Resize);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.vcCheckBox_Paint);
            this.CheckedChanged +=new EventHandler(vcCheckBox_CheckedChanged);
            this.EnabledChanged +=new EventHandler(vcCheckBox_EnabledChanged);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Replaces the box's own index set with one supplied by the caller and records that the
        /// box does not own it.
        /// </summary>
        protected void ListViewCreate(Component owner, TvcCBImageIndexes customImages) {
            CreateCommon(owner);
            FCustomImages = customImages;
            FCustomImagesOwned = false;
        }

        private void CreateCommon(Component owner) {
            FGrayedToChecked = true;
            FGraphics = this.CreateGraphics();
        }

        protected override CreateParams CreateParams {
            get {
                // Demands unmanaged-code permission, which throws a SecurityException when a
                // caller lacks it, then clears bit 0x04 of the window style supplied by the base
                // CheckBox.
                new System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode).Demand();
                CreateParams createParams = base.CreateParams;
                createParams.Style &= ~0x04;
                return createParams;
            }
        }

        /// <summary>
        /// GetDrawData must run first, because it selects the glyph, computes the text rectangle
        /// and points FGraphics at pea.Graphics.
        /// </summary>
        private void DrawItem(PaintEventArgs pea) {
            Image bitmap = null;
            Rectangle focRect = new Rectangle();
            Rectangle rect = new Rectangle();
            bool tempBitmap;
            StringFormat drawOptions = new StringFormat();
            SolidBrush bru = new SolidBrush(this.BackColor);

            GetDrawData(pea.Graphics, out bitmap, ref focRect, ref rect, ref drawOptions, out tempBitmap);
            // Sets the control height to the measured height, so the box grows or shrinks to fit
            // its text on every paint.
            Height = rect.Height;

            try {
                focRect.Inflate(1, 1);
                // Clears the whole clip area to BackColor before the text and glyph are drawn over
                // it; the brush then switches to ForeColor for the text.
                FGraphics.FillRectangle(bru, FGraphics.ClipBounds);
                focRect.Inflate(-1, -1);
                bru.Color = ForeColor;
                FGraphics.DrawString(Text, this.Font, bru, focRect);

                // Left-aligned text puts the glyph against the right edge; any other alignment
                // puts it at x = 0, matching the text offset GetDrawData chose.
                if (TextAlign == ContentAlignment.TopLeft ||
                    TextAlign == ContentAlignment.MiddleLeft ||
                    TextAlign == ContentAlignment.BottomLeft)
                    rect.X = Width - bitmap.Width;
                else
                    rect.X = 0;

                // With word wrap the glyph lines up with the first text line; otherwise it is
                // centred, so Height 17 and a 13-pixel glyph give (17 - 13 + 1) / 2 = 2.
                if (FWordWrap)
                    rect.Y = focRect.Top + 1;
                else
                    rect.Y = (Height - bitmap.Height + 1) / 2;

                FGraphics.DrawImage(bitmap, rect.X, rect.Y);
            }
            finally {
            }
        }

        /// <summary>
        /// Fills bitmap with the glyph for the current state and focRect and rect with the text
        /// area, and sets FSingleLine; tempBitMap reports whether the glyph came from the custom
        /// image list. It also stores graphics in FGraphics, which both DrawItem and AutoAdjustSize
        /// rely on.
        /// </summary>
        private void GetDrawData(Graphics graphics, out Image bitmap, 
            ref Rectangle focRect, ref Rectangle rect, ref StringFormat drawOptions, out bool tempBitMap) {
            bitmap = null;
            tempBitMap = false;
            // FSingleLine stays true unless the word-wrap branch measures more than one font line.
            FSingleLine = true;
            drawOptions.Alignment = System.Drawing.StringAlignment.Near;

            FGraphics = graphics;
            try {
                rect = ClientRectangle;
                int customIndex = -1;
                // Custom images are considered only while an image list is set; the slot depends
                // on CheckState and on Enabled, and design mode counts as enabled.
                if (FCustomImages.FImages != null) {
                    if (this.Enabled || this.DesignMode) {
                        switch (CheckState) {
                            case System.Windows.Forms.CheckState.Checked: customIndex = FCustomImages.CheckedEnabledIndex; break;
                            case System.Windows.Forms.CheckState.Unchecked: customIndex = FCustomImages.UncheckedEnabledIndex; break;
                            case System.Windows.Forms.CheckState.Indeterminate: customIndex = FCustomImages.GrayedEnabledIndex; break;
                        }
                    }
                    else {
                        switch (CheckState) {
                            case System.Windows.Forms.CheckState.Checked: customIndex = FCustomImages.CheckedDisabledIndex; break;
                            case System.Windows.Forms.CheckState.Unchecked: customIndex = FCustomImages.UncheckedDisabledIndex; break;
                            case System.Windows.Forms.CheckState.Indeterminate: customIndex = FCustomImages.GrayedDisabledIndex; break;
                        }
                    }
                    // An index of -1 or one past the end, for example 5 in a list of 3 images,
                    // falls back to the built-in glyph below.
                    if (customIndex < 0 || customIndex >= FCustomImages.FImages.Images.Count)
                        customIndex = -1;
                }
                ControlCom.ImageIndexes resIndex;
                if (customIndex < 0) {
                    // Starting value only; the branches below overwrite it for every CheckState.
                    resIndex = ControlCom.ImageIndexes.iiChecked;
                    if (this.Enabled || this.DesignMode) {
                        // Radio style has no grayed glyph, so any state other than Checked draws
                        // the unchecked radio.
                        if (FRadioStyle) {
                            resIndex = (CheckState == System.Windows.Forms.CheckState.Checked ?
                                ControlCom.ImageIndexes.iiRadioChecked : ControlCom.ImageIndexes.iiRadioUnchecked);
                        }
                        else {
                            switch (CheckState) {
                                case System.Windows.Forms.CheckState.Checked: resIndex = ControlCom.ImageIndexes.iiChecked; break;
                                case System.Windows.Forms.CheckState.Unchecked: resIndex = ControlCom.ImageIndexes.iiUnchecked; break;
                                case System.Windows.Forms.CheckState.Indeterminate: {
                                    switch (FGrayStyle) {
                                        // An enabled grayed box with the normal style reuses the
                                        // disabled unchecked glyph.
                                        case GrayedStyle.GsNormal: resIndex = ControlCom.ImageIndexes.iiDisUnchecked; break;
                                        case GrayedStyle.GsQuestionMark: resIndex = ControlCom.ImageIndexes.iiQMark; break;
                                        case GrayedStyle.GsBlueQuestionMark: resIndex = ControlCom.ImageIndexes.iiBlueQMark; break;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    else {
                        if (FRadioStyle) {
                            resIndex = (CheckState == System.Windows.Forms.CheckState.Checked ?
                                ControlCom.ImageIndexes.iiRadioDisChecked : ControlCom.ImageIndexes.iiRadioDisUnchecked);
                        }
                        else {
                            switch (CheckState) {
                                case System.Windows.Forms.CheckState.Checked: resIndex = ControlCom.ImageIndexes.iiDisChecked; break;
                                case System.Windows.Forms.CheckState.Unchecked: resIndex = ControlCom.ImageIndexes.iiDisUnchecked; break;
                                // A disabled grayed box shows the disabled grayed glyph for
                                // GsNormal and one question-mark glyph for both question-mark
                                // styles.
                                case System.Windows.Forms.CheckState.Indeterminate: resIndex = (FGrayStyle == GrayedStyle.GsNormal ?
                                    ControlCom.ImageIndexes.iiDisGrayed : ControlCom.ImageIndexes.iiDisQMark); break;
                            }
                        }
                    }
                    bitmap = ControlCom.GetSharedBitmap(resIndex);
                }
                else {
                    // customIndex can only be non-negative when FImages is non-null, so the blank
                    // 16x16 bitmap is replaced on this path.
                    bitmap = new Bitmap(16, 16);
                    if (FCustomImages.FImages != null)
                        bitmap = FCustomImages.FImages.Images[customIndex];
                    tempBitMap = true;
                }

                SolidBrush brush = new SolidBrush(Color.Green);
                // Text starts at x = 1 when left-aligned, because the glyph sits on the right;
                // otherwise it starts after the glyph plus 5 pixels, so a 13-pixel glyph gives x =
                // 18.
                if (TextAlign == ContentAlignment.TopLeft ||
                    TextAlign == ContentAlignment.MiddleLeft ||
                    TextAlign == ContentAlignment.BottomLeft)
                    rect.X = 1;
                else
                    rect.X = bitmap.Width + 5;

                if (FWordWrap) {
                    // Wrapped text leaves room for the right-hand glyph when left-aligned;
                    // otherwise its width is Width - 1.
                    if (TextAlign == ContentAlignment.TopLeft ||
                        TextAlign == ContentAlignment.MiddleLeft ||
                        TextAlign == ContentAlignment.BottomLeft)
                        rect.Width = Width - bitmap.Width - 4;
                    else
                        rect.Width = Width - 1;
                    rect.Y = 1;
                    rect.Height = Height + 1;
                    focRect = rect;
                    // LineLimit keeps only whole lines. The measured height sets the final
                    // rectangle: one 13-pixel line gives 1 + 13 + 1 = 15.
                    drawOptions.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.LineLimit;
                    Size sz = FGraphics.MeasureString(Text, this.Font, focRect.Width, drawOptions).ToSize();
                    FGraphics.DrawString(Text, this.Font, brush, focRect);
                    FSingleLine = sz.Height == this.Font.Height;
                    rect.Height = rect.Top + sz.Height + 1;
                    focRect = rect;
                }
                else {
                    drawOptions.FormatFlags |= StringFormatFlags.NoWrap;
                    Size sz = FGraphics.MeasureString(Text, this.Font, rect.Width, drawOptions).ToSize();
                    int w = sz.Width;
                    // Each '&' in Text takes Font.Size, truncated, off the measured width: 60
                    // pixels with one '&' at 8.25 pt gives 52.
                    for (int i = 0; i < Text.Length; i++) if (Text[i] == '&') w -= (int)this.Font.Size;
                    // The width adds the text's own left offset, so the right edge lands at 2 ×
                    // Left + w.
                    rect.Width = rect.Left + w;

                    int h = sz.Height;
                    // The row is at least as tall as the glyph.
                    if (h < bitmap.Height) h = bitmap.Height;
                    // Places the row near the vertical middle and rounds down: Height 17 and h 13
                    // give (4 × 5 - 5) / 10 = 1.
                    rect.Y = ((Height - h) * 5 - 5) / 10;
                    rect.Height = rect.Top + h + 1;
                    // Clips the result to the client area so the rectangle never extends outside
                    // the control.
                    rect.Intersect(this.ClientRectangle);
                    focRect = rect;
                }
            }
            finally {
            }
        }

        /// <summary>
        /// Turning AutoSize on resizes the box at once; turning it off keeps the current size.
        /// </summary>
        private void SetAutoSize(bool value) {
            if (FAutoSize == value) return;
            FAutoSize = value;
            AutoAdjustSize();
            Invalidate();
        }

        private void SetGrayStyle(GrayedStyle value) {
            if (FGrayStyle == value) return;
            FGrayStyle = value;
            // Only a box that is drawn grayed needs a repaint for a new style.
            if (CheckState == System.Windows.Forms.CheckState.Indeterminate)
                Invalidate();
        }

        protected void SetParent(UserControl pControlarent) {
            // Applies this box's AllowAllUnchecked to the other members of its group under the
            // current Parent.
            SyncAllowAllUnchecked();
        }

        /// <summary>
        /// Advances CheckState one step. With GrayedToChecked: Unchecked → Indeterminate
        /// (ThreeState) or Checked, Checked → Unchecked, Indeterminate → Checked. Without it:
        /// Unchecked → Checked, Checked → Indeterminate (ThreeState) or Unchecked, Indeterminate →
        /// Unchecked.
        /// </summary>
        protected void Toggle() {
            if (FGrayedToChecked) {
                switch (CheckState) {
                    case System.Windows.Forms.CheckState.Unchecked: CheckState = (ThreeState ? System.Windows.Forms.CheckState.Indeterminate : System.Windows.Forms.CheckState.Checked); break;
                    case System.Windows.Forms.CheckState.Checked: CheckState = System.Windows.Forms.CheckState.Unchecked; break;
                    case System.Windows.Forms.CheckState.Indeterminate: CheckState = System.Windows.Forms.CheckState.Checked; break;
                }
            }
            else {
                switch (CheckState) {
                    case System.Windows.Forms.CheckState.Unchecked: CheckState = System.Windows.Forms.CheckState.Checked; break;
                    case System.Windows.Forms.CheckState.Checked: CheckState = (ThreeState ? System.Windows.Forms.CheckState.Indeterminate : System.Windows.Forms.CheckState.Unchecked); break;
                    case System.Windows.Forms.CheckState.Indeterminate: CheckState = System.Windows.Forms.CheckState.Unchecked; break;
                }
            }
        }

        private void UpdateAssociate() {
            // Nothing happens when no associate is set.
            if (FAssociate != null)
                EnableCtrl(FAssociate, true);
        }

        /// <summary>
        /// Exposes the live index set, unlike ImageIndexes, which returns a copy.
        /// </summary>
        protected TvcCBImageIndexes CustomImages {
            get { return FCustomImages; }
        }

        [Browsable(false)]
        public bool CustomImagesOwned {
            get { return FCustomImagesOwned; }
        }

        /// <summary>
        /// Does nothing unless AutoSize is on. It measures through GetDrawData with a short-lived
        /// Graphics, with attrRect receiving the text area and clientRect the full rectangle. When
        /// they differ, or when the text area does not end at the client edges, it widens the area
        /// to include the glyph and sets Width and Height from it.
        /// </summary>
        [Browsable(false)]
        private void AutoAdjustSize() {
            if (!FAutoSize)
                return;
            Rectangle attrRect = new Rectangle();
            Rectangle clientRect = new Rectangle();
            Image bitmap = null;
            StringFormat strDrawOptions = new StringFormat();
            // Marks the box as sized so design-time Resize events run this method again.
            FSizable = true;

            try {
                bool tempBitmap;
                using (Graphics measureGraphics = this.CreateGraphics())
                    GetDrawData(measureGraphics, out bitmap, ref attrRect, ref clientRect, ref strDrawOptions, out tempBitmap);
                if (clientRect.Left != attrRect.Left ||
                    clientRect.Right != attrRect.Right ||
                    clientRect.Top != attrRect.Top ||
                    clientRect.Bottom != attrRect.Bottom ||
                    attrRect.Right != ClientRectangle.Right ||
                    attrRect.Bottom != ClientRectangle.Bottom) {
                    clientRect = attrRect;
                    // MiddleLeft text widens the area to the right for the glyph; other alignments
                    // move the left edge back by the glyph width plus the 5-pixel gap GetDrawData
                    // added.
                    if (TextAlign == ContentAlignment.MiddleLeft) {
                        attrRect.X -= 2;
                        attrRect.Width += bitmap.Width + 3;
                    }
                    else
                        attrRect.X -= bitmap.Width + 5;
                    // Size comes from the adjusted edges plus 1 and 2 pixels: an area from x 1 to
                    // 61 gives Width 61.
                    Width = attrRect.Right - attrRect.Left + 1;
                    Height = attrRect.Bottom - attrRect.Top + 2;
                }
            }
            finally {
            }
        }

        /// <summary>
        /// Same cycle as Toggle, but it starts from the checkState argument instead of the current
        /// state, so it sets the state that follows the given one: passing Checked gives Unchecked.
        /// </summary>
        private void SetCheckState(CheckState checkState) {
            if (FGrayedToChecked) {
                switch (checkState) {
                    case CheckState.Unchecked: CheckState = (ThreeState ? CheckState.Indeterminate : CheckState.Checked); break;
                    case CheckState.Checked: CheckState = CheckState.Unchecked; break;
                    case CheckState.Indeterminate: CheckState = CheckState.Checked; break;
                }
            }
            else {
                switch (checkState) {
                    case CheckState.Unchecked: CheckState = CheckState.Checked; break;
                    case CheckState.Checked: CheckState = (ThreeState ? CheckState.Indeterminate : CheckState.Unchecked); break;
                    case CheckState.Indeterminate: CheckState = CheckState.Unchecked; break;
                }
            }
        }

        /// <summary>
        /// Reflects the last GetDrawData run; it is false only when wrapped text measured taller
        /// than one font line.
        /// </summary>
        [Browsable(false)]
        public bool SingleLine {
            get { return FSingleLine; }
        }

        /// <summary>
        /// Stored and returned as it is; nothing in the control reads it.
        /// </summary>
        [Browsable(false)]
        public string StringData {
            get { return FStringData; }
            set { FStringData = value; }
        }

        [Category("Fenlevel")]
        [DefaultValue(true)]
        public bool AllowAllUnchecked {
            get { return FAllowAllUnchecked; }
            set { SetAllowAllUnchecked(value); }
        }

        [Category("Fenlevel")]
        [DefaultValue(System.Reflection.PropertyAttributes.None)]
        public Control Associate {
            get { return FAssociate; }
            set { SetAssociate(value); }
        }

        /// <summary>
        /// Replaces the base AutoSize with the control's own sizing; the base property is never set
        /// here.
        /// </summary>
        [Category("Fenlevel")]
        [DefaultValue(false)]
        public override bool AutoSize {
            get { return FAutoSize; }
            set { SetAutoSize(value); }
        }

        /// <summary>
        /// Setting different text re-runs AutoAdjustSize and repaints; setting the same text does
        /// nothing.
        /// </summary>
        [Category("Fenlevel")]
        public override string Text {
            get { return GetText(); }
            set { SetText(value); }
        }

        [Category("Fenlevel")]
        [DefaultValue(GrayedStyle.GsNormal)]
        public GrayedStyle GrayStyle {
            get { return FGrayStyle; }
            set { SetGrayStyle(value); }
        }

        /// <summary>
        /// A change applies from the next Toggle or SetCheckState and needs no repaint.
        /// </summary>
        [Category("Fenlevel")]
        [DefaultValue(true)]
        public bool GrayedToChecked {
            get { return FGrayedToChecked; }
            set { FGrayedToChecked = value; }
        }

        [Category("Fenlevel")]
        [DefaultValue(0)]
        public int GroupIndex {
            get { return FGroupIndex; }
            set { SetGroupIndex(value); }
        }

        /// <summary>
        /// The getter returns a copy made by IdxString, so editing the returned object changes
        /// nothing here. Assign it back to apply it, which copies the six indexes without a
        /// repaint.
        /// </summary>
        [Category("Fenlevel")]
        public TvcCBImageIndexes ImageIndexes {
            get { return GetImageIndexes(); }
            set { SetImageIndexes(value); }
        }

        /// <summary>
        /// Reads and writes the image list of the current index set; setting it repaints the box.
        /// </summary>
        [Category("Fenlevel")]
        public ImageList ImageList {
            get { return GetImageList(); }
            set { SetImageList(value); }
        }

        [Category("Fenlevel")]
        [DefaultValue(false)]
        public bool RadioStyle {
            get { return FRadioStyle; }
            set { SetRadioStyle(value); }
        }

        [Category("Fenlevel")]
        [DefaultValue(false)]
        public bool WordWrap {
            get { return FWordWrap; }
            set { SetWordWrap(value); }
        }

        private TvcCBImageIndexes GetImageIndexes() {
            TvcCBImageIndexes result;
            result = FCustomImages.IdxString();
            return result;
        }

        private ImageList GetImageList() {
            return FCustomImages.FImages;
        }

        public void SetImageIndexes(TvcCBImageIndexes value) {
            FCustomImages.SetIdxString(value);
        }

        public void SetImageList(ImageList value) {
            FCustomImages.SetImages(value);
        }

        private void vcCheckBox_EnabledChanged(object sender, EventArgs e) {
            Invalidate();
        }

        private void vcCheckBox_FontChanged(object sender, EventArgs e) {
            Invalidate();
        }

        private void vcCheckBox_Paint(object sender, PaintEventArgs e) {
            // Every paint is fully custom, with DrawItem drawing the background, the text and the
            // glyph.
            DrawItem(e);
        }

        private void vcCheckBox_Resize(object sender, EventArgs e) {
            // Runs only in the designer, and only after AutoAdjustSize has run once.
            if (FSizable && DesignMode)
                AutoAdjustSize();
        }

        private void vcCheckBox_CheckedChanged(object sender, EventArgs e) {
            // Group rule for boxes that share a nonzero GroupIndex under the same Parent. When
            // this box becomes checked, every other checked member is unchecked. When it becomes
            // unchecked and AllowAllUnchecked is false, it is checked again if no other member is
            // checked.
            if (Parent != null && FGroupIndex != 0) {
                // Holds the new Checked value: true means this box was just checked and the others
                // must be cleared.
                bool wantToUncheck = Checked;
                if (wantToUncheck || !FAllowAllUnchecked) {
                    int groupCheckedCount = 0;
                    for (int i = 0; i < Parent.Controls.Count; i++) {
                        if (Parent.Controls[i] is TvcCheckBox) {
                            TvcCheckBox cbox = Parent.Controls[i] as TvcCheckBox;
                            if (cbox != this) {
                                if (cbox.Checked && cbox.FGroupIndex == FGroupIndex) {
                                    // Clearing another box raises that box's own CheckedChanged;
                                    // that run finds this box checked, so it does not check itself
                                    // again.
                                    if (wantToUncheck) cbox.Checked = false;
                                    else groupCheckedCount++;
                                }
                            }
                        }
                    }
                    // Setting Checked here raises CheckedChanged again, which takes the checked
                    // branch; no other member is checked, so it ends there.
                    if (!wantToUncheck && groupCheckedCount == 0)
                        Checked = true;  // re-check.
                }
            }
            // The associate follows the final Checked value, after any re-check above.
            UpdateAssociate();
            Invalidate();
        }

        public void SetWordWrap(bool value) {
            if (FWordWrap == value) return;
            FWordWrap = value;
            AutoAdjustSize();
            Invalidate();
        }

        private string GetText() {
            string result;
            result = base.Text;
            return result;
        }

        private void SetText(string value) {
            if (base.Text == value) return;
            base.Text = value;
            AutoAdjustSize();
            Invalidate();
        }

        public void SetAllowAllUnchecked(bool value) {
            // The value is then copied to every other member of the group, so the whole group
            // shares one setting.
            FAllowAllUnchecked = value;
            SyncAllowAllUnchecked();
        }

        public void SetGroupIndex(int value) {
            FGroupIndex = value;
            // In the designer, joining a group turns radio style on; setting the index back to 0
            // does not turn it off.
            if (value != 0 && DesignMode) SetRadioStyle(true);
            SyncAllowAllUnchecked();
        }

        public void SyncAllowAllUnchecked() {
            // Writes the flag straight into the siblings' fields, so no setter runs and nothing
            // recurses; a box without a parent or in group 0 is skipped.
            if (Parent == null || FGroupIndex == 0) return;
            for (int i = 0; i < Parent.Controls.Count; i++) {
                if (Parent.Controls[i] is TvcCheckBox) {
                    TvcCheckBox cbx = Parent.Controls[i] as TvcCheckBox;
                    if (cbx != this)
                        if (cbx.FGroupIndex == FGroupIndex)
                            cbx.FAllowAllUnchecked = FAllowAllUnchecked;
                }
            }
        }

        public void SetRadioStyle(bool value) {
            // Repaints on every call, even when the value is unchanged.
            FRadioStyle = value;
            Invalidate();
        }

        public void SetAssociate(Control value) {
            // Assigning the same control again is ignored; null detaches without touching the old
            // control's Enabled.
            if (FAssociate == value) return;
            FAssociate = value;
            if (FAssociate != null)
                UpdateAssociate();
        }

        public void EnableCtrl(System.Windows.Forms.Control ctrl, bool doCtrl) {
            // Sets ctrl.Enabled to Checked when doCtrl is true; then, only for a UserControl,
            // repeats for each child with doCtrl true, recursing through nested UserControls.
            if (doCtrl) ctrl.Enabled = Checked;
            if (!(ctrl is System.Windows.Forms.UserControl)) return;
            for (int i = 0; i < ((ctrl as System.Windows.Forms.UserControl).Controls.Count); i++) {
                if (doCtrl || !((ctrl as System.Windows.Forms.UserControl).Controls[i] == null)) {
                    EnableCtrl(((ctrl as System.Windows.Forms.UserControl).Controls[i]),true);
                }
            }
        }


    }
}
