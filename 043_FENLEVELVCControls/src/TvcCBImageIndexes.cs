/*
 * Holds six image-list indexes, one per check state (checked, grayed, unchecked) for enabled and
 * for disabled drawing, plus the ImageList they point into, for a check box that paints its own
 * glyph. Each index setter goes through SetIndex, which stores the value and repaints the owner
 * only when the value changes and only if the owner is a Control. A value of -1 in any slot means
 * no custom image, and the painting code treats an index outside the list the same way. IdxString
 * copies all six indexes out and SetIdxString copies them in.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace FENLEVEL.VC.Controls {
    [DesignTimeVisible(false)]
    public class TvcCBImageIndexes : Component {
        private System.ComponentModel.IContainer components = null;

        private int FCheckedDisabledIndex;
        private int FCheckedEnabledIndex;
        private int FGrayedDisabledIndex;
        private int FGrayedEnabledIndex;
        /// <summary>
        /// The check box reads this field directly when choosing and drawing a custom glyph;
        /// assigning it through SetImages also repaints the owner.
        /// </summary>
        public ImageList FImages;
        /// <summary>
        /// Null when built through the container constructor, in which case no change repaints
        /// anything.
        /// </summary>
        private Component FOwner;
        private int FUncheckedDisabledIndex;
        private int FUncheckedEnabledIndex;

        /// <summary>
        /// aOwner is repainted when an index or the image list changes; every index starts at -1, so
        /// the built-in glyphs are used until an index is set.
        /// </summary>
        public TvcCBImageIndexes(Component aOwner) : base() {
            FOwner = aOwner;
            FCheckedEnabledIndex = -1;
            FCheckedDisabledIndex = -1;
            FGrayedEnabledIndex = -1;
            FGrayedDisabledIndex = -1;
            FUncheckedEnabledIndex = -1;
            FUncheckedDisabledIndex = -1;
        }

        ~TvcCBImageIndexes() {
            SetImages(null);
        }

        /// <summary>
        /// This constructor starts every index at -1, so the built-in glyphs are used.
        /// </summary>
        public TvcCBImageIndexes(IContainer container) : this((Component)null) {
            // Adding to the container means the container disposes this component along with
            // itself; the owner stays null.
            container.Add(this);
        }

        //------------------------------------------------

        public int CheckedDisabledIndex {
            get { return FCheckedDisabledIndex; }
            set { SetCheckedDisabledIndex(value); }
        }

        public int CheckedEnabledIndex {
            get { return FCheckedEnabledIndex; }
            set { SetCheckedEnabledIndex(value); }
        }

        public int GrayedDisabledIndex {
            get { return FGrayedDisabledIndex; }
            set { SetGrayedDisabledIndex(value); }
        }

        public int GrayedEnabledIndex {
            get { return FGrayedEnabledIndex; }
            set { SetGrayedEnabledIndex(value); }
        }

        public int UncheckedDisabledIndex {
            get { return FUncheckedDisabledIndex; }
            set { SetUncheckedDisabledIndex(value); }
        }

        public int UncheckedEnabledIndex {
            get { return FUncheckedEnabledIndex; }
            set { SetUncheckedEnabledIndex(value); }
        }

        //------------------------------------------------

        public void SetImages(ImageList value) {
            // Any assignment repaints the owner, even when the same list or null is set again.
            FImages = value;
            ImageListChanged(this);
        }

        /// <summary>
        /// Formats one index followed by a comma and leaves the number out for -1: 5 gives "5,",
        /// and -1 gives ",".
        /// </summary>
        private string RStr(int value) {
            string result = "";
            result = value != -1 ? value.ToString() : "";
            result += ",";
            return result;
        }

        /// <summary>
        /// Returns a new instance holding the same six indexes but not the image list. Its owner is
        /// this object, not a Control, so setting indexes on the copy repaints nothing and leaves
        /// this object unchanged.
        /// </summary>
        public TvcCBImageIndexes IdxString() {
            TvcCBImageIndexes result;
            // The property setters on tmp run through SetIndex, but ImageListChanged ignores
            // non-Control owners, so nothing is repainted while copying.
            TvcCBImageIndexes tmp = new TvcCBImageIndexes(this);
            tmp.CheckedEnabledIndex = FCheckedEnabledIndex;
            tmp.GrayedEnabledIndex = FGrayedEnabledIndex;
            tmp.UncheckedEnabledIndex = FUncheckedEnabledIndex;
            tmp.CheckedDisabledIndex = FCheckedDisabledIndex;
            tmp.GrayedDisabledIndex = FGrayedDisabledIndex;
            tmp.UncheckedDisabledIndex = FUncheckedDisabledIndex;
            result = tmp;
            return result;
        }

        /// <summary>
        /// Writes all six indexes straight into the fields and bypasses SetIndex, so no repaint
        /// happens. A null argument resets every slot to -1. The image list is left as it is.
        /// </summary>
        public void SetIdxString(TvcCBImageIndexes value) {
            if (value == null) {
                FCheckedEnabledIndex = -1;
                FGrayedEnabledIndex = -1;
                FUncheckedEnabledIndex = -1;
                FCheckedDisabledIndex = -1;
                FGrayedDisabledIndex = -1;
                FUncheckedDisabledIndex = -1;
            }
            else {
                FCheckedEnabledIndex = value.CheckedEnabledIndex;
                FGrayedEnabledIndex = value.GrayedEnabledIndex;
                FUncheckedEnabledIndex = value.UncheckedEnabledIndex;
                FCheckedDisabledIndex = value.CheckedDisabledIndex;
                FGrayedDisabledIndex = value.GrayedDisabledIndex;
                FUncheckedDisabledIndex = value.UncheckedDisabledIndex;
            }
        }

        //------------------------------------------------

        protected void ImageListChanged(Object sender) {
            // Only a Control owner can be invalidated; the check box passes itself as owner, so
            // its next paint picks up the new glyph.
            if(FOwner is Control) (FOwner as Control).Invalidate();
        }

        /// <summary>
        /// Takes the backing field by reference so all six setters share one compare, store and
        /// repaint path; setting the same value twice repaints only once.
        /// </summary>
        protected void SetIndex(ref int field, int value) {
            if (field != value) {
                field = value;
                ImageListChanged(this);
            }

        }

        protected void SetCheckedDisabledIndex(int value) {
            SetIndex(ref FCheckedDisabledIndex, value);
        }

        protected void SetCheckedEnabledIndex(int value) {
            SetIndex(ref FCheckedEnabledIndex, value);
        }

        protected void SetGrayedDisabledIndex(int value) {
            SetIndex(ref FGrayedDisabledIndex, value);
        }

        protected void SetGrayedEnabledIndex(int value) {
            SetIndex(ref FGrayedEnabledIndex, value);
        }

        protected void SetUncheckedDisabledIndex(int value) {
            SetIndex(ref FUncheckedDisabledIndex, value);
        }

        protected void SetUncheckedEnabledIndex(int value) {
            SetIndex(ref FUncheckedEnabledIndex, value);
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
        }
    }
}
