/*
 * Builds a scrollable dialog of check boxes and text panels from boilerplate template text, and
 * returns the text of the chosen items. Execute assigns field IDs, splits the joined text at each
 * "^@@^" marker and records each segment's start, length and property string in FIndex.
 * BuildAllControls then calls BuildCB once per segment to create, update or remove a control at a
 * running vertical position. A check-box click flags a rebuild that runs on the next layout
 * update, so dependent items appear, vanish or enable with their parent. GetText reads the
 * displayed items back in segment order and resolves their fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NORVOTRO.Base;
using NORVOTRO.Model;
using NORVOTRO.Model.Repository;
using NORVOTRO.Templates;
using NORVOTRO.Util;
using FENLEVEL.VC.Common;
using FENLEVEL.VC.Controls;
using Panel = System.Windows.Forms.Panel;

namespace NORVOTRO.View
{
	/// <summary>
	/// Interaction logic for TemplateView.xaml
	/// </summary>
	public partial class TemplateView : BaseDialogView
	{
		/// <summary>
		/// Pairs a control with its zero-padded Tag text so GetText can sort controls into segment
		/// order.
		/// </summary>
		private class ControlsClass
		{
			public readonly string Text;
			public readonly Control Control;

			public ControlsClass( string text, Control ctrl )
			{
				Text = text;
				Control = ctrl;
			}
		}

		/// <summary>
		/// Caches each built segment's dialog ID (piece 3 of its property string) by segment
		/// number, so BuildCB's control search need not reparse FIndex.
		/// </summary>
		private class BuildIdxClass
		{
			public readonly string Text;
			public readonly int Index;

			public BuildIdxClass( string text, int indx )
			{
				Text = text;
				Index = indx;
			}
		}

		private readonly List<BuildIdxClass> _buildIdx = new List<BuildIdxClass>();
		private readonly List<TemplateDialogEntry> _fEntries = new List<TemplateDialogEntry>();
		private readonly List<string> _noTextID = new List<string>();
		/// <summary>
		/// Static, so the template tree is shared by every instance and kept until the next Execute
		/// clears it.
		/// </summary>
		private readonly static List<Template> _templates = new List<Template>();
		private int _maxPnlWidth;
		private Point _fPosition;

		public Panel MainPanel { get; private set; }

		private List<string> FTemplate { get; set; } = new List<string>();

		private List<BuildIdxClass> FBuildIdx { get { return _buildIdx; } }

		/// <summary>
		/// Running count of how often a dialog ID has appeared, used to make repeated IDs unique.
		/// </summary>
		private class IDCount
		{
			public string ID;
			public int    Count;
		}

		private const int INDENT_GAP = 20;
		private const int GAP = 4;

		private bool FBuilding { get; set; }

		private int FCount { get; set; }

		private int FFirstIndent { get; set; }

		private string FIndex { get; set; }

		/// <summary>
		/// True when the joined template's piece count on "^@@^" is 1; then segments are shown as
		/// bare panels and GetText returns all of them.
		/// </summary>
		private static bool FOneOnly { get; set; }

		/// <summary>
		/// Set by a check-box click and consumed by flowLayoutHost_LayoutUpdated, which performs
		/// the rebuild on the next layout pass.
		/// </summary>
		private bool FRepaintBuild = false;

		private int FTabPos { get; set; }

		private List<TemplateDialogEntry> FEntries { get { return _fEntries; } }

		private List<string> FNoTextID { get { return _noTextID; } }

		public TemplateView()
		{
			InitializeComponent();
			InitializeFlowLayoutPanel();
		}

		private void InitializeFlowLayoutPanel()
		{
			// add required styles to the panel
			MainPanel = FlowLayoutHost.Child as Panel;

			if ( MainPanel != null )
			{
				MainPanel.VerticalScroll.Enabled = true;
			}
		}

		/// <summary>
		/// Always returns false; the built controls are read back later through GetText.
		/// </summary>
		public bool Execute( List<string> boilerplate, string captionText, bool previewMode = false )
		{
			Templates.Clear();
			TemplateField.UDlgEntries.Clear();

			try
			{
				var dlgCounts = new List<IDCount>();

				// Modify template preview box if needed
				if ( previewMode )
					Height = 240;

				Title = captionText;

				// Field IDs are inserted before the text is joined and indexed, because the
				// offsets stored in FIndex refer to the modified text.
				AssignFieldIDs( ref boilerplate );
				FTemplate = boilerplate;
				FIndex = "";

				string tmpl = boilerplate.ToStr();

				FOneOnly = ( tmpl.PieceCount( "^@@^" ) == 1 );

				FCount = 0;

				FFirstIndent = 99999;

				int pos = 0;

				int p;
				do
				{
					// Segments are consumed from the front; the loop stops when no marker remains
					// or one sits at the very start (p == 0).
					p = tmpl.IndexOf( "^@@^", StringComparison.Ordinal );
					if ( p > 0 )
					{
						int sp = tmpl.IndexOf( "^@=", StringComparison.Ordinal );
						string s;
						if ( sp > 0 )
						{
							// Example: for "Hi^@=P1^@@^", sp is 2 and p is 7, so s is "P1", the
							// entry is "0~2~P1^" and pos advances by 11.
							s = tmpl.Substring( sp + ( "^@=" ).Length, p - sp - ( "^@=" ).Length );
							CountDlgProps( ref s, ref dlgCounts );
						}
						else
						{
							// With no property block, all text up to the marker is the segment's
							// text.
							s = "";
							sp = p;
						}

						FCount++;
						// pos is an offset into the full joined text, while sp is relative to the
						// current remainder and so equals the text length; BuildCB and GetText use
						// them as Substring start and length.
						FIndex += pos + "~" + sp + "~" + s + "^";
						pos += p + ( "^@@^" ).Length;

						// Lowest indent of all segments, later subtracted so the shallowest item
						// sits at the left margin.
						int ind = s.Piece( ";", 5 ).ToIntDef( 0 );
						if ( FFirstIndent > ind ) FFirstIndent = ind;
					}

					if ( p > 0 )
						tmpl = tmpl.Remove( 0, p + ( "^@@^" ).Length );
				}
				while ( p > 0 );

				// With no segments the caller's list is emptied instead of building controls.
				if ( FCount > 0 )
				{
					BuildAllControls();
				}
				else
					boilerplate.Clear();
			}
			catch ( Exception e )
			{
				MessageBox.Show( "Template Error: " + e.Message + "\r\n\r\nStack Trace\r\n" + e.StackTrace, "Execute()",
								 MessageBoxButtons.OK, MessageBoxIcon.Warning );
			}

			return false;
		}

		/// <summary>
		/// Reuses a loaded template with the same ID (piece 1 of dataString) unless the ID is empty
		/// or "0"; only a newly created active template can fill a special static slot. The owner
		/// receives the template as a child in both cases.
		/// </summary>
		private static Template AddTemplate( string dataString, Template owner = null )
		{
			Template t = null;
			string id  = dataString.Piece( "^", 1 );

			if ( !id.IsEmpty() && id != "0" )
				t = Templates.FirstOrDefault( tid => tid.FID == id );

			if ( t == null )
			{
				t = new Template( dataString ) { FID = id, Parent = owner };
				Templates.Add( t );

				// Get/set special templates
				if ( t.FActive )
				{
					switch ( t.FRealType )
					{
						case TemplateType.TtRoot:
							RootTemplate = t;
							break;

						case TemplateType.TtMyRoot:
							MyTemplate = t;
							break;

						case TemplateType.TtTitles:
							TitlesTemplate = t;
							break;

						case TemplateType.TtConsults:
							ConsultsTemplate = t;
							break;

						case TemplateType.TtProcedures:
							ProceduresTemplate = t;
							break;
					}
				}
			}

			owner?.AddChild( t );

			return t;
		}

		private static Template RootTemplate { get; set; }

		private static Template MyTemplate { get; set; }

		private static Template TitlesTemplate { get; set; }

		private static Template ConsultsTemplate { get; set; }

		private static Template ProceduresTemplate { get; set; }

		public static List<Template> Templates { get { return _templates; } }

		/// <summary>
		/// Loads children only once per template; FExpanded is set even when loading fails, and the
		/// item IEN list is backed up afterwards.
		/// </summary>
		public static void ExpandTemplate( Template template )
		{
			if ( template.FExpanded )
				return;

			if ( template.FChildren != TemplateChildren.TcNone )
			{
				try
				{
					foreach ( string s in TemplateRepo.GetTemplateChildren( template.FID ) )
					{
						AddTemplate( s, template );
					}
				}
				catch ( Exception e )
				{
					MessageBox.Show( "Template Error: " + e.Message + "\r\n\r\nStack Trace\r\n" + e.StackTrace, "ExpandTemplate()",
									 MessageBoxButtons.OK, MessageBoxIcon.Warning );
				}
			}

			template.FExpanded = true;
			template.FBkup.BItemIENs = template.ItemIENs();
			template.FBkup.SavedItemIENs = true;
		}

		/// <summary>
		/// Only while TMShared.GettingDialogText is set, replaces a "^@=...^@@^" block found after
		/// position 0, or appends one, with the given properties. Example: "abc" with "X" gives
		/// "abc^@=X^@@^"; an empty list gives "&lt;@&gt;^@=X^@@^", which BuildCB treats as a
		/// no-text item.
		/// </summary>
		public static string DlgText( string list, string dlgProps )
		{
			string result = list;

			if ( !TMShared.GettingDialogText )
				return result;

			if ( result == "" )
				result = "<@>";

			int sp = result.IndexOf( "^@=", StringComparison.Ordinal );
			int p  = result.IndexOf( "^@@^", StringComparison.Ordinal );

			if ( sp > 0 && p > 0 )
				result = result.Remove( sp, p - sp + "^@@^".Length );
			else
				sp = result.Length;

			result = result.Insert( sp, "^@=" + dlgProps + "^@@^" );

			return result;
		}

		/// <summary>
		/// First occurrence of an ID gets ".0" and each repeat the next number, e.g. A, A, A become
		/// A.0, A.1, A.2.
		/// </summary>
		private static void IncDlgID( ref string id, ref List<IDCount> dlgIDCounts )
		{
			string lid = id;
			var    t   = dlgIDCounts.Find( type => type.ID == lid );

			if ( t != null )
			{
				t.Count++;
				id += "." + t.Count;
			}
			else
			{
				t = new IDCount { ID = id };
				dlgIDCounts.Add( t );
				id += ".0";
			}
		}

		/// <summary>
		/// Rewrites pieces 3 (own ID) and 4 (parent ID). The parent gets its ID's current count,
		/// linking it to the latest occurrence, so that ID must already have been counted by an
		/// earlier segment.
		/// </summary>
		private static void CountDlgProps( ref string dlgID, ref List<IDCount> dlgIDCounts )
		{
			string id = dlgID.Piece( ";", 3 );

			string pid = dlgID.Piece( ";", 4 );
			if ( pid != "" )
			{
				string pid1 = pid;
				var    t    = dlgIDCounts.Find( type => type.ID == pid1 );
				pid += "." + t.Count;
			}

			if ( id != "" ) IncDlgID( ref id, ref dlgIDCounts );

			MFunctions.SetPiece( ref dlgID, ";", id, 3, 0 );
			MFunctions.SetPiece( ref dlgID, ";", pid, 4, 0 );
		}

		/// <summary>
		/// Inserts a new ID from TemplateField.UDlgEntries after each "{FLD:" not followed by a
		/// backtick; the loop bound is re-read each pass because insertion lengthens txt.
		/// </summary>
		private static string AssignFieldIDs( string txt )
		{
			if ( txt.IndexOf( "{FLD:", StringComparison.Ordinal ) == -1 )
				return txt;

			for ( int t = 0; t < txt.Length - "{FLD:".Length; t++ )
			{
				if ( txt.Substring( t, ( "{FLD:" ).Length ) == "{FLD:" )
				{
					t += ( "{FLD:" ).Length;
					if ( txt.Substring( t, 1 ) != "`" )
					{
						txt = txt.Insert( t, TemplateField.UDlgEntries.GetNewFieldID() );
						t   += 6;
					}
				}
			}

			return txt;
		}

		private static void AssignFieldIDs( ref List<string> sl )
		{
			for ( int i = 0; i < sl.Count; i++ )
			{
				sl[i] = AssignFieldIDs( sl[i] );
			}
 		}

		/// <summary>
		/// Saves the scroll position so BuildAllControls can restore it after the deferred rebuild.
		/// </summary>
		private void ItemChecked( object sender, EventArgs e )
		{
			FRepaintBuild = true;
			InvalidateVisual();
			_fPosition = MainPanel.AutoScrollPosition;
		}

		/// <summary>
		/// Guarded against reentry; each call walks all FCount segments, serving both the first
		/// build and every rebuild.
		/// </summary>
		private void BuildAllControls()
		{
			if ( FBuilding ) return;

			FBuilding = true;
			try
			{
				MainPanel.SuspendLayout();

				FTabPos = 0;

				// Existing controls are searched for reuse only when the panel already holds
				// controls.
				var firstTime = MainPanel.Controls.Count == 0;

				FNoTextID.Clear();

				int y = GAP;
				MainPanel.VerticalScroll.Value = 0;

				int indxCount = FIndex.PieceCount( "^" );

				for ( int i = 1; i <= FCount; i++ )
				{
					if ( i <= indxCount )
						BuildCB( FIndex.Piece( "^", i ), i, ref y, firstTime );
					else
						BuildCB( "", i, ref y, firstTime );
				}

				// AutoScrollPosition reads back negative offsets but is set with positive ones.
				_fPosition.Y = Math.Abs( _fPosition.Y );
				MainPanel.AutoScrollPosition = _fPosition;
				MainPanel.ResumeLayout( false );
			}
			finally
			{
				FBuilding = false;
			}
		}

		/// <summary>
		/// Replaces dest's content with one resolved line per displayed segment, in segment order.
		/// </summary>
		public void GetText( ref List<string> dest, bool includeEmbeddedFields )
		{
			string tmpl = FTemplate.ToStr();

			var lines = new List<ControlsClass>();

			dest.Clear();

			try
			{
				foreach ( Control ctrl in MainPanel.Controls )
				{
					if ( ctrl.Tag == null ) continue;
					var txt = ctrl.Tag.ToString();
					// Pads the tag to seven digits so the ordinal sort matches numeric order, e.g.
					// 12 becomes "0000012" and follows "0000009".
					txt = new string( '0', 7 - txt.Length ) + txt;
					var line = new ControlsClass( txt, ctrl );
					lines.Add( line );
				}

				var cb = new TmplComparer();
				lines.Sort( cb );

				foreach ( var ctrl in lines )
				{
					bool disp = false;
					// Checked boxes contribute; bare panels such as bold items count only in
					// one-only mode.
					if ( ctrl.Control is TvcCheckBox && ( (TvcCheckBox)ctrl.Control ).Checked )
						disp = true;
					else if ( FOneOnly && ctrl.Control is Panel )
						disp = true;

					if ( !disp ) continue;

					var s  = FIndex.Piece( "^", (int) ctrl.Control.Tag );
					int p  = s.Piece( "~", 1 ).ToIntDef( 0 );
					int p2 = s.Piece( "~", 2 ).ToIntDef( 0 );
					// Character 1 of the property string is the flag BuildCB reads as no-text;
					// here it is passed as the in-summary flag.
					var inSummary = s.Piece( "~", 3 ).Substring( 1, 1 ) == "1";

					s = TemplateField.ResolveTemplateFields( tmpl.Substring( p, p2 ), false, inSummary, includeEmbeddedFields );
					dest.Add( s );
				}
			}
			catch ( Exception e )
			{
				MessageBox.Show( "Template Error: " + e.Message + "\r\n\r\nStack Trace\r\n" + e.StackTrace, "GetText()",
								 MessageBoxButtons.OK, MessageBoxIcon.Warning );
			}
		}

		private void NextTabCtrl( ref Control ctrl )
		{
			if ( ctrl != null )
			{
				FTabPos++;
				ctrl.TabIndex = FTabPos;
			}
		}

		/// <summary>
		/// The property string carries flags by character position (0 bold, 1 no-text, 2 radio, 4
		/// count of leading line breaks to strip) and ";" pieces for group, ID, parent ID and
		/// indent.
		/// </summary>
		private void BuildCB( string indexPiece, int cbIdx, ref int y, bool firstTime )
		{
			int  p       = indexPiece.Piece( "~", 1 ).ToIntDef( 0 );
			int  len     = indexPiece.Piece( "~", 2 ).ToIntDef( 0 );
			var  attr    = indexPiece.Piece( "~", 3 );
			bool isBold  = attr.Length > 0 && attr.Substring( 0, 1 ) == "1";
			bool noTxt   = attr.Length > 1 && attr.Substring( 1, 1 ) == "1";
			bool isRadio = attr.Length > 2 && attr.Substring( 2, 1 ) == "1";

			int numCR = 0;
			if ( attr.Length >= 5 )
				numCR = attr.Substring( 4, 1 ).ToIntDef( 0 );

			int grp     = attr.Piece( ";", 2 ).ToIntDef( 0 );
			var id      = attr.Piece( ";", 3 );
			var assocID = attr.Piece( ";", 4 );
			// Relative indent; e.g. with FFirstIndent 1 a segment at indent 3 gets 2.
			int ind     = attr.Piece( ";", 5 ).ToIntDef( 0 ) - FFirstIndent;

			bool exists;

			Control newCB = null;
			Control part2 = null;
			// A parent ID recorded in FNoTextID had no text, so exists is false and the child
			// skips the parent check below.
			if ( !assocID.IsEmpty() )
				exists = FNoTextID.IndexOf( assocID ) < 0;
			else
				exists = true;

			// Finds this segment's own control (only on rebuilds) and its parent's control,
			// stopping once the needed ones are found.
			foreach ( Control c in MainPanel.Controls )
			{
				if ( c.Tag != null )
				{
					int idx      = (int) c.Tag;
					var dialogId = FBuildIdx.Find( item => item.Index == idx );
					string s = dialogId != null
						? dialogId.Text
						: FIndex.Piece( "^", idx ).Piece( "~", 3 ).Piece( ";", 3 ); // old way: slow

					if ( !firstTime && newCB == null && s == id )
						newCB = c;

					if ( exists && !assocID.IsEmpty() && part2 == null && s == assocID )
						part2 = c;

					if ( newCB != null && ( !exists || part2 != null || assocID.IsEmpty() ) )
						break;
				}
			}

			bool doNotExist;

			// Without a parent the item shows; with a parent check box it shows only while that
			// box is checked, unless this item is radio or the parent is not a check box; a parent
			// with text but no control hides it.
			if ( assocID.IsEmpty() )
				doNotExist = false;
			else if ( part2 != null )
				doNotExist = !( part2 is TvcCheckBox ) || isRadio ? false : !( (TvcCheckBox) part2 ).Checked;
			else
				doNotExist = exists;

			if ( doNotExist )
			{
				// The hidden control and its cache entry are removed, so a later rebuild creates
				// it again.
				if ( newCB != null )
				{
					// find in attributes and remove from list of controls (MainPanel.Controls)
					if ( newCB is TvcCheckBox && ( (TvcCheckBox) newCB ).Associate != null )
						( (TvcCheckBox) newCB ).Associate.Hide();

					var d = FBuildIdx.Find( item => item.Index == (int) newCB.Tag );
					if ( d == null ) return;
					MainPanel.Controls.Remove( newCB );
					FBuildIdx.Remove( d );
				}
				return;
			}

			var txt = FTemplate.ToStr().Substring( p, len );
			// Trim removes all surrounding whitespace, not only the trailing line break.
			while ( txt.EndsWith( "\r\n" ) )
				txt = txt.Trim();

			// Strips up to numCR leading "\r\n" pairs, stopping at the first non-matching start.
			while ( numCR > 0 )
			{
				if ( txt.Substring( 0, 2 ) == "\r\n" )
				{
					txt = txt.Remove( 0, 2 );
					numCR--;
				}
				else
					numCR = 0;
			}

			// "<@>" marks an item without text (see DlgText): its ID is remembered for children
			// and no control is built.
			if ( txt == "<@>" )
			{
				if ( FNoTextID.IndexOf( id ) < 0 ) FNoTextID.Add( id );
				return;
			}

			if ( newCB == null )
			{
				// Dialog entries are keyed by segment number, so an entry from an earlier build is
				// reused.
				var eid = "DLG" + cbIdx;
				var e   = TemplateField.UDlgEntries.Find( item => item.FID == eid );

				if ( e == null )
				{
					// No-text items show only their first line, cut at a word boundary when long.
					// Example: a 100-character first line whose last space before index 71 is at
					// 60 gives indx 59, keeping 59 characters plus " ..."; with no space the cut
					// is at 70.
					if ( noTxt )
					{
						int indx = txt.IndexOf( "\r\n", StringComparison.Ordinal );
						if ( indx > 0 )
						{
							indx--;
							if ( indx > 70 )
							{
								indx = 71;
								while ( indx > 0 && txt[indx] != ' ' ) indx--;
								if ( indx == 0 )
									indx = 70;
								else
									indx--;
							}
							txt = txt.Substring( 0, indx ) + " ...";
						}
					}
					e = TemplateField.UDlgEntries.GetDialogEntry( MainPanel, eid, txt );
					// Lets the entry remove itself from FEntries when destroyed.
					e.FOnDestroy = EntryDestroyed;
					FEntries.Add( e );
				}

				var p2 = e.GetPanel( FMaxPnlWidth, MainPanel );
				p2.Show();

				// Bold items and one-only templates use the panel itself as the tagged control;
				// others get a 15-pixel check box with the panel beside it.
				if ( isBold || FOneOnly )
					newCB = p2;
				else
				{
					newCB                        = new TvcCheckBox();
					newCB.AutoSize               = false;
					newCB.MinimumSize            = new Size( 15, 15 );
					newCB.Parent                 = MainPanel;
					newCB.Width                  = 15;
					( (TvcCheckBox) newCB ).Associate = p2;
				}

				newCB.Tag = cbIdx;

				if ( isBold )
					ind++;

				// Example: indent 2 puts the check box at 4 + 2 × 20 = 44 and its panel at 64.
				newCB.Left = GAP + ind * INDENT_GAP;

				var cb = newCB as TvcCheckBox;

				if ( cb != null )
				{
					p2.Left = cb.Left + INDENT_GAP;
					cb.GroupIndex = grp;
					if ( cb.GroupIndex != 0 )
						cb.RadioStyle = true;
					// Each click schedules a full rebuild through ItemChecked, which shows or
					// hides dependent items.
					cb.Click += ItemChecked;
					cb.StringData = attr;
				}

				// Filled once per segment; an entry is removed only with its control.
				if ( !FBuildIdx.Any( item => item.Index == cbIdx ) )
				{
					var bi = new BuildIdxClass( FIndex.Piece( "^", cbIdx ).Piece( "~", 3 ).Piece( ";", 3 ), cbIdx );
					FBuildIdx.Add( bi );
				}
			}
			else if ( newCB is TvcCheckBox )
			{
				// An existing check box enables or disables its entry's controls to match its
				// checked state.
				var eid = "DLG" + cbIdx;
				foreach ( var ctrl in TemplateField.UDlgEntries.Find( item => item.FID == eid ).FControls )
				{
					SetControl( ctrl.Control, ( (TvcCheckBox) newCB ).Checked );
				}
			}

			// Single-column layout: each control takes the running y and the next starts one pixel
			// below, using the panel's height for check-box rows.
			newCB.Top = y;
			NextTabCtrl( ref newCB );

			if ( newCB is TvcCheckBox )
			{
				var assocCtrl = ( (TvcCheckBox) newCB ).Associate;
				assocCtrl.Top = newCB.Top;
				NextTabCtrl( ref assocCtrl );
				y = y + assocCtrl.Height + 1;
			}
			else
				y = y + newCB.Height + 1;
		}

		/// <summary>
		/// Applies the flag to the control and recursively to every child.
		/// </summary>
		private void SetControl( Control control, bool flag )
		{
			if ( control == null ) return;
			control.Enabled = flag;
			foreach ( Control ctrl in control.Controls )
			{
				SetControl( ctrl, flag );
			}
		}

		private void EntryDestroyed( object sender, EventArgs e )
		{
			FEntries.Remove( (TemplateDialogEntry) sender );
		}

		/// <summary>
		/// Clears the flag before rebuilding so each click rebuilds once.
		/// </summary>
		private void flowLayoutHost_LayoutUpdated( object sender, EventArgs e )
		{
			if ( FRepaintBuild )
			{
				FRepaintBuild = false;
				BuildAllControls();
			}
		}

		private void Panel_Click( object sender, EventArgs e )
		{
		}

		private void Panel_Validated( object sender, EventArgs e )
		{
		}

		/// <summary>
		/// Computed once from the panel font as 80 times its size, e.g. 720 for a 9-point font,
		/// then cached.
		/// </summary>
		private int FMaxPnlWidth
		{
			get
			{
				if ( _maxPnlWidth == 0 )
					_maxPnlWidth = (int) ( MainPanel.Font.Size * 80 );

				return _maxPnlWidth;
			}
		}

		/// <summary>
		/// Orders null texts first, then by ordinal string order, which with the zero padding
		/// equals numeric tag order.
		/// </summary>
		private class TmplComparer : IComparer<ControlsClass>
		{
			public int Compare( ControlsClass x, ControlsClass y )
			{
				if ( x.Text == null )
				{
					if ( y.Text == null )
					{
						return 0;
					}
					return -1;
				}
				else
				{
					if ( y.Text == null )
					{
						return 1;
					}
					return String.Compare( x.Text, y.Text, StringComparison.Ordinal );
				}
			}
		}
	}
}
