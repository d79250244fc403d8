// STAND-IN: Infragistics.Win.UltraWinToolbars (UltraToolbarsManager and its tools) on a MenuStrip and
// ContextMenuStrips. A tool placed in a toolbar or popup menu shares the caption, Enabled and Visible of
// the manager's tool of the same key; clicking it raises the manager's ToolClick with that tool. A menu
// item is named by its tool's key without spaces ("Save Settings": SaveSettings).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    public enum DockedPosition { Top, Bottom, Left, Right }
    public enum RuntimeCustomizationOptions { Default, None }
    public enum ToolbarStyle { Default, Office2007 }

    public class SharedProps
    {
        private string caption;
        private bool enabled = true;
        private bool visible = true;
        internal readonly List<ToolStripItem> Items = new List<ToolStripItem>();

        public string Caption
        {
            get { return caption; }
            set { caption = value; foreach (ToolStripItem i in Items) i.Text = value; }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; foreach (ToolStripItem i in Items) i.Enabled = value; }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; foreach (ToolStripItem i in Items) i.Visible = value; }
        }
    }

    public class InstanceProps
    {
        public bool IsFirstInGroup { get; set; }
    }

    public abstract class ToolBase
    {
        protected ToolBase(string key)
        {
            Key = key;
            SharedPropsInternal = new SharedProps { Caption = key };
            InstanceProps = new InstanceProps();
        }

        public string Key { get; private set; }
        public SharedProps SharedPropsInternal { get; private set; }
        public SharedProps SharedProps { get { return SharedPropsInternal; } }
        public InstanceProps InstanceProps { get; private set; }
    }

    public class ButtonTool : ToolBase
    {
        public ButtonTool(string key) : base(key) { }
    }

    public class PopupMenuTool : ToolBase
    {
        public PopupMenuTool(string key) : base(key) { Tools = new ToolsCollection(); }
        public ToolsCollection Tools { get; private set; }
    }

    public class ToolsCollection : IEnumerable<ToolBase>
    {
        private readonly List<ToolBase> list = new List<ToolBase>();

        public ToolBase this[string key]
        {
            get
            {
                ToolBase t = list.FirstOrDefault(x => x.Key == key);
                if (t == null) throw new ArgumentException("Key not found: " + key);
                return t;
            }
        }

        public bool Exists(string key)
        {
            return list.Any(x => x.Key == key);
        }

        public void AddRange(ToolBase[] tools)
        {
            list.AddRange(tools);
        }

        public IEnumerator<ToolBase> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
    }

    public class UltraToolbar
    {
        public UltraToolbar(string key)
        {
            Key = key;
            NonInheritedTools = new ToolsCollection();
        }

        public string Key { get; private set; }
        public ToolsCollection NonInheritedTools { get; private set; }
        /// <summary>
        /// DockedColumn, DockedRow and Text are only stored in this stub: EndInit docks every
        /// toolbar at the top in list order, unlike Infragistics, which places each toolbar by its
        /// row and column.
        /// </summary>
        public int DockedColumn { get; set; }
        public int DockedRow { get; set; }
        public bool IsMainMenuBar { get; set; }
        public string Text { get; set; }
    }

    public class ToolbarsCollection : IEnumerable<UltraToolbar>
    {
        private readonly List<UltraToolbar> list = new List<UltraToolbar>();

        public void AddRange(UltraToolbar[] toolbars)
        {
            list.AddRange(toolbars);
        }

        public IEnumerator<UltraToolbar> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
    }

    public class ToolClickEventArgs : EventArgs
    {
        public ToolClickEventArgs(ToolBase tool) { Tool = tool; }
        public ToolBase Tool { get; private set; }
    }

    public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);

    /// <summary>Where the manager's toolbars dock in its container: a panel docked to one side.</summary>
    public class UltraToolbarsDockArea : Panel
    {
        private DockedPosition position;

        public UltraToolbarsManager ToolbarsManager { get; set; }

        public DockedPosition DockedPosition
        {
            get { return position; }
            set
            {
                position = value;
                Dock = value == DockedPosition.Top ? DockStyle.Top : value == DockedPosition.Bottom ? DockStyle.Bottom
                     : value == DockedPosition.Left ? DockStyle.Left : DockStyle.Right;
            }
        }
    }

    /// <summary>Builds its toolbars into the container at EndInit; context menus are built on request.</summary>
    public class UltraToolbarsManager : Component, ISupportInitialize
    {
        private bool built;
        private readonly Dictionary<Control, string> contextMenus = new Dictionary<Control, string>();
        private readonly Dictionary<string, ContextMenuStrip> strips = new Dictionary<string, ContextMenuStrip>();

        public UltraToolbarsManager() { Tools = new ToolsCollection(); Toolbars = new ToolbarsCollection(); }
        public UltraToolbarsManager(IContainer container) : this() { container.Add(this); }

        public event ToolClickEventHandler ToolClick;

        public ToolsCollection Tools { get; private set; }
        public ToolbarsCollection Toolbars { get; private set; }
        public Appearance Appearance { get; set; }
        public int DesignerFlags { get; set; }
        public ContainerControl DockWithinContainer { get; set; }
        public Type DockWithinContainerBaseType { get; set; }
        /// <summary>
        /// The image lists, Style, LockToolbars and the customization settings are never read in
        /// this stub, so tools show no images and the strips look and behave the same whatever they
        /// hold, unlike Infragistics.
        /// </summary>
        public ImageList ImageListLarge { get; set; }
        public ImageList ImageListSmall { get; set; }
        public bool LockToolbars { get; set; }
        public RuntimeCustomizationOptions RuntimeCustomizationOptions { get; set; }
        public int ShowFullMenusDelay { get; set; }
        public bool ShowQuickCustomizeButton { get; set; }
        public ToolbarStyle Style { get; set; }

        /// <summary>Gives the control the popup menu tool of that key as its context menu (null: none).</summary>
        public void SetContextMenuUltra(Control control, string key)
        {
            contextMenus[control] = key;
            if (built) ApplyContextMenu(control, key);
        }

        public void BeginInit() { }

        public void EndInit()
        {
            built = true;
            if (DockWithinContainer != null)
            {
                foreach (UltraToolbar toolbar in Toolbars)
                {
                    ToolStrip strip = toolbar.IsMainMenuBar ? new MenuStrip() : new ToolStrip();
                    strip.Name = toolbar.Key;
                    strip.Dock = DockStyle.Top;
                    foreach (ToolBase tool in toolbar.NonInheritedTools) AddItem(strip.Items, tool);
                    Control area = DockWithinContainer.Controls.OfType<UltraToolbarsDockArea>()
                        .FirstOrDefault(a => a.ToolbarsManager == this && a.DockedPosition == DockedPosition.Top);
                    (area ?? (Control)DockWithinContainer).Controls.Add(strip);
                }
            }
            foreach (var p in contextMenus) ApplyContextMenu(p.Key, p.Value);
        }

        private void ApplyContextMenu(Control control, string key)
        {
            if (key == null) { control.ContextMenuStrip = null; return; }
            ContextMenuStrip strip;
            // This stub builds a context menu only once for each key and then reuses it, so tools
            // added to the popup menu afterwards never appear in it, unlike Infragistics, which
            // shows the popup's current tools.
            if (!strips.TryGetValue(key, out strip))
            {
                strip = new ContextMenuStrip();
                var popup = Tools[key] as PopupMenuTool;
                if (popup != null) AddItems(strip.Items, popup);
                strips[key] = strip;
            }
            control.ContextMenuStrip = strip;
        }

        /// <summary>The manager's tool of the same key holds what the placed tool shows and does.</summary>
        private void AddItem(ToolStripItemCollection items, ToolBase placed)
        {
            ToolBase tool = Tools.Exists(placed.Key) ? Tools[placed.Key] : placed;
            if (placed.InstanceProps.IsFirstInGroup && items.Count > 0) items.Add(new ToolStripSeparator());
            // Every placed tool becomes a ToolStripMenuItem in this stub, even on a plain toolbar,
            // where Infragistics shows a button tool as a toolbar button.
            var item = new ToolStripMenuItem { Name = tool.Key.Replace(" ", ""), Text = tool.SharedProps.Caption, Enabled = tool.SharedProps.Enabled, Visible = tool.SharedProps.Visible };
            tool.SharedProps.Items.Add(item);
            var popup = tool as PopupMenuTool;
            if (popup != null) AddItems(item.DropDownItems, popup);
            else item.Click += delegate { if (ToolClick != null) ToolClick(this, new ToolClickEventArgs(tool)); };
            items.Add(item);
        }

        private void AddItems(ToolStripItemCollection items, PopupMenuTool popup)
        {
            foreach (ToolBase t in popup.Tools) AddItem(items, t);
        }
    }
}
