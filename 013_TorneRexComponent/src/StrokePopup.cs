/*
 * A fixed-size form that puts a new StrokeControl into its panel and shows itself modally from its
 * own constructor, so creating it blocks until the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TorneRex.Component
{
	public partial class StrokePopup : Form
	{


		private System.Windows.Forms.Panel panel1;
		

		public StrokePopup()
		{
			InitializeComponent();
			try 
			{
                StrokeControl strokePanel = new StrokeControl();
				panel1.Controls.Add(strokePanel);
				ShowDialog();
			} 
			catch (Exception ex) 
			{
				// Errors are reported here, so the constructor still returns normally.
				MessageBox.Show("Stroke Tool form constructor exception: "+ex.Message,"Unexpected Exception",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		
		}

        private void button1_Click(object sender, System.EventArgs e)
        {
            Close();
        }
	}
}
