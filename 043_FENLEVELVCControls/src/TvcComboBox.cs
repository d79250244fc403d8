using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace FENLEVEL.VC.Controls
{
	/// <summary>
	/// Combo box with the VC names for the standard members (Style, DropDownCount, ItemIndex,
	/// OnChange) and the flat look of a template field.
	/// </summary>
	[DesignTimeVisible(true)]
	public class TvcComboBox : ComboBox
	{
		private bool FTemplateField;
		private bool FCheckBoxes;

		/// <summary>Called when the selection changes.</summary>
		public EventHandler OnChange;

		/// <summary>The edit panel drawn when the box shows check boxes; null otherwise.</summary>
		public TvcComboPanelEdit EditPanel;

		/// <summary>The drop button of a box that draws its own; null for the standard button.</summary>
		public TvcDropBtn DropBtn;

		public TvcComboBox() : base()
		{
			SelectedIndexChanged += new EventHandler(vcComboBox_SelectedIndexChanged);
		}

		public ComboBoxStyle Style
		{
			get { return DropDownStyle; }
			set { DropDownStyle = value; }
		}

		public int DropDownCount
		{
			get { return MaxDropDownItems; }
			set { MaxDropDownItems = value; }
		}

		public int ItemIndex
		{
			get { return SelectedIndex; }
			set { SelectedIndex = value < Items.Count ? value : -1; }
		}

		public bool CheckBoxes
		{
			get { return FCheckBoxes; }
			set
			{
				FCheckBoxes = value;
				if (FCheckBoxes && EditPanel == null)
					EditPanel = new TvcComboPanelEdit();
			}
		}

		/// <summary>A template field is drawn flat, without the 3D border.</summary>
		public bool TemplateField
		{
			get { return FTemplateField; }
			set
			{
				FTemplateField = value;
				FlatStyle = value ? FlatStyle.Flat : FlatStyle.Standard;
			}
		}

		private void vcComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (OnChange != null)
				OnChange(this, e);
		}
	}
}
