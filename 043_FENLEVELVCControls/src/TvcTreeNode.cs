using System;
using System.Windows.Forms;

namespace FENLEVEL.VC.Controls
{
	/// <summary>Tree node of TvcTreeView; FStringData holds the delimited record the node shows.</summary>
	public class TvcTreeNode : TreeNode
	{
		public string FStringData = "";

		public TvcTreeNode() : base()
		{
		}

		/// <summary>Shows value; with updateData the tree's display piece of FStringData becomes value too.</summary>
		public void UpdateText(string value, bool updateData)
		{
			Text = value;
			TvcTreeView tree = TreeView as TvcTreeView;
			if (updateData && tree != null && tree.FDelim != null && tree.FPiece > 0)
				FENLEVEL.VC.Common.MFunctions.SetPiece(ref FStringData, tree.FDelim, value, tree.FPiece, 0);
		}
	}
}
