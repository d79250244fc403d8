/*
 * Extends the WinForms TreeView so that each TvcTreeNode's delimited string data supplies both its
 * ID and its shown text. An ID is one piece of that string, cut out with FDelim, and can have its
 * ancestors' IDs appended through a parent delimiter. Every search first flattens the tree into a
 * parent-before-children list with AllNodes. GetExpandedIDStr saves which nodes are open as one
 * FDelim-joined string, and SetExpandedIDStr restores it. Changing the delimiter or the piece
 * relabels the nodes. The scroll position properties map onto AutoScrollOffset.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FENLEVEL.VC.Controls
{
  /// <summary>
  /// Tree View Control
  /// </summary>
    public class TvcTreeView : System.Windows.Forms.TreeView
    {
        /// <summary>
        /// Only this constructor turns scrolling on; both constructors set the "^" delimiter.
        /// </summary>
        public TvcTreeView()
        {
            InitializeComponent();

            // Assigned directly rather than through NodeDelim, so RenameNodes does not run here.
            FDelim = "^";
            Scrollable = true;
        }
        
        public TvcTreeView( IContainer container )
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);
            InitializeComponent();
            FDelim = "^";
            // This constructor sets a single-line border instead of turning scrolling on.
            BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        this.components = new System.ComponentModel.Container();
        }
        #endregion

        public TvcTreeNode CreateNode()
        {
          // The node is returned unattached; the caller must add it to a Nodes collection.
          return new TvcTreeNode();
        }

        [Category("Fenlevel"), DefaultValue(0)]
        public int HorzScrollPos
        {
            get
            {
                return GetHorzScrollPos();
            }
            set
            {
                // Negative values are clamped to 0 by SetHorzScrollPos; no upper limit is applied.
                SetHorzScrollPos( value );
            }
        }

        [Category("Fenlevel"), DefaultValue("^")]
        public string NodeDelim
        {
            get
            {
                return FDelim;
            }
            set
            {
                // Routed through SetNodeDelim so that node texts are refreshed, and only when the
                // value actually changes.
                SetNodeDelim( value );
            }
        }

        [Category("Fenlevel"), DefaultValue(0)]
        public int NodePiece
        {
            get
            {
                return FPiece;
            }
            set
            {
                SetNodePiece( value );
            }
        }

        [Browsable(false)]
        public TvcDraggingEvent OnDragging
        {
            get
            {
                return FOnDragging;
            }
            set
            {
                FOnDragging = value;
            }

        }

        [Category("Fenlevel"), DefaultValue(0)]
        public int VertScrollPos
        {
            get
            {
                return GetVertScrollPos();
            }
            set
            {
                SetVertScrollPos( value );
            }
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Separates pieces within each node's string data and also joins IDs in the expanded-state
        /// string; writing the field directly skips RenameNodes.
        /// </summary>
        public string FDelim;
        TvcDraggingEvent FOnDragging;
        /// <summary>
        /// Default piece used for IDs and for the shown text; a value of 0 or less makes
        /// RenameNodes do nothing.
        /// </summary>
        public int FPiece;

        public TvcTreeNode FindPieceNode( string value, string parentDelim, TvcTreeNode startNode )
        {
          return FindPieceNode( value, FPiece, parentDelim, startNode );
        }

        /// <summary>
        /// Searches the whole tree, each parent before its children, starting after startNode.
        /// </summary>
        public TvcTreeNode FindPieceNode( string value, int piece, string parentDelim, TvcTreeNode startNode )
        {
          System.Collections.ArrayList all = AllNodes( Nodes );
          int i = 0;
          // If startNode is not in the tree, IndexOf gives -1, so the scan starts from the first
          // node.
          if ( startNode != null )
            i = all.IndexOf( startNode ) + 1;
          // A null startNode scans from the first node.
          for ( int j = i; j < all.Count; j++ )
          {
            TvcTreeNode node = all[j] as TvcTreeNode;
            // Plain TreeNodes become null here, and GetNodeID returns "" for them, so they match
            // an empty value. The comparison is exact and case-sensitive.
            if ( GetNodeID( node, piece, parentDelim ) == value )
              return node;
          }
          return null;
        }

        /// <summary>
        /// The nodes and all their descendants, each parent before its children.
        /// </summary>
        private System.Collections.ArrayList AllNodes( TreeNodeCollection nodes )
        {
          // Depth-first: for roots A and B, where A has child A1, the list is A, A1, B.
          System.Collections.ArrayList result = new System.Collections.ArrayList();
          foreach ( TreeNode node in nodes )
          {
            result.Add( node );
            result.AddRange( AllNodes( node.Nodes ) );
          }
          return result;
        }

        public string GetExpandedIDStr( int piece, string parentDelim )
        {
          string result = "";
          System.Collections.ArrayList all = AllNodes( Nodes );
          for ( int i = 0; i < all.Count; i++ )
          {
            TvcTreeNode node = all[i] as TvcTreeNode;
            if ( ( node != null ) && node.IsExpanded )
            {
              // Separators go only between IDs. Empty IDs at the start leave the result empty, so
              // no separator is added for them.
              if ( result != "" )
                result += FDelim;
              result += GetNodeID( node, piece, parentDelim );
            }
          }
          return result;
        }

        public void SetExpandedIDStr( int piece, string value )
        {
          // With no parent delimiter, IDs are compared as the bare piece, without ancestors.
          SetExpandedIDStr( piece, null, value );
        }

        public void SetExpandedIDStr( int piece, string parentDelim, string value )
        {
          try
          {
            // The top node and the selection are saved before CollapseAll and restored afterwards,
            // so the view keeps its place.
            TvcTreeNode startNode = (TvcTreeNode)TopNode;
            TvcTreeNode selNode = (TvcTreeNode)SelectedNode;
            CollapseAll();
            SelectedNode = selNode;
            string s = value;
            BeginUpdate();
            // Each FDelim-separated ID is expanded in turn. For "5^9" the loop looks up "5", then
            // "9", and stops when s is empty. An empty value still runs once and looks up "". A
            // trailing delimiter adds no extra lookup.
            do
            {
              int i = s.IndexOf( FDelim );
              if ( i < 0 )
                i = s.Length;
              string s1 = s.Substring( 0, i );
              // Each lookup rescans the whole tree from the start, so only the first node with a
              // given ID is expanded.
              TvcTreeNode node = FindPieceNode( s1, piece, parentDelim, null );
              if ( node != null )
                node.Expand();
              s = ( i < s.Length ) ? s.Substring( i + FDelim.Length ) : "";
            } while ( s != "" );
            TopNode = startNode;
            SelectedNode = selNode;
          }
          finally
          {
            EndUpdate();
          }
        }

        public int GetHorzScrollPos()
        {
          // Reports AutoScrollOffset, not the native scroll bar position.
          return AutoScrollOffset.X;
        }

        public int GetVertScrollPos()
        {
          return AutoScrollOffset.Y;
        }

        public void RenameNodes()
        {
          // With no delimiter or a non-positive piece, node texts are left untouched.
          if ( ( FDelim == null ) || ( FPiece <= 0 ) )
            return;
          System.Collections.ArrayList all = AllNodes( Nodes );
          for ( int i = 0; i < all.Count; i++ )
          {
            TvcTreeNode node = all[i] as TvcTreeNode;
            if ( node != null )
              node.UpdateText( FENLEVEL.VC.Common.MFunctions.Piece( node.FStringData, FDelim, FPiece ), false );
          }
        }

        public void SetNodeDelim( string value )
        {
          // An equal value returns early, which avoids a full relabel pass.
          if ( FDelim != value )
          {
            FDelim = value;
            RenameNodes();
          }
        }

        public void SetHorzScrollPos( int value )
        {
          if ( value < 0 )
            value = 0;
          // The horizontal part of AutoScrollOffset is replaced; the vertical part is kept.
          AutoScrollOffset = new Point( value, AutoScrollOffset.Y );
        }

        public void SetNodePiece( int value )
        {
          if ( FPiece != value )
          {
            FPiece = value;
            RenameNodes();
          }
        }

        public void SetVertScrollPos( int value )
        {
          // Only the vertical part is replaced; negatives are clamped to 0.
          if ( value < 0 )
            value = 0;
          AutoScrollOffset = new Point( AutoScrollOffset.X, value );
        }

        public string GetNodeID( TvcTreeNode node, string parentDelim )
        {
          return GetNodeID( node, FPiece, parentDelim );
        }

        public string GetNodeID( TvcTreeNode node, int piece, string parentDelim )
        {
          string result;
          // A null node yields "", which also ends the recursion above a root.
          if ( node != null )
          {
            result = FENLEVEL.VC.Common.MFunctions.Piece( node.FStringData, FDelim, piece );
            // Ancestor IDs are appended child first. IDs 3 → 2 → 1 with "/" give "3/2/1". Roots
            // get no suffix, and a parentDelim equal to FDelim is ignored.
            if ( ( parentDelim != null ) && ( parentDelim != FDelim ) && ( node.Parent != null ) )
              result += parentDelim + GetNodeID( (TvcTreeNode)node.Parent, piece, parentDelim );
          }
          else
            result = "";
          return result;
        }
    }
}
