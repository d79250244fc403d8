/*
 * A cover view built on the list-view base class, with a rich-text detail box in the second
 * splitter panel, which starts collapsed. Clicking a row clears the box and passes the focused
 * row's index to the overridable GetDetail. ShowDetail then opens any resulting text in a modal
 * VCPrinter report box. The report box only appears while DetailPane is false. UpdateDisplay skips
 * the base refresh when the patient handle is zero, and Committed only raises DataNeedsUpdate.
 */
namespace FENLEVEL.VC.ActiveForms 
{
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using FENLEVEL.VC.Common;
using SELNONEX;
using CSS_Patient;
using vcActiveForms;


/// <summary>
/// Summary description for TvcCover.
/// </summary>
[
System.Runtime.InteropServices.Guid("DFA62059-5D63-45e3-BFC3-438220A7A21B"),
System.Runtime.InteropServices.ProgId("FENLEVEL.VC.ActiveForms.vcCover"),
ProvideProperty("Cover vcActiveForms Component", "vcCover"),
]
public class TvcCover : TvcListView, IvcCover, CSS_Patient.ICSS_PatientEvents, SELNONEX.ICSS_SessionEvents
{
	private const string MODULE_NAME = "TvcCover";

	public bool FAllowPrint = false;
	public string FDetailTitle;
	public RichTextBox DetailView;

	public TvcCover()
	{
		// This call is required by the Windows.Forms Designer.
    InitializeComponent();
	}

	#region Component Designer generated code
	/// <summary> 
	/// Required method for Designer support - do not modify 
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
    this.DetailView = new System.Windows.Forms.RichTextBox();
    this.Splitter.Panel1.SuspendLayout();
    this.Splitter.Panel2.SuspendLayout();
    this.Splitter.SuspendLayout();
		//
    this.panel1.SuspendLayout();
		this.panel3.SuspendLayout();
		this.gboxCaptionFrame.SuspendLayout();
		this.SuspendLayout();
		//
		Splitter.Anchor = (System.Windows.Forms.AnchorStyles) (AnchorStyles.Top | AnchorStyles.Left);
    this.Splitter.Dock = System.Windows.Forms.DockStyle.Fill;
    this.Splitter.Panel2Collapsed = true;
    this.Splitter.Size = new System.Drawing.Size(641, 392);
    this.Splitter.SplitterDistance = 545;
		//
    this.panel1.Size = new System.Drawing.Size(639, 390);
    this.pnlStatus.AccessibleDescription = "";
    this.pnlStatus.Location = new System.Drawing.Point(0, 0);
    this.pnlStatus.Size = new System.Drawing.Size(639, 19);
    this.pnlStatus.Text = "Retrieving ...";
		//
		this.lvItems.FullRowSelect = true;
    this.lvItems.Size = new System.Drawing.Size(710, 390);
		this.lvItems.Click += new System.EventHandler( lvItems_Click );
		//
		this.panel3.Controls.Add( this.DetailView );
		this.panel3.Size = new System.Drawing.Size(295, 387);
		//
		this.gboxCaptionFrame.Size = new System.Drawing.Size(641, 392);
    this.pnlCaptionBar.Size = new System.Drawing.Size(641, 23);
    this.pnlCaptionBar.Text = "Cover Form";
		//
    this.DetailView.Dock = DockStyle.Fill;
    this.DetailView.Location = new System.Drawing.Point(0, 0);
    this.DetailView.Name = "DetailView";
    this.DetailView.Size = new System.Drawing.Size(295, 387);
    this.DetailView.TabIndex = 0;
    this.DetailView.Text = "";
		//
		Caption = "Cover Form";
    this.DataNeedsUpdate = false;
    FormLayout = "545:545:545;545:545";
    this.Name = "vcCover";
    this.Size = new System.Drawing.Size(641, 415);
    this.Splitter.Panel1.ResumeLayout(false);
    this.Splitter.Panel1.PerformLayout();
    this.Splitter.Panel2.ResumeLayout(false);
    this.Splitter.ResumeLayout(false);
		//
    this.panel1.ResumeLayout(false);
    this.panel3.ResumeLayout(false);
    this.gboxCaptionFrame.ResumeLayout(false);
    this.ResumeLayout(false);
    this.PerformLayout();
	}

  #endregion
  //--------------------------------------

	public virtual void GetDetail( int index2 )
	{
	}

	public virtual bool AllowPrint
	{
		get
		{
			return FAllowPrint;
		}
		set
		{
			FAllowPrint = value;
		}
	}

	public string DetailTitle
	{
		get
		{
			return FDetailTitle;
		}
		set
		{
			FDetailTitle = value;
		}
	}

	public bool DetailPane
	{
		get
		{
			return Splitter.Panel2.IsAccessible;
		}
		set
		{
			// true expands the panel and false collapses it. AdjustView then redoes the layout.
			Splitter.Panel2Collapsed = !value;
			AdjustView();
		}
	}
  //--------------------------------------

  protected override void UpdateDisplay()
	{
		DataNeedsUpdate = false;

		// A zero handle blanks the status text instead of running the base list refresh.
		if(VCInit.VCPatient().Handle == 0)
			Status("");
		else
			base.UpdateDisplay();

		DetailView.Clear();
	}
  //--------------------------------------

	protected void ShowDetail()
	{
		// Text goes to the report box, with the title and print flag, only while DetailPane is
		// false and at least one line exists.
		if ( !DetailPane && DetailView.Lines.Length > 0 )
		{
      try
      {
        VCPrinter.ModalReportBox(DetailView.Text, FDetailTitle, FAllowPrint);
      }
      catch (System.Exception e)
      {
        MessageBox.Show("VCPrinter Error: "+e.Message);
      }
		}
	}
  //--------------------------------------

  public void Committed()
	{
		DataNeedsUpdate = true;
	}

  public string Pending(bool Silent)
	{
		return "";
	}

  public void Canceled()
	{
	}
  //--------------------------------------

  private void lvItems_Click(object sender, System.EventArgs e)
	{
		DetailView.Clear();
		// Lets the cleared box repaint before GetDetail runs.
		Application.DoEvents();

		try
		{
			if(lvItems.SelectedItems == null)
				return;

			// Any exception here or from GetDetail is discarded, so ShowDetail still runs.
			int index2 = lvItems.FocusedItem.Index;
			if(index2 > -1)
				GetDetail( index2 );
		}
		catch
		{
		}

		ShowDetail();
	}

  //implement IvcListView and IvcCover
  public TXOrientation Orientation
  {
    set
    {
      throw (new Exception("The method or operation is not implemented."));
    }
    get
    {
      throw (new Exception("The method or operation is not implemented."));
    }
  }
}
}
