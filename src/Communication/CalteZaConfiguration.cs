/*
 * Shows the nodes known to a CalderixCom in a grid, lets the user edit, add, remove, load and save
 * them, and writes the result back to the com and its plugins. The constructor stores the com, the
 * plugin table and the config path, and subscribes to ComStatusUpdate. Load builds the grid, its
 * columns and three context menus, then fills the rows from com.GetNodeInfoList. Each row keeps
 * its ComNodeInfo object in the status cell; that object is the key IsEqualNode compares when
 * status updates, adding, saving and applying match rows to nodes. Edits change only cells until
 * applyChanges copies them into the node objects, saves the file and calls AddNode or RemoveNode
 * for the differences.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.IO;

using Calderix.GUI;

namespace Calderix.Communication
{
    internal partial class CalteZaConfiguration : Form
    {
        /// <summary>
        /// Base cell with shared painting helpers. prepareBounds must run before prepareCellText,
        /// because the truncation loop compares the text against the width that prepareBounds
        /// computes.
        /// </summary>
        public class DataGridViewCustomCell : DataGridViewTextBoxCell
        {
            /// <summary>
            /// cellText holds the text after truncation, and pad is the inset in pixels on every
            /// side of the cell.
            /// </summary>
            protected string cellText = "";
            protected int pad = 2;
            /// <summary>
            /// Measured size of the text to draw, used by drawCellText to center it.
            /// </summary>
            protected int cellTextWidth;
            protected int cellTextHeight;

            /// <summary>
            /// The brushes are kept for the cell's lifetime and only their Color is changed on each
            /// paint.
            /// </summary>
            SolidBrush brush = new SolidBrush(Color.White);
            SolidBrush textBrush = new SolidBrush(Color.Black);

            /// <summary>
            /// Inner rectangle set by prepareBounds and shared by the fill and text helpers.
            /// </summary>
            protected int x;
            protected int y;

            protected int width;
            protected int height;

            /// <summary>
            /// Font taken from the cell style in prepareCellText and reused by drawCellText.
            /// </summary>
            Font font;

            /// <summary>
            /// Insets the cell bounds by pad on each side, plus one more pixel in width and height.
            /// Example: bounds at (10,20) sized 100x24 with pad 2 give x=12, y=22, width 95, height
            /// 19.
            /// </summary>
            protected void prepareBounds(Rectangle cellBounds)
            {
                x = cellBounds.Left + pad;
                y = cellBounds.Top + pad;
                width = cellBounds.Width - pad * 2 - 1;
                height = cellBounds.Height - pad * 2 - 1;
            }

            /// <summary>
            /// Stores the text and font, shortens the text with an ellipsis until it fits, and
            /// picks the text color from the selection state.
            /// </summary>
            protected void prepareCellText(string text, DataGridViewCellStyle cellStyle)
            {
                font = cellStyle.Font;
                cellText = text;

                cellTextWidth = TextRenderer.MeasureText(cellText, font).Width;
                // The height comes from the full text and is not measured again after truncation.
                cellTextHeight = TextRenderer.MeasureText(cellText, font).Height;
                bool needConcat = false;
                // Drops one character per pass until the text plus 2*pad fits the width. Example:
                // width 95 and pad 2 need a measured width of at most 91. From the second pass on,
                // the measurement includes the ellipsis, so the final width matches the drawn
                // text.
                while (cellTextWidth + 2 * pad > width)
                {
                    // The loop stops at one character, so the text never becomes empty but may
                    // still overflow the cell.
                    if (cellText.Length <= 1)
                    {
                        break;
                    }
                    cellText = cellText.Substring(0, cellText.Length - 1);
                    cellTextWidth = TextRenderer.MeasureText(cellText + "…", font).Width;
                    needConcat = true;
                }
                // The ellipsis is added only when at least one character was removed.
                if (needConcat)
                {
                    cellText += "…";
                }

                // Paint suppresses the selection background, so the text color alone follows the
                // selection state.
                if (this.Selected)
                {
                    textBrush.Color = cellStyle.SelectionForeColor;
                }
                else
                {
                    textBrush.Color = cellStyle.ForeColor;
                }
            }

            /// <summary>
            /// Fills only the inner rectangle, so a pad-wide margin of the default painting stays
            /// visible around it.
            /// </summary>
            protected void drawFillRectangle(Graphics graphics, Color color)
            {
                brush.Color = color;
                graphics.FillRectangle(brush, x, y, width, height);
            }

            /// <summary>
            /// Centers the text by integer halving. Example: width 95 and text width 40 give an
            /// offset of 27. Text wider than the rectangle gets a negative offset and starts left
            /// of x.
            /// </summary>
            protected void drawCellText(Graphics graphics)
            {
                graphics.DrawString(cellText, 
                    font, 
                    textBrush, 
                    x + (width - cellTextWidth) / 2, 
                    y + (height - cellTextHeight) / 2);
            }
        }

        /// <summary>
        /// Paints a colored status box with a short label from the ComNodeInfo stored as this
        /// cell's Value.
        /// </summary>
        public class DataGridViewStatusCell : DataGridViewCustomCell
        {
            protected override void Paint(Graphics g, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
    DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle,
    DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
            {
                // Reads this.Value, not the value parameter. A cell without a ComNodeInfo returns
                // before base.Paint, so nothing at all is drawn for it.
                ComNodeInfo nodeInfo = this.Value as ComNodeInfo;
                if (nodeInfo == null)
                    return;
                // Do default painting (draw the focus rectangle, remove the selection highlight box)
                base.Paint(g, clipBounds, cellBounds, rowIndex, cellState,
                         value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts & ~DataGridViewPaintParts.SelectionBackground);

                prepareBounds(cellBounds);

                // The default is a red "-". Active gives a green "Active"; otherwise Available
                // turns the color orange and keeps "-". Disabled replaces the text but keeps the
                // color, and Waiting overrides both with an orange "?". Example: an active but
                // disabled node shows a green "Disabled".
                String text = "-";
                Color color = CalteZaColor.Red;
                if (nodeInfo.Active)
                {
                    text = "Active";
                    color = CalteZaColor.Green;
                }
                else if (nodeInfo.Available)
                {
                    color = CalteZaColor.Orange;
                }
                if (!nodeInfo.Enabled)
                {
                    text = "Disabled";
                }
                if (nodeInfo.Waiting)
                {
                    color = CalteZaColor.Orange;
                    text = "?";
                }

                // The fill is drawn first so the text lands on top of it.
                drawFillRectangle(g, color);

                // Runs after prepareBounds, since truncation needs the inner width.
                prepareCellText(text, cellStyle);
                drawCellText(g);

            }
        }

        /// <summary>
        /// Uses the status cell as its template, so every row added to the grid gets a
        /// DataGridViewStatusCell in this column.
        /// </summary>
        public class DataGridViewStatusColumn : DataGridViewTextBoxColumn
        {
            public DataGridViewStatusColumn()
            {
                this.CellTemplate = new DataGridViewStatusCell();
            }
        }
    }

    internal partial class CalteZaConfiguration
    {
        /// <summary>
        /// Signature used to re-post addLines to the grid's thread through BeginInvoke.
        /// </summary>
        private delegate void GridAddDelegate(List<ComNodeInfo> nodeInfoList);

        /// <summary>
        /// The column objects exist before the grid does. Their Index values are set when
        /// initColumns adds them, and gridAddRow and every cell lookup use those indexes.
        /// </summary>
        DataGridViewCheckBoxColumn cnEnabled = new DataGridViewCheckBoxColumn();
        DataGridViewTextBoxColumn cnType = new DataGridViewTextBoxColumn();
        DataGridViewTextBoxColumn cnNode = new DataGridViewTextBoxColumn();
        DataGridViewTextBoxColumn cnDescription = new DataGridViewTextBoxColumn();
        DataGridViewTextBoxColumn cnTimeoutOffset = new DataGridViewTextBoxColumn();
        DataGridViewTextBoxColumn cnDiscovered = new DataGridViewTextBoxColumn();
        DataGridViewTextBoxColumn cnStatus = new DataGridViewStatusColumn();
        /// <summary>
        /// One menu for each selection size (none, one, several), chosen in grid_MouseClick and
        /// grid_KeyDown.
        /// </summary>
        ContextMenuStrip contextMenuEmptySelect = new ContextMenuStrip();
        ContextMenuStrip contextMenuSingleSelect = new ContextMenuStrip();
        ContextMenuStrip contextMenuMultiSelect = new ContextMenuStrip();

        /// <summary>
        /// Plugins keyed by plugin name; updateNodes looks up nodeInfo.Plugin in this table. When
        /// calteZaConfigFileName is null, applyChanges writes no file.
        /// </summary>
        Dictionary<string, CalderixCom.ComPluginInfo> plugins;
        string calteZaConfigFileName;
        CalderixCom com;
        /// <summary>
        /// Created in Load and null until then, which the status handler checks.
        /// </summary>
        DataGridView grid;

        /// <summary>
        /// InitializeComponent has to run before the checkbox is set. The subscription starts here,
        /// but the handler ignores events until Load has created the grid.
        /// </summary>
        public CalteZaConfiguration(CalderixCom com,
                  string calteZaConfigFileName,
                  Dictionary<string, CalderixCom.ComPluginInfo> plugins,
                  bool discoverNodes)
        {
            this.com = com;
            this.plugins = plugins;

            this.calteZaConfigFileName = calteZaConfigFileName;
            
            InitializeComponent();

            checkBoxDiscover.Checked = discoverNodes;

            com.ComStatusUpdate += new EventHandler(Com_ComStatusUpdate);
        }

        /// <summary>
        /// Appends rows only for com nodes that no row matches by IsEqualNode, and never removes or
        /// rewrites rows. addLines runs even with an empty list, so grid.Refresh still repaints the
        /// status cells from their stored node objects.
        /// </summary>
        private void Com_ComStatusUpdate(object sender, EventArgs e)
        {
            // Before Load there is no grid yet; Load adds every node then.
            if (grid == null)
                return;
            // The rows are compared on the grid's thread, so an update that comes from another
            // thread is posted there.
            if (grid.InvokeRequired)
            {
                grid.BeginInvoke(new EventHandler(Com_ComStatusUpdate), sender, e);
                return;
            }
            List<ComNodeInfo> list = com.GetNodeInfoList();
            List<ComNodeInfo> discoveredNodeInfoList = new List<ComNodeInfo>();

            foreach (ComNodeInfo ni in list)
            {
                // A local copy that can be set to null to mean "already shown". The row loop does
                // not stop at the first match.
                ComNodeInfo nodeInfo = ni;
                foreach (DataGridViewRow row in grid.Rows)
                {
                    // Rows are matched by the node object in the status cell, not by position or
                    // by the text shown.
                    ComNodeInfo rowNodeInfo = row.Cells[cnStatus.Index].Value as ComNodeInfo;
                    if (rowNodeInfo != null)
                    {
                        if (rowNodeInfo.IsEqualNode(nodeInfo))
                        {
                            nodeInfo = null;
                        }
                    }
                }
                if (nodeInfo != null)
                {
                    discoveredNodeInfoList.Add(nodeInfo);
                }
            }
            addLines(discoveredNodeInfoList);
        }

        /// <summary>
        /// initColumns must run before addLines, because gridAddRow places values by column Index.
        /// The menus are built before any row exists.
        /// </summary>
        private void CalteZaConfiguration_Load(object sender, EventArgs e)
        {
            grid = new DataGridView();
            
            initGrid();
            initColumns();
            initContextMenuEmptySelect();            
            initContextMenuSingleSelect();
            initContextMenuMultiSelect();

            addLines(com.GetNodeInfoList());
        }

        /// <summary>
        /// With nothing selected, only the Add submenu of plugins is offered.
        /// </summary>
        private void initContextMenuEmptySelect()
        {
            ToolStripMenuItem menuItemAdd = new ToolStripMenuItem("Add");
            menuItemAdd.DropDown = addNodeMenu();
            contextMenuEmptySelect.Items.Add(menuItemAdd);
        }

        /// <summary>
        /// The single-selection menu is the only one with Set description. Each menu gets its own
        /// plugin dropdown from addNodeMenu.
        /// </summary>
        private void initContextMenuSingleSelect()
        {
            ToolStripItem menuItemKeep = new ToolStripMenuItem("Keep node");
            ToolStripItem menuItemEnable = new ToolStripMenuItem("Enable");
            ToolStripItem menuItemDisable = new ToolStripMenuItem("Disable");
            ToolStripItem menuItemSetDescription = new ToolStripMenuItem("Set description");
            ToolStripItem menuItemSetTimeoutOffset = new ToolStripMenuItem("Set timeout offset");
            ToolStripMenuItem menuItemAdd = new ToolStripMenuItem("Add");
            ToolStripItem menuItemRemove = new ToolStripMenuItem("Remove");

            menuItemKeep.Click += new EventHandler(MenuItemKeep_Click);
            menuItemEnable.Click += new EventHandler(menuItemEnable_Click);
            menuItemDisable.Click += new EventHandler(menuItemDisable_Click);
            menuItemSetDescription.Click += new EventHandler(menuItemSetDescription_Click);
            menuItemSetTimeoutOffset.Click += new EventHandler(menuItemSetTimeoutOffset_Click);
            menuItemRemove.Click += new EventHandler(menuItemRemove_Click);

            menuItemAdd.DropDown = addNodeMenu();

            contextMenuSingleSelect.Items.Add(menuItemKeep);
            contextMenuSingleSelect.Items.Add(new ToolStripSeparator());
            contextMenuSingleSelect.Items.Add(menuItemEnable);
            contextMenuSingleSelect.Items.Add(menuItemDisable);
            contextMenuSingleSelect.Items.Add(new ToolStripSeparator());
            contextMenuSingleSelect.Items.Add(menuItemSetDescription);
            contextMenuSingleSelect.Items.Add(menuItemSetTimeoutOffset);
            contextMenuSingleSelect.Items.Add(new ToolStripSeparator());
            contextMenuSingleSelect.Items.Add(menuItemAdd);
            contextMenuSingleSelect.Items.Add(menuItemRemove);
        }

        /// <summary>
        /// Clearing the "*" marker keeps the rows: a save with saveAll false then writes them, and
        /// updateNodes sets Discovered to false. EndEdit commits the change.
        /// </summary>
        private void MenuItemKeep_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in grid.SelectedRows)
            {
                row.Cells[cnDiscovered.Index].Value = "";
            }
            grid.EndEdit();
        }

        /// <summary>
        /// Builds one item per plugin labeled "Description (key)", with the plugin info in Tag for
        /// menuItemAddNode_Click. An empty plugin table gives an empty dropdown.
        /// </summary>
        private ToolStripDropDown addNodeMenu()
        {
            ToolStripDropDown dropDown = new ToolStripDropDown();
            foreach (string pluginName in plugins.Keys)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(String.Format("{0} ({1})",
                    plugins[pluginName].Description,
                    pluginName));
                item.Tag = plugins[pluginName];
                item.Click += new EventHandler(menuItemAddNode_Click);
                dropDown.Items.Add(item);
            }
            return dropDown;
        }

        /// <summary>
        /// Asks the plugin's CreateNodesForm for nodes. For each one, com's equal node object is
        /// used when it exists, and the node is skipped when a row already matches it, so repeated
        /// adds make no duplicate rows.
        /// </summary>
        private void menuItemAddNode_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item == null)
                return;

            CalderixCom.ComPluginInfo pluginInfo = item.Tag as CalderixCom.ComPluginInfo;
            if (pluginInfo == null)
                return;

            List<ComNodeInfo> nodeInfoList = pluginInfo.Plugin.CreateNodesForm();
            List<ComNodeInfo> comList = com.GetNodeInfoList();

            foreach (ComNodeInfo createdNodeInfo in nodeInfoList)
            {
                ComNodeInfo nodeInfo = createdNodeInfo;
                // Enabled is set on the created object only; when com already holds an equal node,
                // that node's own Enabled is shown instead.
                nodeInfo.Enabled = true;
                foreach (ComNodeInfo comNodeInfo in comList)
                {
                    if (comNodeInfo.IsEqualNode(nodeInfo))
                    {
                        nodeInfo = comNodeInfo;
                    }
                }
                foreach (DataGridViewRow row in grid.Rows)
                {
                    ComNodeInfo rowNodeInfo = row.Cells[cnStatus.Index].Value as ComNodeInfo;
                    if (rowNodeInfo != null)
                    {
                        if (rowNodeInfo.IsEqualNode(nodeInfo))
                        {
                            nodeInfo = null;
                        }
                    }
                }
                if (nodeInfo != null)
                {
                    int rowIndex = gridAddRow(nodeInfo);
                    // gridAddRow wrote the description of the object it was given, which may be
                    // com's, so the description from the plugin form is written over it.
                    grid.Rows[rowIndex].Cells[cnDescription.Index].Value = createdNodeInfo.Description;
                }
            }
        }

        /// <summary>
        /// Selected rows are copied first, because removing rows while enumerating SelectedRows
        /// would change that collection. Only the grid changes here; com loses the nodes when
        /// updateNodes runs.
        /// </summary>
        private void menuItemRemove_Click(object sender, EventArgs e)
        {
            List<DataGridViewRow> rowsToDelete = new List<DataGridViewRow>();

            foreach (DataGridViewRow row in grid.SelectedRows)
            {
                rowsToDelete.Add(row);
            }

            foreach (DataGridViewRow row in rowsToDelete)
            {
                grid.Rows.Remove(row);
            }
        }

        /// <summary>
        /// Shows one dialog for each selected row. If the cell holds a non-string value the cast
        /// throws and the dialog starts empty. The result is trimmed, cut to MAX_DESCRIPTION_LENGTH
        /// characters, and the row is marked as kept.
        /// </summary>
        private void menuItemSetDescription_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in grid.SelectedRows)
            {
                String description = "";
                try
                {
                    description = (String)row.Cells[cnDescription.Index].Value;
                }
                catch
                {
                }
                EditDescriptionDialog dialog = new EditDescriptionDialog(description);
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    description = dialog.Description.Trim();
                    if (description.Length > CalteZaConfigXmlReader.MAX_DESCRIPTION_LENGTH)
                    {
                        description = description.Substring(0,CalteZaConfigXmlReader.MAX_DESCRIPTION_LENGTH);
                    }
                    row.Cells[cnDescription.Index].Value = description;
                    row.Cells[cnDiscovered.Index].Value = "";
                }
            }
        }

        /// <summary>
        /// One dialog value is applied to every selected row.
        /// </summary>
        private void menuItemSetTimeoutOffset_Click(object sender, EventArgs e)
        {
            SetTimeoutOffsetDialog dialog = new SetTimeoutOffsetDialog();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                setTimeoutOffset(dialog.Value);
            }
        }

        private void menuItemDisable_Click(object sender, EventArgs e)
        {
            enableNode(false);
        }

        private void menuItemEnable_Click(object sender, EventArgs e)
        {
            enableNode(true);
        }

        /// <summary>
        /// Sets the Enabled checkbox of each selected row and clears its discovered marker, then
        /// commits with EndEdit.
        /// </summary>
        private void enableNode(Boolean enabled)
        {
            foreach (DataGridViewRow row in grid.SelectedRows)
            {
                row.Cells[cnEnabled.Index].Value = enabled;
                row.Cells[cnDiscovered.Index].Value = "";
            }

            grid.EndEdit();
        }

        /// <summary>
        /// Writes an int into the timeout cell, which saveConfigToFile and updateNodes unbox as
        /// int.
        /// </summary>
        private void setTimeoutOffset(int time)
        {
            foreach (DataGridViewRow row in grid.SelectedRows)
            {
                row.Cells[cnTimeoutOffset.Index].Value = time;
                row.Cells[cnDiscovered.Index].Value = "";
            }

            grid.EndEdit();
        }

        /// <summary>
        /// Same handlers as the single-selection menu, without Set description.
        /// </summary>
        private void initContextMenuMultiSelect()
        {
            ToolStripItem menuItemKeep = new ToolStripMenuItem("Keep node");
            ToolStripItem menuItemEnable = new ToolStripMenuItem("Enable");
            ToolStripItem menuItemDisable = new ToolStripMenuItem("Disable");
            ToolStripItem menuItemSetTimeoutOffset = new ToolStripMenuItem("Set timeout offset");
            ToolStripMenuItem menuItemAdd = new ToolStripMenuItem("Add");
            ToolStripItem menuItemRemove = new ToolStripMenuItem("Remove");

            menuItemKeep.Click += new EventHandler(MenuItemKeep_Click);
            menuItemEnable.Click += new EventHandler(menuItemEnable_Click);
            menuItemDisable.Click += new EventHandler(menuItemDisable_Click);
            menuItemSetTimeoutOffset.Click += new EventHandler(menuItemSetTimeoutOffset_Click);
            menuItemRemove.Click += new EventHandler(menuItemRemove_Click);

            menuItemAdd.DropDown = addNodeMenu();

            contextMenuMultiSelect.Items.Add(menuItemKeep);
            contextMenuMultiSelect.Items.Add(new ToolStripSeparator());
            contextMenuMultiSelect.Items.Add(menuItemEnable);
            contextMenuMultiSelect.Items.Add(menuItemDisable);
            contextMenuMultiSelect.Items.Add(new ToolStripSeparator());
            contextMenuMultiSelect.Items.Add(menuItemSetTimeoutOffset);
            contextMenuMultiSelect.Items.Add(new ToolStripSeparator());
            contextMenuMultiSelect.Items.Add(menuItemAdd);
            contextMenuMultiSelect.Items.Add(menuItemRemove);
        }

        /// <summary>
        /// Called off the grid's thread, it posts itself with BeginInvoke and returns before any
        /// row is added. Any exception is swallowed, so a failure partway keeps the rows added so
        /// far.
        /// </summary>
        private void addLines(List<ComNodeInfo> nodeInfoList)
        {
            try
            {
                if (grid.InvokeRequired)
                {
                    grid.BeginInvoke(new GridAddDelegate(addLines), new object[] { nodeInfoList });
                }
                else
                {
                    foreach (ComNodeInfo nodeInfo in nodeInfoList)
                    {
                        gridAddRow(nodeInfo);
                    }
                    grid.Refresh();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The array size 7 equals the number of columns in initColumns. Each value goes to its
        /// column's Index, so the AddRange order fixes the positions. Discovered nodes get the "*"
        /// marker, and the node object itself goes into the status cell. The return value is the
        /// new row's index.
        /// </summary>
        private int gridAddRow(ComNodeInfo nodeInfo)
        {
            object[] rowVals = new object[7];
            rowVals[cnEnabled.Index] = nodeInfo.Enabled;
            rowVals[cnType.Index] = nodeInfo.Plugin;
            rowVals[cnNode.Index] = nodeInfo.Name;
            rowVals[cnDescription.Index] = nodeInfo.Description;
            rowVals[cnTimeoutOffset.Index] = nodeInfo.TimeoutOffset;
            if (nodeInfo.Discovered)
            {
                rowVals[cnDiscovered.Index] = "*";
            }
            else
            {
                rowVals[cnDiscovered.Index] = "";
            }
            rowVals[cnStatus.Index] = nodeInfo;
            return grid.Rows.Add(rowVals);
        }

        /// <summary>
        /// Sets up the grid and places it in split.Panel1. AllowUserToAddRows false keeps the empty
        /// new-row line out of Rows, so every row loop sees only node rows.
        /// </summary>
        private void initGrid()
        {
            grid.AutoSize = true;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            grid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
            grid.CellBorderStyle = DataGridViewCellBorderStyle.Single;
            grid.Dock = DockStyle.Fill;
            grid.AllowDrop = false;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.BackgroundColor = SystemColors.Window;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.MultiSelect = true;
            grid.AllowUserToOrderColumns = true;
            grid.RowHeadersVisible = false;
            grid.AllowUserToResizeRows = false;
            grid.AllowUserToResizeColumns = true;
            grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            grid.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            grid.SortCompare += new DataGridViewSortCompareEventHandler(grid_SortCompare);
            grid.MouseClick += new MouseEventHandler(grid_MouseClick);
            grid.CellDoubleClick += new DataGridViewCellEventHandler(grid_CellDoubleClick);
            grid.Parent = split.Panel1;
            grid.KeyDown += new KeyEventHandler(grid_KeyDown);
        }

        private void grid_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
        }

        /// <summary>
        /// The Apps key opens the menu at the grid's top-left corner. With no row selected it shows
        /// nothing, unlike a right click.
        /// </summary>
        private void grid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Apps)
            {
                e.Handled = true;
                if (grid.SelectedRows.Count == 1)
                {
                    contextMenuSingleSelect.Show(grid, 0, 0);
                }
                else if (grid.SelectedRows.Count > 1)
                {
                    contextMenuMultiSelect.Show(grid, 0, 0);
                }
            }
        }

        private void grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
        }

        /// <summary>
        /// A right click shows the menu that matches the current number of selected rows, at the
        /// click position.
        /// </summary>
        private void grid_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (grid.SelectedRows.Count == 0)
                {
                    contextMenuEmptySelect.Show(grid, e.Location);
                }
                else if (grid.SelectedRows.Count == 1)
                {
                    contextMenuSingleSelect.Show(grid, e.Location);
                }
                else if (grid.SelectedRows.Count > 1)
                {
                    contextMenuMultiSelect.Show(grid, e.Location);
                }
            }
        }

        /// <summary>
        /// Sets the fill weights and minimum widths. All columns are read-only except Enabled, so
        /// the user edits other values only through the menus, which set cell values in code.
        /// </summary>
        private void initColumns()
        {
            cnEnabled.HeaderText = "Enabled";
            cnEnabled.FillWeight = 50.0f;
            cnEnabled.MinimumWidth = 50;
            cnType.HeaderText = "Type";
            cnType.FillWeight = 80.0f;
            cnType.MinimumWidth = 80;
            cnNode.HeaderText = "Node";
            cnNode.FillWeight = 240.0f;
            cnNode.MinimumWidth = 200;
            cnDescription.HeaderText = "Description";
            cnDescription.FillWeight = 240.0f;
            cnDescription.MinimumWidth = 200;
            cnTimeoutOffset.HeaderText = "Timeout";
            cnTimeoutOffset.FillWeight = 80.0f;
            cnTimeoutOffset.MinimumWidth = 80;
            cnDiscovered.HeaderText = "Discovered";
            cnDiscovered.FillWeight = 80.0f;
            cnDiscovered.MinimumWidth = 80;
            cnStatus.HeaderText = "Status";
            cnStatus.FillWeight = 60.0f;
            cnStatus.MinimumWidth = 60;

            // The order of this array becomes the column Index values 0 to 6 used by gridAddRow.
            DataGridViewColumn[] list = new DataGridViewColumn[] {
            cnEnabled,
            cnType,
            cnNode,
            cnDescription,
            cnTimeoutOffset,
            cnDiscovered,
            cnStatus
            };

            foreach (DataGridViewColumn col in list)
            {
                col.ReadOnly = true;
                col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }

            cnEnabled.ReadOnly = false;

            grid.Columns.AddRange(list);
        }

        /// <summary>
        /// Load and Save only open the dialogs; the work runs in the FileOk handlers once the user
        /// confirms a file.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            saveFileDialog.ShowDialog();
        }

        private void buttonLoad_Click(object sender, EventArgs e)
        {
            openFileDialog.ShowDialog();
        }

        /// <summary>
        /// Reader errors are shown in a message and the grid is left as it was. When Nodes is null
        /// the rows stay, but the discover checkbox is still set from the file.
        /// </summary>
        private void openFileDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            CalteZaConfigXmlReader xmlReader = null;
            try
            {
                xmlReader = new CalteZaConfigXmlReader(openFileDialog.FileName, plugins);
            }
            catch(Exception ex)
            {
                xmlReader = null;
                MessageBox.Show(ex.Message);
            }
            if (xmlReader != null)
            {
                if (xmlReader.Nodes != null)
                {
                    loadNodesFromFile(xmlReader.Nodes);
                }
                checkBoxDiscover.Checked = xmlReader.DiscoverNodes;
            }
        }

        /// <summary>
        /// Replaces all rows with the file's nodes. Each row uses com's equal node object when
        /// there is one, so the status is live, but the description and timeout come from the file.
        /// Every loaded row is marked kept, and duplicates in the file are not filtered out.
        /// </summary>
        private void loadNodesFromFile(List<ComNodeInfo> loadedComNodeList)
        {
            grid.Rows.Clear();
            List<ComNodeInfo> comList = com.GetNodeInfoList();
            foreach (ComNodeInfo loadedNodeInfo in loadedComNodeList)
            {
                ComNodeInfo nodeInfo = loadedNodeInfo;
                foreach (ComNodeInfo ni in comList)
                {
                    if (ni.IsEqualNode(loadedNodeInfo))
                    {
                        // Without a break, the last matching com entry wins.
                        nodeInfo = ni;
                    }
                }
                int rowIndex = gridAddRow(nodeInfo);
                grid.Rows[rowIndex].Cells[cnDescription.Index].Value = loadedNodeInfo.Description;
                grid.Rows[rowIndex].Cells[cnTimeoutOffset.Index].Value = loadedNodeInfo.TimeoutOffset;
                grid.Rows[rowIndex].Cells[cnDiscovered.Index].Value = "";
            }
        }

        /// <summary>
        /// saveAll true writes every row, including those still marked discovered.
        /// </summary>
        private void saveFileDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                saveConfigToFile(saveFileDialog.FileName, true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error");
            }
        }


        /// <summary>
        /// Writes a calteza_config root that carries a discover attribute only when the checkbox is
        /// unchecked. For each node row it writes plugin, active, a non-empty description and a
        /// positive timeout_offset, then lets the node add its own XML inside the element. Example:
        /// an enabled row with no description and timeout 0 gets only plugin and active, plus the
        /// SaveXML output.
        /// </summary>
        private void saveConfigToFile(string filename, bool saveAll)
        {
            // The XmlTextWriter constructor creates the file or overwrites an existing one.
            XmlTextWriter xmlTextWriter = new XmlTextWriter(filename, Encoding.UTF8);
            // The writer is closed also when a write throws, so the file is not left open.
            try
            {
                xmlTextWriter.WriteStartDocument();
                xmlTextWriter.Formatting = Formatting.Indented;
                xmlTextWriter.WriteStartElement("calteza_config");
                if (!checkBoxDiscover.Checked)
                {
                    xmlTextWriter.WriteStartAttribute("discover");
                    xmlTextWriter.WriteValue(checkBoxDiscover.Checked);
                    xmlTextWriter.WriteEndAttribute();
                }

                foreach (DataGridViewRow row in grid.Rows)
                {
                    ComNodeInfo nodeInfo = row.Cells[cnStatus.Index].Value as ComNodeInfo;
                    if (nodeInfo != null)
                    {
                        bool enabled = false;
                        string description = "";
                        String discovered = "";
                        int timeoutOffset = 0;

                        // Each cell is read in its own try, so a failed cast keeps that field's
                        // default.
                        try
                        {
                            discovered = (String)row.Cells[cnDiscovered.Index].Value;
                        }
                        catch
                        {
                        }

                        // A row is written when it is not marked "*" or when saveAll is set. A
                        // null marker cell counts as not discovered.
                        if ((discovered != "*") | saveAll)
                        {
                            try
                            {
                                enabled = (Boolean)row.Cells[cnEnabled.Index].Value;
                            }
                            catch
                            {
                            }
                            try
                            {
                                description = (String)row.Cells[cnDescription.Index].Value;
                            }
                            catch
                            {
                            }
                            try
                            {
                                // An unboxing cast: any value that is not a boxed int falls back
                                // to 0, and 0 is not written.
                                timeoutOffset = (int)row.Cells[cnTimeoutOffset.Index].Value;
                            }
                            catch
                            {
                            }

                            xmlTextWriter.WriteStartElement("node");
                            xmlTextWriter.WriteStartAttribute("plugin");
                            xmlTextWriter.WriteValue(nodeInfo.Plugin);
                            xmlTextWriter.WriteEndAttribute();
                            xmlTextWriter.WriteStartAttribute("active");
                            xmlTextWriter.WriteValue(enabled);
                            xmlTextWriter.WriteEndAttribute();
                            if (description != "")
                            {
                                xmlTextWriter.WriteStartAttribute("description");
                                xmlTextWriter.WriteValue(description);
                                xmlTextWriter.WriteEndAttribute();
                            }
                            if (timeoutOffset > 0)
                            {
                                xmlTextWriter.WriteStartAttribute("timeout_offset");
                                xmlTextWriter.WriteValue(timeoutOffset);
                                xmlTextWriter.WriteEndAttribute();
                            }

                            nodeInfo.SaveXML(xmlTextWriter);
                            xmlTextWriter.WriteEndElement();
                        }
                    }
                }
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.Flush();
            }
            finally
            {
                xmlTextWriter.Close();
            }
        }

        /// <summary>
        /// FormClosing already removed the handler and applyChanges adds it back, so this removal
        /// is what leaves it unsubscribed after an OK close.
        /// </summary>
        private void CalteZaConfiguration_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (this.DialogResult == DialogResult.OK)
            {
                applyChanges();
            }
            com.ComStatusUpdate -= new EventHandler(Com_ComStatusUpdate);
        }

        /// <summary>
        /// Unsubscribes so status updates raised while nodes change do not add rows mid-apply. File
        /// errors are shown, but the nodes are still updated. A failed CreateDirectory is ignored,
        /// and the save that follows reports the error. saveAll false keeps rows still marked
        /// discovered out of the file.
        /// </summary>
        private void applyChanges()
        {
            com.ComStatusUpdate -= new EventHandler(Com_ComStatusUpdate);
            try
            {
                if (calteZaConfigFileName != null)
                {
                    try
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(calteZaConfigFileName));
                    }
                    catch
                    {
                    }

                    saveConfigToFile(calteZaConfigFileName, false);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error");
            }

            updateNodes();
            com.DiscoverNodes = checkBoxDiscover.Checked;
            com.ComStatusUpdate += new EventHandler(Com_ComStatusUpdate);
        }

        /// <summary>
        /// The first pass writes each row's cell values into its node object. The second collects
        /// grid nodes that com does not have. The third disables com nodes that no row has and
        /// collects them. Removals run before additions, and nodes whose plugin name is not in
        /// plugins are skipped.
        /// </summary>
        private void updateNodes()
        {
            List<ComNodeInfo> gridNodeInfoList = new List<ComNodeInfo>();
            List<ComNodeInfo> newNodeInfoList = new List<ComNodeInfo>();
            List<ComNodeInfo> inactiveNodeInfoList = new List<ComNodeInfo>();

            // build node info from values of grid
            foreach (DataGridViewRow row in grid.Rows)
            {
                ComNodeInfo ni = row.Cells[cnStatus.Index].Value as ComNodeInfo;
                if (ni != null)
                {
                    bool enabled = false;
                    bool discovered = false;
                    try
                    {
                        enabled = (Boolean)row.Cells[cnEnabled.Index].Value;
                    }
                    catch
                    {
                    }
                    string description = "";
                    try
                    {
                        description = (String)row.Cells[cnDescription.Index].Value;
                    }
                    catch
                    {
                    }
                    string discoveredValue = "";
                    try
                    {
                        discoveredValue = (String)row.Cells[cnDiscovered.Index].Value;
                    }
                    catch
                    {
                    }
                    if (discoveredValue == "*")
                    {
                        discovered = true;
                    }
                    int timeoutOffset = 0;
                    try
                    {
                        timeoutOffset = (int)row.Cells[cnTimeoutOffset.Index].Value;
                    }
                    catch
                    {
                    }
                    // When the row holds com's own object, com's node changes right here, before
                    // any AddNode or RemoveNode.
                    ni.Discovered = discovered;
                    ni.Enabled = enabled;
                    ni.Description = description;
                    ni.TimeoutOffset = timeoutOffset;
                    gridNodeInfoList.Add(ni);
                }
            }

            // Fetched after the grid pass, so objects shared with the grid already carry the
            // edited values.
            List<ComNodeInfo> comList = com.GetNodeInfoList();

            foreach (ComNodeInfo nodeInfo in gridNodeInfoList)
            {
                ComNodeInfo internalNodeInfo = null;
                foreach (ComNodeInfo comNodeInfo in comList)
                {
                    if (comNodeInfo.IsEqualNode(nodeInfo))
                    {
                        internalNodeInfo = comNodeInfo;
                        // When the row holds a different but equal object, only Description is
                        // copied onto com's node.
                        internalNodeInfo.Description = nodeInfo.Description;
                    }
                }
                if (internalNodeInfo == null)
                {
                    newNodeInfoList.Add(nodeInfo);
                }
            }

            // find deleted node infos
            foreach (ComNodeInfo comNodeInfo in comList)
            {
                bool deleted = true;
                foreach (ComNodeInfo gridNodeInfo in gridNodeInfoList)
                {
                    if (gridNodeInfo.IsEqualNode(comNodeInfo))
                    {
                        deleted = false;
                    }
                }
                // Enabled is cleared before the node is passed to its plugin's RemoveNode.
                if (deleted)
                {
                    comNodeInfo.Enabled = false;
                    inactiveNodeInfoList.Add(comNodeInfo);
                }
            }

            // remove unknown
            foreach (ComNodeInfo nodeInfo in inactiveNodeInfoList)
            {
                if (plugins.ContainsKey(nodeInfo.Plugin))
                {
                    plugins[nodeInfo.Plugin].Plugin.RemoveNode(nodeInfo);
                }
            }

            // add new
            foreach (ComNodeInfo nodeInfo in newNodeInfoList)
            {
                if (plugins.ContainsKey(nodeInfo.Plugin))
                {
                    plugins[nodeInfo.Plugin].Plugin.AddNode(nodeInfo);
                }
            }

        }

        /// <summary>
        /// Applies, then rebuilds all rows from com's list, so the markers come from the updated
        /// Discovered values. The dialog stays open.
        /// </summary>
        private void buttonApply_Click(object sender, EventArgs e)
        {
            applyChanges();
            grid.Rows.Clear();
            addLines(com.GetNodeInfoList());
        }

        /// <summary>
        /// Stops updates before FormClosed runs, so nothing is added to the grid while the form
        /// closes.
        /// </summary>
        private void CalteZaConfiguration_FormClosing(object sender, FormClosingEventArgs e)
        {
            com.ComStatusUpdate -= new EventHandler(Com_ComStatusUpdate);
        }

        /// <summary>
        /// Builds a new plugin dropdown on each click and shows it at the top-right corner of the
        /// Add button.
        /// </summary>
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            addNodeMenu().Show(buttonAdd, new Point(buttonAdd.Width,0));
        }
    }
}
