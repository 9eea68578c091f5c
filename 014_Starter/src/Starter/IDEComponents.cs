using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using GUIEngine;
using CONSTANTS = GUIEngine.WorkBench.ControlContainer.CONSTANTS;
using IControlItem = GUIEngine.WorkBench.ControlContainer.IControlItem;
using IControlItem_GroupBar = GUIEngine.WorkBench.ControlContainer.IControlItem_GroupBar;
using IControlItem_ImageList = GUIEngine.WorkBench.ControlContainer.IControlItem_ImageList;
using GUIEngine.WorkBench.MenuContainer;
using ObjectStore.xml;
using Plugin;

namespace Starter
{
    /// <summary>
    /// A plug-in's IDEComponents section turned into its menus, toolbars, popup menus and docked
    /// controls, with their handlers bound by name:
    /// <code>
    /// &lt;IDEComponents&gt;
    ///   &lt;MenuBar|ToolBar|PopupMenu name="..." [text="..."] [context="..."]&gt;
    ///     &lt;item name="Plugin.ID_X" text="..." [image="file"]&gt; [&lt;item .../&gt; &lt;separator/&gt;] &lt;/item&gt;
    ///     &lt;separator/&gt;
    ///     &lt;event name="Click" method="Menu_Click"/&gt;
    ///   &lt;/MenuBar&gt;
    ///   &lt;Control name="..." text="..." type="ListView|TreeView|GroupBar|ImageList|PropertyGrid|..." [context="..."] [visible="true"]&gt;
    ///     [&lt;image key="..." file="..."/&gt;]  (ImageList)
    ///     [&lt;group text="..." tag="..."&gt; &lt;item text="..." tag="..."/&gt; &lt;/group&gt;]  (GroupBar)
    ///     &lt;event name="..." method="..."/&gt;
    ///   &lt;/Control&gt;
    /// &lt;/IDEComponents&gt;
    /// </code>
    /// A bar that exists (GLOBAL.MainBar) takes the items; the context defaults to the plug-in's
    /// (its name); an image is a file of the plug-in's folder. Create makes the items before the
    /// plug-ins look for them (EventSubscription); Bind then gives them the texts of the plug-in's
    /// translated section and binds the plug-in's handlers.
    /// </summary>
    public static class IDEComponents
    {
        public const string SECTION = "IDEComponents";
        public const string CONTROL = "Control";
        private const string ITEM = "item";
        private const string SEPARATOR = "separator";
        private const string EVENT = "event";
        private const string IMAGE = "image";
        private const string GROUP = "group";
        private static readonly string[] BARS = { "MenuBar", "ToolBar", "PopupMenu" };
        private static readonly short[] BAR_TYPES = { GlobalDefinitions.GUIE_MENUITEM_MENUBAR, GlobalDefinitions.GUIE_MENUITEM_TOOLBAR, GlobalDefinitions.GUIE_MENUITEM_POPUPMENU };

        /// <summary>
        /// Makes the bars with their items and the controls that the section names.
        /// </summary>
        public static void Create(IGUIEngine engine, IXMLNode section, string context, string localPath)
        {
            foreach (IXMLNode node in section.getNodes())
            {
                string name = node.getAttribute("name", string.Empty);
                string text = node.getAttribute("text", name);
                string nodeContext = node.getAttribute("context", context);
                int bar = Array.IndexOf(BARS, node.NodeName);
                if (bar >= 0)
                {
                    engine.WorkBench.MenuContainer.Add(name, text, nodeContext, BAR_TYPES[bar]);
                    ToolStrip strip = (ToolStrip)engine.WorkBench.MenuContainer.Search(name).Component;
                    AddItems(strip.Items, node, BAR_TYPES[bar] == GlobalDefinitions.GUIE_MENUITEM_TOOLBAR, localPath);
                }
                else if (node.NodeName == CONTROL)
                {
                    CONSTANTS.CONTROLS type = (CONSTANTS.CONTROLS)Enum.Parse(typeof(CONSTANTS.CONTROLS), node.getAttribute("type", string.Empty), true);
                    engine.WorkBench.ControlContainer.Add(name, text, nodeContext, (short)type);
                    AddContents(engine.WorkBench.ControlContainer.Search(name), node, localPath);
                    // A docked control is hidden until its context is shown (only the plug-in chosen in the
                    // selector shows its own); then its context's saved layout keeps it.
                    if (node.getAttribute("visible", string.Empty) == "true")
                        engine.WorkBench.BeforeShowContext += delegate(object sender, string[] contexts, bool show)
                        {
                            if (Array.IndexOf(contexts, nodeContext) >= 0 && engine.WorkBench.ForegroundContext != nodeContext)
                                engine.WorkBench.ControlContainer.ShowControlWithoutRefresh(name);
                        };
                }
            }
        }

        /// <summary>
        /// An image list's images (each a file of the plug-in's folder under its key) and a group
        /// bar's groups with their items (each with its tag, what the plug-in's handlers receive).
        /// </summary>
        private static void AddContents(IControlItem control, IXMLNode node, string localPath)
        {
            IControlItem_ImageList list = control as IControlItem_ImageList;
            if (list != null)
            {
                foreach (IXMLNode image in node.GetNodesEnumerator(IMAGE))
                    list.AddBitmap(Path.Combine(localPath, image.getAttribute("file", string.Empty)), image.getAttribute("key", string.Empty));
            }
            IControlItem_GroupBar bar = control as IControlItem_GroupBar;
            if (bar != null)
            {
                foreach (IXMLNode group in node.GetNodesEnumerator(GROUP))
                {
                    string groupText = group.getAttribute("text", string.Empty);
                    bar.AddGroupBarTab(groupText, group.getAttribute("tag", string.Empty));
                    foreach (IXMLNode item in group.GetNodesEnumerator(ITEM))
                        bar.AddGroupBarTabItem(groupText, item.getAttribute("text", string.Empty), -1, item.getAttribute("tag", string.Empty));
                }
            }
        }

        private static void AddItems(ToolStripItemCollection items, IXMLNode node, bool toolBar, string localPath)
        {
            foreach (IXMLNode child in node.getNodes())
            {
                if (child.NodeName == SEPARATOR)
                {
                    items.Add(new ToolStripSeparator());
                    continue;
                }
                if (child.NodeName != ITEM)
                    continue;

                ToolStripItem item = (toolBar && child.size(ITEM) == 0) ? (ToolStripItem)new ToolStripButton() : new ToolStripMenuItem();
                item.Name = child.getAttribute("name", string.Empty);
                item.Text = child.getAttribute("text", item.Name);
                string image = Path.Combine(localPath, child.getAttribute("image", string.Empty));
                if (child.hasAttribute("image") && File.Exists(image))
                {
                    item.Image = Image.FromFile(image);
                    if (toolBar)
                        item.DisplayStyle = ToolStripItemDisplayStyle.Image;
                }
                items.Add(item);
                ToolStripMenuItem menu = item as ToolStripMenuItem;
                if (menu != null)
                    AddItems(menu.DropDownItems, child, false, localPath);
            }
        }

        /// <summary>
        /// The texts of the plug-in's (translated) section on its items and controls, and the
        /// handlers of its event entries bound to the plug-in's methods (IGUIEngine.BindEventData).
        /// The entries that could not be bound are returned as "name.event".
        /// </summary>
        public static string[] Bind(IGUIEngine engine, IPluginInterface plugin)
        {
            System.Collections.Generic.List<string> unbound = new System.Collections.Generic.List<string>();
            IXMLNode section = plugin.IDEData;
            if (section == null)
                return unbound.ToArray();

            foreach (IXMLNode node in section.getNodes())
            {
                string name = node.getAttribute("name", string.Empty);
                IMenuItem bar = engine.WorkBench.MenuContainer.Search(name);
                if (Array.IndexOf(BARS, node.NodeName) >= 0 && bar != null)
                    SetTexts(((ToolStrip)bar.Component).Items, node);
                else if (node.NodeName == CONTROL && node.hasAttribute("text") && engine.WorkBench.ControlContainer.Search(name) != null)
                    engine.WorkBench.ControlContainer.Search(name).Text = node.getAttribute("text");
                if (node.NodeName == CONTROL)
                    SetGroupTexts(engine.WorkBench.ControlContainer.Search(name) as IControlItem_GroupBar, node);

                foreach (IXMLNode ev in node.GetNodesEnumerator(EVENT))
                {
                    if (!engine.BindEventData(plugin, name, ev.getAttribute("name", string.Empty), ev.getAttribute("method", string.Empty)))
                        unbound.Add(name + "." + ev.getAttribute("name", string.Empty));
                }
            }
            return unbound.ToArray();
        }

        /// <summary>The group bar's groups and items with the texts of the translated section.</summary>
        private static void SetGroupTexts(IControlItem_GroupBar groupBar, IXMLNode node)
        {
            int g = 0;
            foreach (IXMLNode group in node.GetNodesEnumerator(GROUP))
            {
                groupBar.SetTabCaption(g, group.getAttribute("text", string.Empty));
                int i = 0;
                foreach (IXMLNode item in group.GetNodesEnumerator(ITEM))
                    groupBar.SetTabItemCaption(g, i++, item.getAttribute("text", string.Empty));
                g++;
            }
        }

        private static void SetTexts(ToolStripItemCollection items, IXMLNode node)
        {
            foreach (IXMLNode child in node.GetNodesEnumerator(ITEM))
            {
                foreach (ToolStripItem item in items.Find(child.getAttribute("name", string.Empty), false))
                {
                    item.Text = child.getAttribute("text", item.Text);
                    ToolStripMenuItem menu = item as ToolStripMenuItem;
                    if (menu != null)
                        SetTexts(menu.DropDownItems, child);
                }
            }
        }
    }
}
