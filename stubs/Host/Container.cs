// STAND-IN: the container (host program). It plays the container's part and nothing more: it
// loads the run's data file into the RPC stand-in, makes its session the one the components
// reach, creates a class by ProgId or full name, docks a control in a window or shows a form,
// delivers the patient and encounter events, and carries out driver commands (README, "Start").
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CSS_Encounter;
using CSS_Patient;
using HostStandIn;
using SELNONEX;

namespace Host
{
    public static class Container
    {
        private static readonly Queue<string> commands = new Queue<string>();
        private static System.Windows.Forms.Timer timer;
        private static DateTime waitUntil;
        private static int retries;
        private static bool inFlight;
        private static bool creating;
        private static Control poster;

        /// <summary>The object the container created last.</summary>
        public static object Component;

        /// <summary>The window that holds a control component.</summary>
        public static Form Window;

        /// <summary>What the driver commands print (stdout for a run).</summary>
        public static TextWriter Out = Console.Out;

        /// <summary>Loads a data file and starts a new session on it.</summary>
        public static void Start(string dataFile)
        {
            RpcServer.Load(dataFile);
            CSS_SessionClass.Start();
            StartTimer();
        }

        /// <summary>Starts a new session on data given as lines (tests).</summary>
        public static void StartWith(params string[] dataLines)
        {
            RpcServer.Parse(dataLines);
            CSS_SessionClass.Start();
            StartTimer();
        }

        private static void StartTimer()
        {
            lock (commands) commands.Clear();
            if (timer != null) timer.Dispose();
            inFlight = false;
            // The poster belongs to the thread that starts the session (a test may start one off the UI thread).
            if (poster == null || poster.InvokeRequired)
            {
                poster = new Control();
                poster.CreateControl();
            }
            // The X pointer rests where the windows open; a real hover there would answer the driver's own.
            Cursor.Position = new Point(Screen.PrimaryScreen.Bounds.Right - 1, Screen.PrimaryScreen.Bounds.Bottom - 1);
            timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += delegate { Step(); };
            timer.Start();
        }

        /// <summary>
        /// Creates the class as the container does. A control is docked in a window that is shown;
        /// a form is shown as it is (modal forms are left to the caller). Then the patient and encounter
        /// Committed events are delivered. A class opened with arguments gets them in its constructor.
        /// </summary>
        public static object Create(string progIdOrName, params string[] ctorArgs)
        {
            Type type = ProgIds.Find(progIdOrName);
            if (type == null)
                throw new ArgumentException("No class has the ProgId or name " + progIdOrName);
            Component = ctorArgs.Length == 0 ? Activator.CreateInstance(type) : Construct(type, ctorArgs);
            if (Component is ICSS_SessionEvents && !(Component is Control)) Serve((ICSS_SessionEvents)Component);
            var control = Component as Control;
            if (control != null && !(control is Form))
            {
                Window = new Form { Text = progIdOrName, Size = new Size(800, 600), Name = "Container" };
                control.Dock = DockStyle.Fill;
                Window.Controls.Add(control);
                Window.Show();
                creating = true; // driver commands wait until the component is told the context
                Application.DoEvents();
                creating = false;
                PatientCommitted();
                EncounterCommitted();
            }
            return Component;
        }

        /// <summary>
        /// Joins a service that takes session events to the session, as the container does by its
        /// [container] settings: public fields of the session's type get the session, Events=A,B
        /// subscribes it to those events, and any other name=value line sets the public field named.
        /// </summary>
        private static void Serve(ICSS_SessionEvents service)
        {
            DataSection settings = RpcServer.Section("container");
            if (settings == null) return;
            foreach (FieldInfo f in service.GetType().GetFields().Where(f => f.FieldType == typeof(ICSS_Session) || f.FieldType == typeof(CSS_Session)))
                f.SetValue(service, CSS_SessionClass.Current);
            foreach (string line in settings.Lines.Where(l => l.Contains("=")))
            {
                string name = line.Substring(0, line.IndexOf('=')).Trim(), value = line.Substring(line.IndexOf('=') + 1);
                if (name == "Events")
                    foreach (string e in value.Split(',')) CSS_SessionClass.Current.EventSubscribe(e.Trim(), service);
                else
                    service.GetType().GetField(name).SetValue(service, Convert(value, service.GetType().GetField(name).FieldType));
            }
        }

        /// <summary>
        /// Makes a class as its opener does: a constructor with as many parameters as arguments,
        /// each converted to its parameter's type.
        /// </summary>
        private static object Construct(Type type, string[] args)
        {
            Exception error = null;
            foreach (ConstructorInfo c in type.GetConstructors().Where(x => x.GetParameters().Length == args.Length))
            {
                object[] values;
                try
                {
                    values = c.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
                }
                catch (Exception e) { error = e; continue; }
                return c.Invoke(values);
            }
            throw new ArgumentException(type.Name + " has no constructor for " + string.Join(" ", args), error);
        }

        private static IEnumerable<object> Sinks()
        {
            var all = new List<object>();
            if (Component != null) all.Add(Component);
            all.AddRange(CSS_SessionClass.Current.Registered.Where(o => o != Component));
            return all;
        }

        public static void PatientCommitted()
        {
            foreach (var sink in Sinks().OfType<ICSS_PatientEvents>().ToList()) sink.Committed();
        }

        public static void EncounterCommitted()
        {
            foreach (var sink in Sinks().OfType<ICSS_EncounterEvents>().ToList()) sink.Committed();
        }

        /// <summary>Asks the encounter's listeners whether it may change; their answers joined.</summary>
        public static string EncounterPending()
        {
            return string.Join("", Sinks().OfType<ICSS_EncounterEvents>().ToList().Select(s => s.Pending(false)));
        }

        /// <summary>Calls a component's method with text arguments converted to its parameter types.</summary>
        public static object Call(object target, string method, string[] args)
        {
            MethodInfo m = target.GetType().GetMethods()
                .Where(x => x.Name == method && x.GetParameters().Length == args.Length).FirstOrDefault();
            if (m == null)
                throw new ArgumentException(target.GetType().Name + " has no method " + method + " with " + args.Length + " arguments");
            object[] values = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
            return m.Invoke(target, values);
        }

        private static object Convert(string text, Type type)
        {
            if (type.IsByRef) type = type.GetElementType();
            // "session" stands for the session, "null" for nothing (an owner window, ...).
            if (text == "session" && type.IsInstanceOfType(CSS_SessionClass.Current)) return CSS_SessionClass.Current;
            if (text == "null" && !type.IsValueType) return null;
            if (type == typeof(string) || type == typeof(object)) return text;
            if (type == typeof(bool)) return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
            if (type.IsEnum) return Enum.Parse(type, text, true);
            if (type == typeof(string[])) return text.Split(',');
            // "k=v,k=v" a dictionary (codes already chosen, as the choosers return them)
            if (type == typeof(System.Collections.Specialized.HybridDictionary))
            {
                var d = new System.Collections.Specialized.HybridDictionary();
                foreach (string kv in text.Split(',')) d[kv.Substring(0, kv.IndexOf('='))] = kv.Substring(kv.IndexOf('=') + 1);
                return d;
            }
            return System.Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>Queues driver commands; they run in turn on the UI thread, inside modal dialogs too.</summary>
        public static void Queue(params string[] lines)
        {
            lock (commands)
                foreach (string line in lines)
                    if (line.Trim().Length > 0 && !line.TrimStart().StartsWith("#")) commands.Enqueue(line.Trim());
        }

        /// <summary>Queues the commands and pumps messages until all have run (tests).</summary>
        public static void Run(params string[] lines)
        {
            Queue(lines);
            while (Pending > 0 || inFlight)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Application.DoEvents();
        }

        public static int Pending
        {
            get { lock (commands) return commands.Count; }
        }

        /// <summary>
        /// Posts the next command to the UI thread, so that a command that opens a modal dialog does
        /// not hold the timer: the commands after it run inside that dialog.
        /// </summary>
        private static void Step()
        {
            lock (commands)
                if (inFlight || creating || commands.Count == 0 || DateTime.Now < waitUntil) return;
            inFlight = true;
            poster.BeginInvoke(new MethodInvoker(RunNext));
        }

        private static void RunNext()
        {
            string line;
            lock (commands)
            {
                inFlight = false;
                if (commands.Count == 0) return;
                line = commands.Dequeue();
            }
            bool done;
            // An action may open or close a window: the next command waits until that has settled.
            string verb = line.Split(' ')[0].ToLowerInvariant();
            if (verb == "click" || verb == "dblclick" || verb == "set" || verb == "type" || verb == "select" || verb == "key")
                waitUntil = DateTime.Now.AddMilliseconds(100);
            try
            {
                done = Execute(line);
            }
            catch (Exception e)
            {
                Out.WriteLine("ERROR " + line + ": " + (e.InnerException ?? e).Message);
                done = true;
            }
            if (!done && ++retries < 100)
            {
                lock (commands)
                {
                    var rest = commands.ToArray();
                    commands.Clear();
                    commands.Enqueue(line);
                    foreach (string r in rest) commands.Enqueue(r);
                }
                return;
            }
            if (!done) Out.WriteLine("NOT FOUND " + line);
            retries = 0;
        }

        /// <summary>Every window the driver has seen, closed dialogs too: CloseWindows disposes them.</summary>
        private static readonly HashSet<Form> seen = new HashSet<Form>();

        /// <summary>The open windows, the one on top first.</summary>
        private static IEnumerable<Form> Forms()
        {
            seen.UnionWith(Application.OpenForms.Cast<Form>());
            return Application.OpenForms.Cast<Form>().Where(f => f.Visible).Reverse().ToList();
        }

        /// <summary>
        /// Disposes the run's windows, each dialog before its owner, when a run or test ends: an owned
        /// form left undisposed is finalized by Mono at exit, after its fonts are gone, and crashes there.
        /// </summary>
        public static void CloseWindows()
        {
            seen.UnionWith(Application.OpenForms.Cast<Form>());
            if (Window != null) seen.Add(Window);
            if (Component is Form) seen.Add((Form)Component);
            foreach (Form f in seen.ToList()) DisposeWithOwned(f);
            seen.Clear();
        }

        private static void DisposeWithOwned(Form form)
        {
            foreach (Form owned in form.OwnedForms) DisposeWithOwned(owned);
            if (!form.IsDisposed) form.Dispose();
        }

        private static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in All(c)) yield return d;
            }
        }

        private static string Plain(string text)
        {
            return (text ?? "").Replace("&", "");
        }

        /// <summary>The control named name (or showing that text, or "parent.child") on the top-most window that has one.</summary>
        public static Control Find(string name)
        {
            // "parent.child": the control named child inside the control named parent.
            int dot = name.IndexOf('.');
            if (dot > 0)
            {
                Control parent = Find(name.Substring(0, dot));
                return parent == null ? null : All(parent).FirstOrDefault(x => x.Name == name.Substring(dot + 1) && x.Visible);
            }
            foreach (Form f in Forms())
            {
                if (f.Name == name) return f;
                Control c = All(f).FirstOrDefault(x => x.Name == name && x.Visible)
                         ?? All(f).FirstOrDefault(x => Plain(x.Text) == name && x.Visible && (x is ButtonBase));
                if (c != null) return c;
            }
            return null;
        }

        private static ToolStripItem FindItem(string name)
        {
            foreach (Form f in Forms())
                foreach (ToolStrip strip in All(f).OfType<ToolStrip>().Concat(ContextStrips(f)))
                    foreach (ToolStripItem item in Items(strip.Items))
                        if (item.Name == name || Plain(item.Text) == name) return item;
            return null;
        }

        private static IEnumerable<ToolStrip> ContextStrips(Form f)
        {
            // the menus a control holds and shows itself (ContextMenuStrip.Show), and the controls' context menus
            return All(f).Concat(new[] { f }).SelectMany(c => c.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                    .Where(x => typeof(ContextMenuStrip).IsAssignableFrom(x.FieldType)).Select(x => (ContextMenuStrip)x.GetValue(c)))
                .Concat(All(f).Select(c => c.ContextMenuStrip)).Where(s => s != null).Distinct();
        }

        private static IEnumerable<ToolStripItem> Items(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                yield return item;
                var drop = item as ToolStripDropDownItem;
                if (drop != null)
                    foreach (ToolStripItem sub in Items(drop.DropDownItems)) yield return sub;
            }
        }

        private static void Raise(object target, string method, EventArgs e)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null,
                new[] { e.GetType() }, null).Invoke(target, new object[] { e });
        }

        /// <summary>Carries out one command; false when its control is not there yet.</summary>
        private static bool Execute(string line)
        {
            string[] w = line.Split(new[] { ' ' }, 3);
            string verb = w[0].ToLowerInvariant();
            string name = w.Length > 1 ? w[1] : "";
            string value = w.Length > 2 ? w[2] : "";
            Control c;
            switch (verb)
            {
                case "wait":
                    waitUntil = DateTime.Now.AddMilliseconds(int.Parse(name));
                    return true;
                case "fire":
                    CSS_SessionClass.Current.EventFireLocal(name, value);
                    return true;
                case "patient":
                    PatientCommitted();
                    return true;
                case "encounter":
                    EncounterCommitted();
                    return true;
                case "pending":
                    Out.WriteLine("PENDING " + EncounterPending());
                    return true;
                case "sign":
                    Out.WriteLine("SIGN " + Call(CSS_SessionClass.Current.FindServiceByProgID("BEHESigService.ESigService"), "Review", new[] { "0" }));
                    return true;
                case "call":
                    Out.WriteLine("RESULT " + Call(Component, name, value.Length == 0 ? new string[0] : value.Split(' ')));
                    return true;
                case "quit":
                    Application.Exit();
                    return true;
                case "dump":
                    Dump(name.Length == 0 ? null : name);
                    return true;
                case "shot":
                    Form top = Forms().FirstOrDefault();
                    if (top == null) return false;
                    using (var bmp = new Bitmap(top.Width, top.Height))
                    {
                        top.DrawToBitmap(bmp, new Rectangle(0, 0, top.Width, top.Height));
                        bmp.Save(name, ImageFormat.Png);
                    }
                    return true;
                case "click":
                    c = Find(name);
                    if (c != null)
                    {
                        if (!c.Enabled) { Out.WriteLine("DISABLED " + name); return true; }
                        Raise(c, "OnMouseEnter", EventArgs.Empty); // the mouse enters a control before it clicks
                        if (c is IButtonControl) ((IButtonControl)c).PerformClick();
                        else Raise(c, "OnClick", EventArgs.Empty);
                        return true;
                    }
                    ToolStripItem item = FindItem(name);
                    if (item == null) return ClickHeaderOrMenu(value.Length > 0 ? name + " " + value : name);
                    if (!item.Enabled) { Out.WriteLine("DISABLED " + name); return true; }
                    item.PerformClick();
                    return true;
                case "hover":
                    // the mouse rests on a control
                    c = Find(name);
                    if (c == null) return false;
                    Raise(c, "OnMouseHover", EventArgs.Empty);
                    return true;
                case "set":
                    c = Find(name);
                    if (c == null) return false;
                    if (c is CheckBox) ((CheckBox)c).Checked = value == "1";
                    else if (c is RadioButton) ((RadioButton)c).Checked = value == "1";
                    else if (c is MonthCalendar) ((MonthCalendar)c).SetDate(DateTime.Parse(value, System.Globalization.CultureInfo.InvariantCulture));
                    // a grid: "COLUMN=TEXT" types TEXT into that column of the current row
                    else if (c is DataGridView) ((DataGridView)c).CurrentRow.Cells[value.Substring(0, value.IndexOf('='))].Value = value.Substring(value.IndexOf('=') + 1);
                    else
                    {
                        c.Text = value;
                        Raise(c, "OnValidating", new System.ComponentModel.CancelEventArgs());
                    }
                    return true;
                case "dblclick":
                    c = Find(name);
                    if (c == null) return false;
                    Raise(c, "OnDoubleClick", EventArgs.Empty);
                    return true;
                case "type":
                    // as a user types into a box: the focus enters it, the text changes, the focus leaves
                    c = Find(name);
                    if (c == null) return false;
                    Raise(c, "OnEnter", EventArgs.Empty);
                    c.Text = value;
                    Raise(c, "OnLeave", EventArgs.Empty);
                    Raise(c, "OnValidating", new System.ComponentModel.CancelEventArgs());
                    return true;
                case "select":
                    c = Find(name);
                    if (c == null) return false;
                    Select(c, value);
                    return true;
                case "key":
                    c = Find(name);
                    if (c == null) return false;
                    var key = (Keys)Enum.Parse(typeof(Keys), value, true);
                    Raise(c, "OnKeyDown", new KeyEventArgs(key));
                    Raise(c, "OnKeyUp", new KeyEventArgs(key));
                    return true;
                default:
                    throw new ArgumentException("unknown command");
            }
        }

        /// <summary>Clicks a column header, or an item of a toolbar button's drop-down menu, showing that text.</summary>
        private static bool ClickHeaderOrMenu(string name)
        {
            foreach (Form f in Forms())
                foreach (Control c in All(f).Where(x => x.Visible))
                {
                    if (c is ListView)
                        foreach (ColumnHeader h in ((ListView)c).Columns)
                            if (Plain(h.Text) == name) { Raise(c, "OnColumnClick", new ColumnClickEventArgs(h.Index)); return true; }
                    if (c is DataGridView)
                        foreach (DataGridViewColumn col in ((DataGridView)c).Columns)
                            if (col.Visible && Plain(col.HeaderText) == name)
                            {
                                Rectangle r = ((DataGridView)c).GetCellDisplayRectangle(col.Index, -1, false);
                                var e = new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0);
                                Raise(c, "OnMouseDown", e);
                                Raise(c, "OnMouseClick", e);
                                Raise(c, "OnMouseUp", e);
                                return true;
                            }
                    MenuItem menuItem = c.ContextMenu == null ? null : FindMenuItem(c.ContextMenu.MenuItems, name);
                    if (menuItem != null)
                    {
                        CloseMenu(c.ContextMenu);
                        menuItem.PerformClick();
                        return true;
                    }
                    if (c is ToolBar)
                        foreach (ToolBarButton b in ((ToolBar)c).Buttons)
                            foreach (MenuItem m in b.DropDownMenu == null ? new MenuItem[0] : b.DropDownMenu.MenuItems.Cast<MenuItem>())
                                if (Plain(m.Text) == name) { m.PerformClick(); return true; }
                }
            return false;
        }

        /// <summary>The item of a context menu showing that text ("PARENT>ITEM": the item of that submenu).</summary>
        private static MenuItem FindMenuItem(Menu.MenuItemCollection items, string name)
        {
            string parent = name.Contains(">") ? name.Substring(0, name.IndexOf('>')) : null;
            foreach (MenuItem m in items)
            {
                if (parent != null && Plain(m.Text) == parent) return FindMenuItem(m.MenuItems, name.Substring(parent.Length + 1));
                if (parent == null && Plain(m.Text) == name && m.MenuItems.Count == 0) return m;
                MenuItem sub = parent == null ? FindMenuItem(m.MenuItems, name) : null;
                if (sub != null) return sub;
            }
            return null;
        }

        /// <summary>Closes a shown context menu (Mono's menu tracker), as the user's click on an item does.</summary>
        private static void CloseMenu(Menu menu)
        {
            FieldInfo field = typeof(Menu).GetField("tracker", BindingFlags.Instance | BindingFlags.NonPublic);
            object tracker = field == null ? null : field.GetValue(menu);
            MethodInfo deactivate = tracker == null ? null : tracker.GetType().GetMethod("Deactivate", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (deactivate != null) deactivate.Invoke(tracker, null);
        }

        /// <summary>Selects a row (by number from 0, or by the text of its first cell) and clicks it.</summary>
        private static void Select(Control c, string row)
        {
            int index;
            bool byIndex = int.TryParse(row, out index);
            if (c is ListView)
            {
                var lv = (ListView)c;
                ListViewItem item = byIndex ? lv.Items[index] : lv.Items.Cast<ListViewItem>().First(i => i.Text == row);
                lv.SelectedItems.Clear();
                item.Selected = true;
                item.Focused = true;
                Raise(lv, "OnClick", EventArgs.Empty);
            }
            else if (c is DataGridView)
            {
                var g = (DataGridView)c;
                DataGridViewRow r = byIndex ? g.Rows[index] : g.Rows.Cast<DataGridViewRow>().First(x => Convert(x.Cells[0].Value) == row);
                g.ClearSelection();
                g.CurrentCell = r.Cells.Cast<DataGridViewCell>().First(x => x.Visible);
                r.Selected = true;
            }
            else if (c is TabControl)
            {
                var tc = (TabControl)c;
                tc.SelectedIndex = byIndex ? index : tc.TabPages.Cast<TabPage>().ToList().FindIndex(p => Plain(p.Text) == row);
            }
            else if (c is DataGrid)
            {
                var dg = (DataGrid)c;
                dg.CurrentCell = new DataGridCell(index, 0);
                dg.Select(index);
                Raise(dg, "OnClick", EventArgs.Empty);
            }
            else if (c is ListBox)
            {
                var lb = (ListBox)c;
                lb.SelectedIndex = byIndex ? index : lb.FindStringExact(row);
            }
            else if (c is ComboBox)
            {
                var cb = (ComboBox)c;
                cb.SelectedIndex = byIndex ? index : cb.FindStringExact(row);
            }
            else if (c is TreeView)
            {
                var tv = (TreeView)c;
                tv.SelectedNode = tv.Nodes.Cast<TreeNode>().First(n => n.Text == row);
            }
            else
                throw new ArgumentException(c.Name + " has no rows");
        }

        private static string Convert(object value)
        {
            return value == null ? "" : value.ToString();
        }

        /// <summary>Prints the visible controls of the top window (or of one control) with their text and rows.</summary>
        public static void Dump(string name)
        {
            Control root = name == null ? Forms().FirstOrDefault() : Find(name);
            if (root == null) { Out.WriteLine("NOTHING TO DUMP"); return; }
            Out.WriteLine("WINDOW " + root.Name + " \"" + root.Text + "\"");
            // Mono draws a message box's text itself; it is kept in a field of its form.
            FieldInfo message = root.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            if (message != null) Out.WriteLine("  message: " + message.GetValue(root));
            foreach (Control c in All(root).Where(x => x.Visible))
            {
                string text = c is ListView || c is DataGridView || c is DataGrid || c is TreeView ? "" : c.Text;
                if (c is CheckBox) text = (((CheckBox)c).Checked ? "[x] " : "[ ] ") + text;
                if (c is RadioButton) text = (((RadioButton)c).Checked ? "(o) " : "( ) ") + text;
                if (c is ToolBar) text = string.Join(" | ", ((ToolBar)c).Buttons.Cast<ToolBarButton>().Select(b => b.Text));
                if (text.Length > 0 || c is TextBoxBase || c is ListView || c is DataGridView || c is DataGrid || c is TreeView || c is ListBox)
                    Out.WriteLine("  " + c.Name + (c.Enabled ? "" : " (disabled)") + ": " + text.Replace("\r\n", " | "));
                if (c is ListView)
                    foreach (ListViewItem i in ((ListView)c).Items)
                        Out.WriteLine("    | " + string.Join(" | ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text)));
                if (c is DataGridView)
                    foreach (DataGridViewRow r in ((DataGridView)c).Rows)
                        Out.WriteLine("    | " + string.Join(" | ", r.Cells.Cast<DataGridViewCell>().Where(x => x.Visible).Select(x => Convert(x.Value))));
                if (c is DataGrid && ((DataGrid)c).DataSource != null)
                {
                    var dg = (DataGrid)c;
                    var styles = dg.TableStyles.Count > 0 ? dg.TableStyles[0].GridColumnStyles.Cast<DataGridColumnStyle>().ToList() : new List<DataGridColumnStyle>();
                    for (int i = 0; i < ((CurrencyManager)dg.BindingContext[dg.DataSource, dg.DataMember]).Count; i++)
                        Out.WriteLine("    | " + string.Join(" | ", styles.Select((s, j) => new { s, j }).Where(x => x.s.Width > 0).Select(x => Convert(dg[i, x.j]))));
                }
                if (c is ListBox)
                    foreach (object i in ((ListBox)c).Items)
                        Out.WriteLine("    | " + ((ListBox)c).GetItemText(i));
                if (c is TreeView)
                    foreach (TreeNode n in ((TreeView)c).Nodes)
                        Out.WriteLine("    | " + n.Text);
            }
        }
    }
}
