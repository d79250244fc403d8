/*
 * Builds every control in the constructor into one auto-scrolling flow panel, in a fixed order.
 * Add places each control, and a flow break after it starts a new row. The two grids and the order
 * tree are filled by synchronous RPC list calls while the form is built. Each handler writes what
 * its control gave into lblResult, which is created last, so handlers that can fire during
 * construction check it for null. Reload saves the ids of the expanded nodes, rebuilds the tree
 * from the RPC, and expands those ids again.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using FENLEVEL.VC.Common;
using FENLEVEL.VC.Controls;

namespace FrameworkExample
{
    /// <summary>
    /// The date, choice and list controls: a date box checked by the server, the date/time dialog,
    /// a month/day/year combo, the masked date picker, check boxes and a radio group, two grids
    /// (EXAMPLE PROBLEMS, EXAMPLE MEDICATIONS) and a tree (EXAMPLE ORDERS) that keeps its expanded
    /// nodes over a reload. lblResult shows what each one gave.
    /// </summary>
    public class frmControls : Form
    {
        public TvcDateBox dtbVisit;
        public TvcDateCombo dtcOnset;
        public CtlMaskedDatePicker mdpReview;
        public TvcCheckBox chkSmoker, chkDiabetic, rdoLow, rdoMedium, rdoHigh;
        public TvcListGrid grdProblems;
        public TvcWrapGrid grdMeds;
        public TvcTreeView tvOrders;
        public Label lblResult;
        private FlowLayoutPanel pnlControls;

        public frmControls()
        {
            Name = "frmControls";
            Text = "Controls";
            Size = new Size(780, 640);
            pnlControls = new FlowLayoutPanel();
            pnlControls.Dock = DockStyle.Fill;
            pnlControls.AutoScroll = true;
            Controls.Add(pnlControls);

            dtbVisit = new TvcDateBox();
            dtbVisit.Name = "dtbVisit";
            dtbVisit.Width = 180;
            // Naming relies on the first child of the date box being its button.
            dtbVisit.Controls[0].Name = "btnVisitDate";
            Add(dtbVisit, false);
            Add(NewButton("btnCheck", "Check", new EventHandler(btnCheck_Click)), false);
            Add(NewButton("btnDateTime", "Date/time", new EventHandler(btnDateTime_Click)), true);

            dtcOnset = new TvcDateCombo();
            dtcOnset.Name = "dtcOnset";
            // Names for the driver: month, day, year and the calendar button.
            string[] parts = { "cboMonth", "cboDay", "udYear", "btnOnset" };
            // The loop follows the combo's own child count, and parts holds four names, so a fifth
            // child would throw IndexOutOfRangeException.
            for (int i = 0; i < dtcOnset.Controls.Count; i++)
                dtcOnset.Controls[i].Name = parts[i];
            // Assigned, not added with +=, so this replaces any handler set before.
            dtcOnset.OnChange = new EventHandler(dtcOnset_Change);
            Add(dtcOnset, false);
            mdpReview = new CtlMaskedDatePicker();
            mdpReview.Name = "mdpReview";
            mdpReview.DateValueChanged += new CtlMaskedDatePicker.DateValueChangedEventHandler(mdpReview_DateValueChanged);
            Add(mdpReview, true);

            // Group 0 gives plain check boxes. Any other group makes radio-style boxes, so rdoLow,
            // rdoMedium and rdoHigh share group 1.
            chkSmoker = NewCheckBox("chkSmoker", "Smoker", 0);
            chkDiabetic = NewCheckBox("chkDiabetic", "Diabetic", 0);
            rdoLow = NewCheckBox("rdoLow", "Low", 1);
            rdoMedium = NewCheckBox("rdoMedium", "Medium", 1);
            rdoHigh = NewCheckBox("rdoHigh", "High", 1);
            rdoLow.Checked = true;
            rdoHigh.AllowAllUnchecked = false;
            // NewCheckBox adds the boxes to the panel itself, so the row of five only ends after
            // rdoHigh.
            pnlControls.SetFlowBreak(rdoHigh, true);

            grdProblems = new TvcListGrid();
            ((DataGridView)grdProblems).Columns.Add("Code", "Code");
            ((DataGridView)grdProblems).Columns.Add("Problem", "Problem");
            Fill(grdProblems, "grdProblems", "EXAMPLE PROBLEMS");
            grdMeds = new TvcWrapGrid();
            grdMeds.Columns.Add("Drug", "Drug");
            grdMeds.Columns.Add("Sig", "Sig");
            grdMeds.Columns.Add("Id", "Id");
            Fill(grdMeds, "grdMeds", "EXAMPLE MEDICATIONS");
            grdMeds.HiddenCols = "2";
            pnlControls.SetFlowBreak(grdMeds, true);

            tvOrders = new TvcTreeView();
            tvOrders.Name = "tvOrders";
            tvOrders.Size = new Size(300, 140);
            // The tree is loaded before it joins the panel.
            LoadOrders();
            Add(tvOrders, false);
            Add(NewButton("btnReload", "Reload", new EventHandler(btnReload_Click)), true);

            lblResult = new Label();
            lblResult.Name = "lblResult";
            lblResult.AutoSize = true;
            Add(lblResult, true);
        }

        /// <summary>
        /// A true flowBreak ends the panel's row after this control.
        /// </summary>
        private void Add(Control control, bool flowBreak)
        {
            pnlControls.Controls.Add(control);
            pnlControls.SetFlowBreak(control, flowBreak);
        }

        private Button NewButton(string name, string text, EventHandler click)
        {
            Button button = new Button();
            button.Name = name;
            button.Text = text;
            button.Click += click;
            return button;
        }

        private TvcCheckBox NewCheckBox(string name, string text, int groupIndex)
        {
            TvcCheckBox box = new TvcCheckBox();
            box.Name = name;
            box.Text = text;
            box.Width = 90;
            // The box goes straight into the panel with no flow break set, unlike the controls
            // placed through Add.
            pnlControls.Controls.Add(box);
            box.GroupIndex = groupIndex;
            box.RadioStyle = groupIndex != 0;
            return box;
        }

        /// <summary>Rows of the grid are the RPC's lines, a column a piece.</summary>
        private void Fill(DataGridView grid, string name, string rpc)
        {
            grid.Name = name;
            grid.Size = new Size(360, 130);
            grid.AllowUserToAddRows = false;
            grid.ReadOnly = true;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            ArrayList lines = new ArrayList();
            // Each line becomes one row. For example, "A1^Asthma" gives Code "A1" and Problem
            // "Asthma". The StringCollection from ParseData is wrapped by ArrayList.Adapter only
            // to get the object[] that Rows.Add takes.
            VCInit.CallRPCList(rpc, lines);
            foreach (string line in lines)
                grid.Rows.Add(ArrayList.Adapter(Utility.ParseData(line, MFunctions.U, Utility.CRLF, true)).ToArray());
            // The selection handler is attached only after the rows are in.
            grid.SelectionChanged += new EventHandler(grid_SelectionChanged);
            Add(grid, false);
        }

        /// <summary>Orders are "id^text^parent id"; the nodes' data is the whole line.</summary>
        private void LoadOrders()
        {
            ArrayList lines = new ArrayList();
            VCInit.CallRPCList("EXAMPLE ORDERS", lines);
            // Clearing first keeps a reload from doubling the nodes.
            tvOrders.Nodes.Clear();
            foreach (string line in lines)
            {
                TvcTreeNode node = tvOrders.CreateNode();
                node.FStringData = line;
                node.Text = MFunctions.Piece(line, MFunctions.U, 2);
                // The parent is searched among the nodes made so far, by piece 1 of their data. A
                // parent must therefore come before its children in the RPC's lines. A line whose
                // parent id matches no earlier node, such as "5^CBC^", becomes a root node, while
                // "6^Hemoglobin^5" goes under node 5.
                TvcTreeNode parent = tvOrders.FindPieceNode(MFunctions.Piece(line, MFunctions.U, 3), 1, null, null);
                if (parent == null)
                    tvOrders.Nodes.Add(node);
                else
                    parent.Nodes.Add(node);
            }
        }

        private void btnCheck_Click(object sender, EventArgs e)
        {
            string error = "";
            // Validate reports a problem through error. An empty string means the date was
            // accepted.
            dtbVisit.Validate(ref error);
            lblResult.Text = error != "" ? error : "Visit " + dtbVisit.FMDateTime + " " + dtbVisit.RelativeTime;
        }

        private void btnDateTime_Click(object sender, EventArgs e)
        {
            TvcDateTimeDlg dlg = new TvcDateTimeDlg();
            if (dlg.Execute())
                lblResult.Text = "Picked " + dlg.FMDateTime + " " + dlg.RelativeTime;
        }

        private void dtcOnset_Change(object sender, EventArgs e)
        {
            // lblResult is still null if the combo reports a change before the constructor has
            // created it.
            if (lblResult != null)
                lblResult.Text = "Onset " + dtcOnset.DateText() + " " + dtcOnset.FMDate;
        }

        private void mdpReview_DateValueChanged(object sender, EventArgs e)
        {
            // ToShortDateString uses the current culture's short date pattern.
            lblResult.Text = "Review " + mdpReview.dtSelectedDate.ToShortDateString();
        }

        private void grid_SelectionChanged(object sender, EventArgs e)
        {
            DataGridView grid = (DataGridView)sender;
            // Both checks are needed: the grid can have no current row, and it can raise
            // SelectionChanged before lblResult exists.
            if (grid.CurrentRow != null && lblResult != null)
                lblResult.Text = grid.Name + " " + grid.CurrentRow.Cells[0].Value + " " + grid.CurrentRow.Cells[1].Value;
        }

        private void btnReload_Click(object sender, EventArgs e)
        {
            // The expanded ids have to be read before LoadOrders clears the nodes.
            string expanded = tvOrders.GetExpandedIDStr(1, null);
            LoadOrders();
            tvOrders.SetExpandedIDStr(1, expanded);
            // Reading the ids again shows which ones were actually restored. An id whose node is
            // gone after the reload stays out.
            lblResult.Text = "Expanded " + tvOrders.GetExpandedIDStr(1, null);
        }
    }
}
