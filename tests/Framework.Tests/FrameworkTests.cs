/*
 * Drives the framework through its example component. Open starts the container on the sample
 * script beside the test folder, creates the component by type name and lets it load. Tests then
 * send Container.Run steps such as click, select, set, type and key, and read controls back by
 * name. RpcServer.Calls records each remote call, so tests check call names and arguments. Text
 * checks after dump steps look for lines such as "txtReport: …". Some tests call
 * Container.StartWith with inline sections instead, to give the component a chosen session,
 * patient or call result.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FrameworkExample;
using Host;
using HostStandIn;
using Xunit;

namespace Tests
{
    /// <summary>The framework's jobs, through its example component as the container creates it.</summary>
    public class FrameworkTests
    {
        private static Example Open()
        {
            // The sample script sits in a samples folder one level above the test assembly's
            // folder.
            Container.Start(Path.Combine(Path.GetDirectoryName(typeof(FrameworkTests).Assembly.Location), "..", "samples", "framework.txt"));
            var example = (Example)Container.Create("FrameworkExample.Example");
            // The two waits give the component time to finish its first load before a test reads
            // the list.
            Container.Run("wait 300", "wait 0");
            return example;
        }

        private static string Text(string name)
        {
            return Container.Find(name).Text;
        }

        private static string[] Rows(string name)
        {
            // ListView rows read as first column text and first subitem; grid rows read as their
            // first two cell values, e.g. "I10|Essential hypertension".
            Control c = Container.Find(name);
            if (c is ListView)
                return ((ListView)c).Items.Cast<ListViewItem>().Select(i => i.Text + "|" + i.SubItems[1].Text).ToArray();
            return ((DataGridView)c).Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + "|" + r.Cells[1].Value).ToArray();
        }

        private static void Send(Control c, int message)
        {
            // Builds a raw mouse message: 0x201 is left-button down and 0x202 button up. wParam 1
            // marks the left button held on the down message. lParam packs y into the high word
            // and x into the low, so (10 << 16) | 10 = 655370 is the point (10, 10).
            object[] args = { Message.Create(c.Handle, message, message == 0x201 ? (IntPtr)1 : IntPtr.Zero, (IntPtr)((10 << 16) | 10)) };
            // WndProc is protected, so it is called by reflection; the message reaches the
            // control's own handling without real mouse input.
            typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, args);
        }

        [Fact]
        public void Buttons_show_caption_and_image_and_a_press_clicks_once()
        {
            Ui.Do(() =>
            {
                Example example = Open();
                Assert.Equal("Notes", example.btnNotes.Button.Text);
                Assert.NotNull(example.btnNotes.Button.Image);
                // A down and an up on the button's panel must open frmControls exactly once.
                Send(example.btnControls.pnlButton, 0x201);
                Send(example.btnControls.pnlButton, 0x202);
                // Lets the new form come up before the open forms are counted.
                Application.DoEvents();
                Assert.Single(Application.OpenForms.Cast<Form>(), f => f.Name == "frmControls");
                Container.Run("click Notes");
                Assert.NotNull(Container.Find("frmNote"));
            });
        }

        [Fact]
        public void Contained_form_shows_below_its_menu_made_toolbar()
        {
            Ui.Do(() =>
            {
                Open();
                Container.Run("click Notes", "click Site", "click Print", "dump", "click Close");
                // The toolbar is made from the notes form's menu, so its buttons carry the menu's
                // top-level captions.
                Assert.Equal("File | Insert", string.Join(" | ", ((ToolBar)Container.Find("tbMenuBar")).Buttons.Cast<ToolBarButton>().Select(b => b.Text)));
                // The note's container starts exactly where the toolbar ends, so neither covers
                // the other.
                Assert.Equal(Container.Find("tbMenuBar").Bottom, Container.Find("txtNote").Parent.Top);
                Assert.Contains("txtReport: DEMO HOSPITAL", Ui.Output.ToString());
            });
        }

        [Fact]
        public void Contained_form_toolbar_buttons_sit_on_the_toolbar_as_wide_as_their_texts()
        {
            Ui.Do(() =>
            {
                Open();
                Container.Run("click Notes");
                var bar = (ToolBar)Container.Find("tbMenuBar");
                foreach (ToolBarButton b in bar.Buttons)
                {
                    // Each button must belong to the bar, be at least as wide as its caption
                    // measured without padding, and have some height; on failure the message names
                    // the button and its rectangle.
                    Assert.Same(bar, b.Parent);
                    int text = TextRenderer.MeasureText(b.Text, bar.Font, System.Drawing.Size.Empty, TextFormatFlags.NoPadding).Width;
                    Assert.True(b.Rectangle.Width >= text && b.Rectangle.Height > 0, b.Text + " " + b.Rectangle);
                }
            });
        }

        [Fact]
        public void Report_box_shows_print_and_close_inside_the_window()
        {
            Ui.Do(() =>
            {
                // Built straight from VCPrinter, without the container.
                Form box = FENLEVEL.VC.Common.VCPrinter.CreateReportBox("EYEGLASS PRESCRIPTION", "Report", true, false);
                Application.DoEvents();
                // Each button's bounds are in its parent's coordinates, so they go to screen
                // coordinates and back into the box's client area before the containment check; a
                // button pushed outside the window fails.
                foreach (Control b in new[] { box.Controls.Find("btnPrint", true)[0], box.Controls.Find("btnClose", true)[0] })
                    Assert.True(box.ClientRectangle.Contains(box.RectangleToClient(b.Parent.RectangleToScreen(b.Bounds))), b.Name + " " + b.Bounds);
            });
        }

        [Fact]
        public void Cover_lists_the_visits_and_shows_a_row_in_the_report_box()
        {
            Ui.Do(() =>
            {
                Open();
                // The last visit call must have passed "8", the patient handle the inline setups
                // below also use.
                Assert.Equal("8", RpcServer.Calls.Last(c => c.Name == "EXAMPLE VISITS").Args[0]);
                // Rows come newest first, each as time and location.
                Assert.Equal(new[] { "2026-12-10 10:15|GENERAL CLINIC", "2026-12-01 08:30|EYE CLINIC", "2026-11-20 14:00|WARD 3, NORTH" }, Rows("lvItems"));
                Assert.Equal("Visits of DEMO,PATIENT (46 years) at DEMO HOSPITAL", Text("pnlCaptionBar"));
                Container.Run("select lvItems 0", "dump", "click Close");
                // Selecting the first row asks for its detail by the row's first field, as in the
                // inline row "12^…^GENERAL CLINIC^A" below.
                Assert.Equal("12", RpcServer.Calls.Last(c => c.Name == "EXAMPLE DETAIL").Args[0]);
                Assert.Contains("txtReport: 2026-12-10 10:15  GENERAL CLINIC  AMBULATORY  (3 entries) | Provider:   PROVIDER,ONE"
                    + " | Entered:    10-Dec-2026 10:15 | Updated:    10-Dec-2026 10:30", Ui.Output.ToString());
            });
        }

        [Fact]
        public void Cover_lists_nothing_without_a_patient()
        {
            Ui.Do(() =>
            {
                // Visit data but no patient section: the visit call must not be made.
                Container.StartWith("[rpc EXAMPLE VISITS]", "12^3261210.1015^GENERAL CLINIC^A");
                Container.Create("FrameworkExample.Example");
                Container.Run("wait 300", "wait 0");
                Assert.DoesNotContain(RpcServer.Calls, c => c.Name == "EXAMPLE VISITS");
            });
        }

        [Fact]
        public void Cover_says_no_visits_found_when_none_come_back()
        {
            Ui.Do(() =>
            {
                // A patient with no visit data leaves the status reading No Visits Found.
                Container.StartWith("[session]", "HostDateTime=2026-12-14 10:30", "[patient]", "Handle=8", "DOB=1980-06-15");
                Container.Create("FrameworkExample.Example");
                Container.Run("wait 300", "wait 0");
                Assert.Equal("No Visits Found", Text("pnlStatus"));
            });
        }

        [Fact]
        public void Cover_scrolls_to_visits_beyond_its_view()
        {
            Ui.Do(() =>
            {
                // Forty rows numbered 10 to 49, more than the list shows at once.
                Container.StartWith(new[] { "[session]", "HostDateTime=2026-12-14 10:30", "[patient]", "Handle=8", "DOB=1980-06-15", "[rpc EXAMPLE VISITS]" }
                    .Concat(Enumerable.Range(10, 40).Select(i => i + "^3261201.08^CLINIC " + i + "^A")).ToArray());
                Container.Create("FrameworkExample.Example");
                Container.Run("wait 300", "wait 0");
                Assert.Equal(40, Rows("lvItems").Length);
                var list = (ListView)Container.Find("lvItems");
                ListViewItem last = list.Items[list.Items.Count - 1];
                // After EnsureVisible, the last row must lie wholly inside the list's client area.
                last.EnsureVisible();
                Assert.True(list.ClientRectangle.Contains(last.Bounds), last.Bounds + " " + list.ClientRectangle);
            });
        }

        [Fact]
        public void Cover_shows_the_detail_of_a_list_error_on_a_click_on_its_status()
        {
            Ui.Do(() =>
            {
                // a birth date far ahead makes the caption's age fail while the list loads
                Container.StartWith("[session]", "HostDateTime=2026-12-14 10:30", "[patient]", "Handle=8", "DOB=9999-12-31");
                Container.Create("FrameworkExample.Example");
                // Clicking the status panel brings up the error detail; dump writes out the
                // message box and click OK closes it.
                Container.Run("wait 300", "wait 0", "click pnlStatus", "dump", "click OK");
                Assert.Contains("\"Error Retrieving Visits...\"", Ui.Output.ToString());
                Assert.Contains("message: Value was either too large or too small for an Int16.", Ui.Output.ToString());
            });
        }

        [Fact]
        public void Cover_reloads_on_the_refresh_event_F5_and_its_menu()
        {
            Ui.Do(() =>
            {
                Open();
                // Counts visit loads so far, so each trigger can be checked as exactly one more
                // load.
                Func<int> loads = () => RpcServer.Calls.Count(c => c.Name == "EXAMPLE VISITS");
                int first = loads();
                // The REFRESH event reloads once, and that reload returns four rows, one more than
                // the first load.
                Container.Run("fire REFRESH", "wait 300", "wait 0");
                Assert.Equal(first + 1, loads());
                Assert.Equal(4, Rows("lvItems").Length);
                // F5 on the list and the Refresh menu item each load once more, giving first + 3.
                Container.Run("key lvItems F5", "wait 300", "click Refresh", "wait 300", "wait 0");
                Assert.Equal(first + 3, loads());
            });
        }

        [Fact]
        public void Cover_sorts_by_the_clicked_header_and_turns_round_on_a_second_click()
        {
            Ui.Do(() =>
            {
                Open();
                // The first click sorts by Location ascending; the second reverses it.
                Container.Run("click Location");
                Assert.Equal(new[] { "EYE CLINIC", "GENERAL CLINIC", "WARD 3, NORTH" }, Rows("lvItems").Select(r => r.Split('|')[1]));
                Container.Run("click Location");
                Assert.Equal(new[] { "WARD 3, NORTH", "GENERAL CLINIC", "EYE CLINIC" }, Rows("lvItems").Select(r => r.Split('|')[1]));
            });
        }

        [Fact]
        public void Date_box_is_checked_by_the_server_and_keeps_a_24_hour_time()
        {
            Ui.Do(() =>
            {
                Open();
                // T+3@14:30 is a relative entry that the server turns into a date and time.
                Container.Run("click btnControls", "set dtbVisit T+3@14:30", "click btnCheck");
                // The label shows the number form and a T+ form whose day count comes from
                // ServerToday, so the test computes the count the same way rather than fixing it
                // at 3.
                Assert.Equal("Visit 3261217.143 T+" + (new DateTime(2026, 12, 17) - FENLEVEL.VC.Controls.ControlCom.ServerToday()).Days + "@14:30", Text("lblResult"));
                // The conversion call's second argument carries the flags PTSX.
                Assert.Equal("PTSX", RpcServer.Calls.Last(c => c.Name == "CIAVMRPC STRTODAT").Args[1]);
                var box = (FENLEVEL.VC.Controls.TvcDateBox)Container.Find("dtbVisit");
                // Setting the number form shows it as day-month-year with a 24-hour time, and it
                // reads back unchanged.
                box.FMDateTime = 3261217.143;
                Assert.Equal("17-Dec-2026 14:30", box.Text);
                Assert.Equal(3261217.143, box.FMDateTime);
                // Text the server cannot read gives Invalid Date/Time.
                Container.Run("set dtbVisit XYZ", "click btnCheck");
                Assert.Equal("Invalid Date/Time", Text("lblResult"));
            });
        }

        [Fact]
        public void Date_time_dialog_gives_the_picked_time_relative_to_the_server_day_or_NOW()
        {
            Ui.Do(() =>
            {
                Open();
                // Picks a day on the calendar and an hour and a minute from the lists; minute item
                // 6 comes out as :30.
                Container.Run("click btnControls", "click btnDateTime", "set calSelect 2026-12-17", "select lstHour 14", "select lstMinute 6", "click OK");
                Assert.Equal("Picked 3261217.143 T+" + (new DateTime(2026, 12, 17) - FENLEVEL.VC.Controls.ControlCom.ServerToday()).Days + "@14:30", Text("lblResult"));
                // Now gives the session's current time and the text NOW instead of a day count.
                Container.Run("click btnDateTime", "click Now", "click OK");
                Assert.Equal("Picked 3261214.103 NOW", Text("lblResult"));
                // the date box's button opens the dialog on the box's date
                Container.Run("set dtbVisit T+3@14:30", "click btnVisitDate", "click OK");
                Assert.Equal("17-Dec-2026 14:30", Text("dtbVisit"));
            });
        }

        [Fact]
        public void Date_combo_gives_the_chosen_date_and_its_calendar_starts_on_it()
        {
            Ui.Do(() =>
            {
                Open();
                // Month item 3 shows as Mar and the day list gives 15, so the label holds the name
                // form and the number 3250315.
                Container.Run("click btnControls", "set udYear 2025", "select cboMonth 3", "select cboDay 15");
                Assert.Equal("Onset Mar 15, 2025 3250315", Text("lblResult"));
                // Opening the calendar and pressing OK keeps the same date.
                Container.Run("click btnOnset", "click OK");
                Assert.Equal("Onset Mar 15, 2025 3250315", Text("lblResult"));
            });
        }

        [Fact]
        public void Date_combo_starts_without_a_date_and_a_zero_date_clears_it()
        {
            Ui.Do(() =>
            {
                Open();
                Container.Run("click btnControls");
                var combo = ((frmControls)Container.Find("frmControls")).dtcOnset;
                // A new combo holds no date, which reads as 0.
                Assert.Equal(0, combo.FMDate);
                Container.Run("set udYear 2025", "select cboMonth 3");
                // Setting 0 after a year and month clears the date back to 0.
                combo.FMDate = 0;
                Assert.Equal(0, combo.FMDate);
                // With only the year set, the month and day digits stay zero, as in 3250000.
                Container.Run("set udYear 2025");
                Assert.Equal("Onset 2025 3250000", Text("lblResult"));
            });
        }

        [Fact]
        public void Masked_date_picker_takes_a_typed_date_up_to_the_host_date_and_an_erased_one_as_none()
        {
            Ui.Do(() =>
            {
                Open();
                // The first typed date lies after the host date and is refused with a message; the
                // second is taken.
                Container.Run("click btnControls", "type txtDate 12/20/2026", "dump", "click OK", "type txtDate 12/10/2026");
                Assert.Contains("message: The date entered cannot be after 12/14/2026", Ui.Output.ToString());
                Assert.Equal("Review 12/10/2026", Text("lblResult"));
                // Typing nothing erases the date, and the label shows the value the picker reports
                // for none.
                Container.Run("type txtDate");
                Assert.Equal("Review 01/01/1980", Text("lblResult"));
            });
        }

        [Fact]
        public void Masked_date_picker_without_future_dates_takes_today_with_a_time()
        {
            Ui.Do(() =>
            {
                Open();
                Container.Run("click btnControls");
                var form = (frmControls)Container.Find("frmControls");
                // With future dates off, today with a time of 14:00 is still taken, and the
                // selected date keeps the hour.
                form.mdpReview.AllowFutureDates = false;
                Container.Run("type txtDate " + DateTime.Today.ToString("MM/dd/yyyy") + " 14:00");
                Assert.Equal(DateTime.Today.AddHours(14), form.mdpReview.dtSelectedDate);
            });
        }

        [Fact]
        public void Date_combo_blank_year_box_takes_a_typed_first_digit_without_an_error()
        {
            Ui.Do(() =>
            {
                Open();
                Container.Run("click btnControls");
                Control year = Container.Find("udYear");
                // Blanks the year box's text part to spaces, the case in which the typed digit
                // must not raise an error.
                year.Controls[1].Text = "    ";
                var key = new KeyPressEventArgs('2');
                // OnKeyPress is protected, so it is invoked by reflection; the box must take the
                // digit itself and mark the key handled.
                typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(year, new object[] { key });
                Assert.True(key.Handled);
            });
        }

        [Fact]
        public void Check_box_repaints_when_its_image_list_changes()
        {
            Ui.Do(() =>
            {
                Open();
                Container.Run("click btnControls", "wait 100");
                var form = (frmControls)Container.Find("frmControls");
                int paints = 0;
                // Counts Paint events after a new ImageList is assigned; the wait lets the repaint
                // run.
                form.chkDiabetic.Paint += (s, e) => paints++;
                form.chkDiabetic.ImageList = new ImageList();
                Container.Run("wait 100");
                Assert.True(paints > 0);
            });
        }

        [Fact]
        public void Check_boxes_stand_alone_and_a_radio_group_keeps_one_checked()
        {
            Ui.Do(() =>
            {
                Open();
                // Checking one box leaves the other unchecked, and checking High unchecks Low and
                // Medium.
                Container.Run("click btnControls", "set chkSmoker 1", "set rdoHigh 1");
                var form = (frmControls)Container.Find("frmControls");
                Assert.True(form.chkSmoker.Checked && !form.chkDiabetic.Checked);
                Assert.Equal(new[] { false, false, true }, new[] { form.rdoLow.Checked, form.rdoMedium.Checked, form.rdoHigh.Checked });
                // Setting the checked radio to 0 leaves it checked, so the group keeps one choice.
                Container.Run("set rdoHigh 0");
                Assert.True(form.rdoHigh.Checked);
            });
        }

        [Fact]
        public void Grids_sort_by_header_and_select_rows_and_hide_columns()
        {
            Ui.Do(() =>
            {
                Open();
                // Two clicks on the Problem header sort descending by the first column.
                Container.Run("click btnControls", "click Problem", "click Problem");
                Assert.Equal(new[] { "I10|Essential hypertension", "E11.9|Diabetes mellitus type 2", "J45.909|Asthma" }, Rows("grdProblems"));
                var problems = (FENLEVEL.VC.Controls.TvcListGrid)Container.Find("grdProblems");
                // Turning SortDescending off re-sorts at once, putting J45.909 first.
                problems.SortDescending = false;
                Assert.Equal("J45.909|Asthma", Rows("grdProblems")[0]);
                // Selecting a row puts the grid name and the row's cells into the label.
                Container.Run("select grdProblems 1");
                Assert.Equal("grdProblems E11.9 Diabetes mellitus type 2", Text("lblResult"));
                Container.Run("click Drug", "select grdMeds 0");
                Assert.Equal("grdMeds ALBUTEROL INHALER 2 PUFFS AS NEEDED", Text("lblResult"));
                // The medication grid's third column is hidden.
                Assert.False(((DataGridView)Container.Find("grdMeds")).Columns[2].Visible);
            });
        }

        [Fact]
        public void List_grid_takes_a_header_double_click_once()
        {
            Ui.Do(() =>
            {
                Open();
                Container.Run("click btnControls");
                var problems = (FENLEVEL.VC.Controls.TvcListGrid)Container.Find("grdProblems");
                int doubleClicks = 0;
                problems.ColumnHeaderMouseDoubleClick += (s, e) => doubleClicks++;
                // Raises the header double-click once through the protected method, on column 1 at
                // header row -1 with a two-click left-button event; the handler must run once, not
                // twice.
                typeof(DataGridView).GetMethod("OnColumnHeaderMouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(problems, new object[] { new DataGridViewCellMouseEventArgs(1, -1, 5, 5, new MouseEventArgs(MouseButtons.Left, 2, 150, 8, 0)) });
                Assert.Equal(1, doubleClicks);
            });
        }

        [Fact]
        public void List_grid_rows_take_their_measured_heights_and_a_cleared_selected_row_leaves_the_count()
        {
            Ui.Do(() =>
            {
                Open();
                Container.Run("click btnControls");
                var problems = (FENLEVEL.VC.Controls.TvcListGrid)Container.Find("grdProblems");
                var rows = ((DataGridView)problems).Rows;
                // A second line in a cell must make that row taller.
                rows[1].Cells[0].Value = "I10\nprimary";
                // A row added with no values yet is measured too.
                rows.Add();
                // RowCount 4 matches the rows now present: three plus the one added.
                problems.RowCount = 4;
                Container.Run("wait 100");
                // The empty row is as high as a one-line row, while the two-line row is more than
                // 8 pixels higher.
                Assert.Equal(rows[0].Height, rows[2].Height);
                Assert.True(rows[1].Height > rows[0].Height + 8, rows[0].Height + " " + rows[1].Height);
                Assert.Equal(1, problems.TopRow);
                // Clear after marking row 0 selected must leave no selection counted.
                problems.GetRowAttributes(0).Selected = true;
                problems.Clear();
                Assert.Equal(0, problems.SelCount);
            });
        }

        [Fact]
        public void List_grid_adds_columns_while_it_has_rows_and_gives_the_auto_column_the_width_left()
        {
            Ui.Do(() =>
            {
                var grid = new FENLEVEL.VC.Controls.TvcListGrid();
                grid.Width = 300;
                grid.RowCount = 2;
                // Columns added to a grid that already has rows still go in; with the column the
                // grid starts with, that makes three.
                grid.Columns.Add("Code", "Code");
                grid.Columns.Add(new DataGridViewCheckBoxColumn());
                Assert.Equal(3, grid.Columns.Count);
                // AutoColumn 1 gets the width the other columns leave: with columns 0 and 2 at 100
                // and 60, column 1 takes 300 - 100 - 60 = 140.
                grid.AutoColumn = 1;
                Assert.Equal(300 - grid.Columns[0].Width - grid.Columns[2].Width, grid.Columns[1].Width);
            });
        }

        [Fact]
        public void Tree_keeps_its_expanded_nodes_over_a_reload()
        {
            Ui.Do(() =>
            {
                Open();
                // Right expands the selected node; the reload keeps both expanded nodes, reported
                // by their ids joined with ^.
                Container.Run("click btnControls", "select tvOrders Laboratory", "key tvOrders Right", "select tvOrders Radiology", "key tvOrders Right",
                    "click btnReload");
                Assert.Equal("Expanded 1^2", Text("lblResult"));
                // One orders call when the form opens and one on reload.
                Assert.Equal(2, RpcServer.Calls.Count(c => c.Name == "EXAMPLE ORDERS"));
            });
        }

        [Fact]
        public void Tree_nests_orders_three_levels_deep_and_keeps_their_expanded_nodes_over_a_reload()
        {
            Ui.Do(() =>
            {
                // Each row is id^name^parent id: Chemistry hangs under Laboratory and HbA1c under
                // Chemistry.
                Container.StartWith("[rpc EXAMPLE ORDERS]", "1^Laboratory^", "2^Radiology^", "3^Chemistry^1", "4^HbA1c^3");
                Container.Create("FrameworkExample.Example");
                // After Laboratory expands, Down moves to its child Chemistry and Right expands
                // that.
                Container.Run("click btnControls", "select tvOrders Laboratory", "key tvOrders Right", "key tvOrders Down", "key tvOrders Right",
                    "click btnReload");
                // HbA1c sits three levels deep, and both expanded ids survive the reload.
                Assert.Equal("HbA1c", ((TreeView)Container.Find("tvOrders")).Nodes[0].Nodes[0].Nodes[0].Text);
                Assert.Equal("Expanded 1^3", Text("lblResult"));
            });
        }
    }
}
