using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace FENLEVEL.VC.Controls
{
	/// <summary>
	/// The class automatically adjusts controls contained in it width height and location while it is resized.
	/// Controls are assumed to miantain their size and location with respect to the panel.
	/// Labels are assumed to have a constant location.
	/// </summary>
	/// <version>$Revision: 1 $ $Date: 26/01/2004 12:30:00 pm $</version>
	public class TvcAutoPanel : System.Windows.Forms.Panel
	{
		#region Private Declarations
		private System.Collections.ArrayList					FSizes;
		private string															FText;
		private System.Windows.Forms.HorizontalAlignment FHAlignment; // horizontal alignment
		private System.Drawing.Graphics									FGraphics;

		#endregion

		#region Public Members
		public TvcAutoPanel() : base()
		{
			Size = new System.Drawing.Size(185, 41);
			Text = Name;
			InitializeComponent();
			FSizes = new System.Collections.ArrayList();
			FHAlignment = System.Windows.Forms.HorizontalAlignment.Center;
		}

		/// <summary>
		/// Loads starting ratios of controls positions and dimensions with respect to the panel.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void vcAutoPanel_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			// Ratios are computed in floating point from child bounds and the client size, once
			// for each child that has no ratio yet.
			if (DesignMode) return;
			int	height = this.ClientSize.Height;
			int	width = this.ClientSize.Width;
			for (int x = FSizes.Count; x < Controls.Count; x ++)
				FSizes.Add(new TSizeRatio(
					(double)Controls[x].Left / width, (double)Controls[x].Top / height,
					(double)Controls[x].Width / width, (double)Controls[x].Height / height));
			Invalidate();
		}

		/// <summary>
		/// Draws the text with its current horizanta alignment.
		/// </summary>
		private void DrawText()
		{
			if (FGraphics != null)
			{
				System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(ForeColor);
				System.Drawing.Size textSize = FGraphics.MeasureString(FText, Font).ToSize();
				// Centred by default. Left uses a 1 pixel margin and Right a 5 pixel margin, while
				// vertical centring is the same for all three.
				int httop = (Width - textSize.Width) / 2;
				int vtop = (Height - textSize.Height) / 2;
				switch(FHAlignment)
				{
					case System.Windows.Forms.HorizontalAlignment.Center:
						break;
					case System.Windows.Forms.HorizontalAlignment.Left:	
						httop = 1;
						vtop = (Height - textSize.Height) / 2;
						break;
					case System.Windows.Forms.HorizontalAlignment.Right:	
						httop = Width - textSize.Width - 5;
						vtop = (Height - textSize.Height) / 2;
						break;
				}
				// The rectangle is 20 pixels wider than the measured text so rounding in
				// MeasureString does not wrap or clip the last glyph.
				FGraphics.DrawString(FText, Font, brush, new System.Drawing.Rectangle(httop,vtop,textSize.Width+20,textSize.Height));
			}
		}

		/// <summary>
		/// Adjust desired signal information number of characters depending on Length
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void vcAutoPanel_Resize(object sender, System.EventArgs e)
		{
			if (DesignMode) return;
			int	height = Height;
			int	width =  Width;
			// Scaling is skipped unless there is exactly one ratio per child, so adding or
			// removing children turns it off.
			if (FSizes.Count != Controls.Count) return;
			for (int x = 0; x < FSizes.Count; x ++)
				if (Controls[x] is System.Windows.Forms.Label)	//Label's Top & Left required might be different from width & height
					Controls[x].SetBounds(
						(int)System.Math.Round((FSizes[x] as TSizeRatio).CLeft * width),
						(int)System.Math.Round((FSizes[x] as TSizeRatio).CTop * height),
						Controls[x].Width,	Controls[x].Height);
				else
					Controls[x].SetBounds(
						(int)System.Math.Round((FSizes[x] as TSizeRatio).CLeft * width),
						(int)System.Math.Round((FSizes[x] as TSizeRatio).CTop * height),
						(int)System.Math.Round((FSizes[x] as TSizeRatio).CWidth * width),
						(int)System.Math.Round((FSizes[x] as TSizeRatio).CHeight * height));
			Invalidate();
		}

		#endregion
		#region public properties
		/// <summary>
		/// Get/Set the text of this control
		/// </summary>
		[Browsable(true)]
		public override string Text
		{
			get { return FText; }
			set { SetText(value); }
		}

		/// <summary>
		/// The alignment of the displayed text. Defaults to Center
		/// </summary>
		public System.Windows.Forms.HorizontalAlignment Alignment
		{
			get { return FHAlignment; }
			set 
			{
				FHAlignment = value;
				// Only invalidates. The caption is redrawn by the Paint handler.
				Invalidate();
			}
		}
		#endregion

		#region Private Members

		/// <summary>
		/// Sets the panel Text property and refresh panel display.
		/// </summary>
		/// <param name="text">text</param>
		private void SetText(string text)
		{
			FText = text;
			Invalidate();
		}

		/// <summary>
		/// Draws the text with this paint's graphic instance.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void vcAutoPanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// The Graphics object is only valid during this Paint event, so it is released after drawing.
			FGraphics = e.Graphics;
			DrawText();
			FGraphics = null;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.Size = new System.Drawing.Size(185, 41);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.vcAutoPanel_Layout);
			this.Resize += new System.EventHandler(this.vcAutoPanel_Resize);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.vcAutoPanel_Paint);
			this.ResumeLayout(false);
		}

		private System.ComponentModel.IContainer components = null;

		#endregion

		#region nested types
		private class TSizeRatio
		{
			public double CLeft, CTop, CWidth, CHeight;
			public TSizeRatio(double left, double top, double width, double height)
			{
				CLeft = left;
				CTop = top;
				CWidth = width;
				CHeight = height;
			}
		}

		#endregion
	}
}
