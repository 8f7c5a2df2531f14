// Stand-in for the ObjectListView library (namespace BrightIdeasSoftware), which no package registry
// serves. Written from this tree's callers only: a System.Windows.Forms.ListView in details view whose
// rows are model objects. Each column shows the model's aspect (AspectGetter, or AspectName read by
// reflection), the image the column's ImageGetter names in SmallImageList, a button (IsButton) or a
// mapped image (MappedImageRenderer). Rows are owner-drawn so TreeListView can draw its branches.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public delegate object AspectGetterDelegate(object rowObject);
    public delegate object ImageGetterDelegate(object rowObject);
    public delegate string CellToolTipGetterDelegate(OLVColumn column, object modelObject);
    public delegate void CellEditEventHandler(object sender, CellEditEventArgs e);

    public class CellEditEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
        public OLVColumn Column { get; set; }
        public object RowObject { get; set; }
    }

    public class FormatRowEventArgs : EventArgs
    {
        public ObjectListView ListView { get; set; }
        public OLVListItem Item { get; set; }
        public object Model => Item?.RowObject;
        public int RowIndex { get; set; }
    }

    public class CellClickEventArgs : EventArgs
    {
        public object Model { get; set; }
        public OLVColumn Column { get; set; }
        public int ColumnIndex { get; set; }
        public OLVListItem Item { get; set; }
        public int RowIndex { get; set; }
    }

    /// <summary>A row: the model it shows, and its place in a tree (depth, branch lines).</summary>
    public class OLVListItem : ListViewItem
    {
        public OLVListItem(object model)
        {
            RowObject = model;
        }

        public object RowObject { get; }
        internal int Depth;
        internal bool CanExpand, IsExpanded, HasNextSibling;
        internal int TreeLeft;
        /// <summary>For each ancestor level: whether a line goes on down past this row.</summary>
        internal bool[] AncestorLines = new bool[0];
    }

    public class BaseRenderer
    {
    }

    /// <summary>Draws the image mapped to the cell's aspect value instead of its text.</summary>
    public class MappedImageRenderer : BaseRenderer
    {
        private readonly Dictionary<object, Image> _map = new Dictionary<object, Image>();

        /// <param name="keysAndImages">key, image, key, image, ...</param>
        public MappedImageRenderer(params object[] keysAndImages)
        {
            // With an odd number of arguments, this stub silently drops the last key.
            // ObjectListView's MappedImageRenderer throws ArgumentException when the array does
            // not hold key and image pairs.
            for (int i = 0; i + 1 < keysAndImages.Length; i += 2)
            {
                _map[keysAndImages[i]] = keysAndImages[i + 1] as Image;
            }
        }

        public Image GetImage(object value)
        {
            return value != null && _map.TryGetValue(value, out Image img) ? img : null;
        }
    }

    public class OLVColumn : ColumnHeader
    {
        public enum ButtonSizingMode
        {
            TextBounds,
            FixedBounds,
            CellBounds
        }

        public string AspectName { get; set; }
        public AspectGetterDelegate AspectGetter { get; set; }
        public ImageGetterDelegate ImageGetter { get; set; }
        public BaseRenderer Renderer { get; set; }
        public bool IsButton { get; set; }
        public Size ButtonSize { get; set; } = new Size(80, 26);
        public ButtonSizingMode ButtonSizing { get; set; } = ButtonSizingMode.TextBounds;
        public bool IsEditable { get; set; } = true;
        public bool FillsFreeSpace { get; set; }
        public bool Groupable { get; set; } = true;
        public bool Sortable { get; set; } = true;
        public bool Hideable { get; set; } = true;
        public bool ShowTextInHeader { get; set; } = true;
        public bool WordWrap { get; set; }
        public int MinimumWidth { get; set; } = -1;
        public int MaximumWidth { get; set; } = -1;
        public HorizontalAlignment HeaderTextAlign { get; set; }

        /// <summary>The aspect: AspectGetter's answer, else the AspectName member path (a.b.c) read by reflection.</summary>
        public object GetValue(object model)
        {
            if (AspectGetter != null)
            {
                return AspectGetter(model);
            }
            if (string.IsNullOrEmpty(AspectName))
            {
                return null;
            }
            object value = model;
            foreach (string name in AspectName.Split('.'))
            {
                if (value == null)
                {
                    return null;
                }
                Type t = value.GetType();
                const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
                PropertyInfo p = t.GetProperty(name, flags);
                FieldInfo f = p == null ? t.GetField(name, flags) : null;
                MethodInfo m = p == null && f == null ? t.GetMethod(name, flags, null, Type.EmptyTypes, null) : null;
                // A name that matches no property, field or parameterless method gives null here,
                // so the cell is blank. ObjectListView instead shows a text saying the name is not
                // a parameter-less method, property or field of the type, unless
                // Munger.IgnoreMissingAspects is set.
                if (p == null && f == null && m == null)
                {
                    return null;
                }
                value = p != null ? p.GetValue(value, null) : f != null ? f.GetValue(value) : m.Invoke(value, null);
            }
            return value;
        }

        public string GetStringValue(object model)
        {
            return Convert.ToString(GetValue(model)) ?? string.Empty;
        }

        public object GetImage(object model)
        {
            return ImageGetter?.Invoke(model);
        }
    }

    public class ObjectListView : ListView, ISupportInitialize
    {
        private IEnumerable _objects;
        private OLVColumn _sortColumn;
        private int _suppressSelection;
        private int _rowHeight = -1;
        private string _emptyListMsg;
        private Label _emptyLabel;
        private readonly Dictionary<object, OLVListItem> _itemOf = new Dictionary<object, OLVListItem>();
        internal readonly List<AnimatedDecoration> Decorations = new List<AnimatedDecoration>();

        public ObjectListView()
        {
            base.View = System.Windows.Forms.View.Details;
            OwnerDraw = true;
        }

        public List<OLVColumn> AllColumns { get; set; } = new List<OLVColumn>();

        /// <summary>The models shown, as given (null shows nothing).</summary>
        public virtual IEnumerable Objects
        {
            get { return _objects; }
            set
            {
                _objects = value;
                BuildList(true);
            }
        }

        /// <summary>Shown over the rows while the list is empty.</summary>
        public string EmptyListMsg
        {
            get { return _emptyListMsg; }
            set
            {
                _emptyListMsg = value;
                ShowEmptyListMsg();
            }
        }
        /// <summary>Rows are as high as the small images, so a list without images gets blank ones of this height.</summary>
        public int RowHeight
        {
            get { return _rowHeight; }
            set
            {
                _rowHeight = value;
                if (value > 0 && SmallImageList == null)
                {
                    SmallImageList = new ImageList { ImageSize = new Size(1, Math.Min(value, 256)) };
                }
            }
        }
        public bool CellEditUseWholeCell { get; set; }
        public bool SortGroupItemsByPrimaryColumn { get; set; }
        public Color SelectedBackColor { get; set; }
        public Color SelectedForeColor { get; set; }
        public Color UnfocusedSelectedBackColor { get; set; }
        public CellToolTipGetterDelegate CellToolTipGetter { get; set; }

        /// <summary>Order used by Sort; the ListView's own sorting by text stays off.</summary>
        public new SortOrder Sorting { get; set; }

        /// <summary>Kept only: rows are real ListViewItems, so the ListView never goes virtual.</summary>
        public new bool VirtualMode { get; set; }

        public event EventHandler<FormatRowEventArgs> FormatRow;
        /// <summary>Cell editing is not offered, so this is never raised.</summary>
        public event CellEditEventHandler CellEditStarting;
        public event EventHandler<CellClickEventArgs> ButtonClick;

        /// <summary>Designer code brackets its settings with BeginInit/EndInit.</summary>
        public void BeginInit()
        {
        }

        /// <summary>Sizes the FillsFreeSpace columns once the designer has set the others.</summary>
        public void EndInit()
        {
            FillFreeSpace();
        }

        public OLVColumn GetColumn(int index)
        {
            return Columns[index] as OLVColumn;
        }

        public object SelectedObject
        {
            get { return SelectedIndices.Count == 1 ? (Items[SelectedIndices[0]] as OLVListItem)?.RowObject : null; }
            set { SelectedObjects = value == null ? new ArrayList() : new ArrayList { value }; }
        }

        public IList SelectedObjects
        {
            get
            {
                ArrayList list = new ArrayList();
                foreach (int i in SelectedIndices)
                {
                    list.Add((Items[i] as OLVListItem)?.RowObject);
                }
                return list;
            }
            set
            {
                foreach (ListViewItem item in Items)
                {
                    item.Selected = value != null && item is OLVListItem oi && value.Contains(oi.RowObject);
                }
                if (SelectedIndices.Count > 0)
                {
                    Items[SelectedIndices[0]].EnsureVisible();
                }
            }
        }

        /// <summary>Shows the rows again in the order of the given column's aspect.</summary>
        public void Sort(OLVColumn column)
        {
            _sortColumn = column;
            BuildList(true);
        }

        public void RebuildColumns()
        {
            BuildList(true);
        }

        /// <summary>Reads the model's aspects and images again.</summary>
        public virtual void RefreshObject(object model)
        {
            if (model != null && _itemOf.TryGetValue(model, out OLVListItem item))
            {
                FillItem(item);
                Invalidate(item.Bounds);
            }
        }

        public void RefreshObjects(IList models)
        {
            foreach (object m in models)
            {
                RefreshObject(m);
            }
        }

        /// <summary>Refreshes the given models' rows; models not shown yet are added.</summary>
        public virtual void UpdateObjects(ICollection models)
        {
            ArrayList all = new ArrayList();
            if (Objects != null)
            {
                all.AddRange(Objects.Cast<object>().ToList());
            }
            bool added = false;
            foreach (object m in models)
            {
                if (!all.Contains(m))
                {
                    all.Add(m);
                    added = true;
                }
            }
            if (added)
            {
                Objects = all;
            }
            else
            {
                RefreshObjects(new ArrayList(models));
            }
        }

        /// <summary>Reads every shown row's aspects again, then repaints.</summary>
        public override void Refresh()
        {
            foreach (ListViewItem item in Items)
            {
                FillItem((OLVListItem)item);
            }
            base.Refresh();
        }

        /// <summary>The rows to show, in order. A tree lists its expanded branches.</summary>
        protected virtual IEnumerable<OLVListItem> MakeRows()
        {
            IEnumerable<object> models = _objects == null ? Enumerable.Empty<object>() : _objects.Cast<object>();
            if (_sortColumn != null)
            {
                Comparison<object> cmp = (a, b) => CompareValues(_sortColumn.GetValue(a), _sortColumn.GetValue(b));
                List<object> sorted = models.ToList();
                sorted = Sorting == SortOrder.Descending
                    ? sorted.OrderByDescending(m => m, Comparer<object>.Create(cmp)).ToList()
                    : sorted.OrderBy(m => m, Comparer<object>.Create(cmp)).ToList();
                models = sorted;
            }
            return models.Select(m => new OLVListItem(m));
        }

        private static int CompareValues(object a, object b)
        {
            try
            {
                return Comparer.Default.Compare(a, b);
            }
            catch (ArgumentException)
            {
                return string.Compare(Convert.ToString(a), Convert.ToString(b), StringComparison.CurrentCulture);
            }
        }

        /// <summary>Makes the rows again; with preserveState the selection stays on the same models.</summary>
        protected void BuildList(bool preserveState)
        {
            IList before = SelectedObjects;
            _suppressSelection++;
            try
            {
                BeginUpdate();
                Items.Clear();
                _itemOf.Clear();
                foreach (OLVListItem item in MakeRows())
                {
                    if (item.RowObject == null || _itemOf.ContainsKey(item.RowObject))
                    {
                        continue;
                    }
                    _itemOf[item.RowObject] = item;
                    Items.Add(item);
                    FillItem(item);
                }
                if (preserveState)
                {
                    SelectedObjects = before;
                }
                EndUpdate();
                FillFreeSpace();
                ShowEmptyListMsg();
            }
            finally
            {
                _suppressSelection--;
            }
            if (!before.Cast<object>().SequenceEqual(SelectedObjects.Cast<object>()))
            {
                base.OnSelectedIndexChanged(EventArgs.Empty);
            }
        }

        private void ShowEmptyListMsg()
        {
            bool show = Items.Count == 0 && !string.IsNullOrEmpty(_emptyListMsg);
            if (_emptyLabel == null && show)
            {
                _emptyLabel = new Label { TextAlign = ContentAlignment.MiddleCenter, ForeColor = SystemColors.GrayText, BackColor = SystemColors.Window };
                Controls.Add(_emptyLabel);
            }
            if (_emptyLabel != null)
            {
                _emptyLabel.Text = _emptyListMsg;
                _emptyLabel.SetBounds(1, HeaderStyle == ColumnHeaderStyle.None ? 1 : 26, Math.Max(0, ClientSize.Width - 2), 24);
                _emptyLabel.Visible = show;
            }
        }

        internal OLVListItem ItemOf(object model)
        {
            return model != null && _itemOf.TryGetValue(model, out OLVListItem item) ? item : null;
        }

        private void FillItem(OLVListItem item)
        {
            object model = item.RowObject;
            item.SubItems.Clear();
            for (int i = 0; i < Columns.Count; i++)
            {
                string text = (Columns[i] as OLVColumn)?.GetStringValue(model) ?? string.Empty;
                if (i == 0)
                {
                    item.Text = text;
                }
                else
                {
                    item.SubItems.Add(text);
                }
            }
            if (Columns.Count > 0 && GetColumn(0)?.GetImage(model) is string key)
            {
                item.ImageKey = key;
            }
            item.IndentCount = item.Depth;
            // This stub asks only for the first column's tip, once per row when the row is filled,
            // and sets it as the whole row's ListView tooltip, which shows only when
            // ShowItemToolTips is on. ObjectListView asks the getter for the cell under the mouse
            // each time a tip is shown.
            if (CellToolTipGetter != null && Columns.Count > 0)
            {
                item.ToolTipText = CellToolTipGetter(GetColumn(0), model);
            }
            FormatRow?.Invoke(this, new FormatRowEventArgs { ListView = this, Item = item, RowIndex = item.Index });
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (_suppressSelection == 0)
            {
                base.OnSelectedIndexChanged(e);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            FillFreeSpace();
            ShowEmptyListMsg();
        }

        /// <summary>Columns marked FillsFreeSpace share the width the other columns leave.</summary>
        private void FillFreeSpace()
        {
            List<OLVColumn> fill = Columns.OfType<OLVColumn>().Where(c => c.FillsFreeSpace).ToList();
            if (fill.Count == 0)
            {
                return;
            }
            int free = ClientSize.Width - Columns.Cast<ColumnHeader>().Except(fill).Sum(c => c.Width);
            foreach (OLVColumn c in fill)
            {
                int w = free / fill.Count;
                if (c.MinimumWidth > 0)
                {
                    w = Math.Max(w, c.MinimumWidth);
                }
                if (c.MaximumWidth > 0)
                {
                    w = Math.Min(w, c.MaximumWidth);
                }
                if (w > 0 && c.Width != w)
                {
                    c.Width = w;
                }
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            OLVListItem item = GetItemAt(e.X, e.Y) as OLVListItem;
            if (item == null)
            {
                return;
            }
            for (int i = 0; i < Columns.Count && i < item.SubItems.Count; i++)
            {
                OLVColumn col = GetColumn(i);
                Rectangle cell = item.SubItems[i].Bounds;
                if (col != null && col.IsButton && cell.Contains(e.Location)
                    && ButtonBounds(col, cell, item.SubItems[i].Text).Contains(e.Location))
                {
                    ButtonClick?.Invoke(this, new CellClickEventArgs { Model = item.RowObject, Column = col, ColumnIndex = i, Item = item, RowIndex = item.Index });
                }
            }
        }

        private Rectangle ButtonBounds(OLVColumn col, Rectangle cell, string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return Rectangle.Empty;
            }
            Size size = col.ButtonSizing == OLVColumn.ButtonSizingMode.CellBounds ? cell.Size
                : col.ButtonSizing == OLVColumn.ButtonSizingMode.FixedBounds ? col.ButtonSize
                : TextRenderer.MeasureText(text, Font) + new Size(12, 6);
            size = new Size(Math.Min(size.Width, cell.Width), Math.Min(size.Height, cell.Height));
            return new Rectangle(cell.X + (cell.Width - size.Width) / 2, cell.Y + (cell.Height - size.Height) / 2, size.Width, size.Height);
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawColumnHeader(e);
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            e.DrawDefault = false;
            base.OnDrawItem(e);
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            base.OnDrawSubItem(e);
            OLVListItem item = e.Item as OLVListItem;
            OLVColumn col = GetColumn(e.ColumnIndex);
            if (item == null || col == null)
            {
                e.DrawDefault = true;
                return;
            }
            Graphics g = e.Graphics;
            Rectangle r = e.Bounds;
            bool selected = item.Selected && (Focused || !HideSelection) && (FullRowSelect || e.ColumnIndex == 0);
            Color back = !selected ? item.BackColor
                : Focused || UnfocusedSelectedBackColor.IsEmpty ? (SelectedBackColor.IsEmpty ? SystemColors.Highlight : SelectedBackColor)
                : UnfocusedSelectedBackColor;
            Color fore = !selected ? item.ForeColor : SelectedForeColor.IsEmpty ? SystemColors.HighlightText : SelectedForeColor;
            using (SolidBrush b = new SolidBrush(back))
            {
                g.FillRectangle(b, r);
            }
            if (e.ColumnIndex == 0)
            {
                r = DrawTreePart(g, item, r);
            }
            string text = e.SubItem.Text;
            if (col.Renderer is MappedImageRenderer mapped)
            {
                Image img = mapped.GetImage(col.GetValue(item.RowObject));
                if (img != null)
                {
                    g.DrawImage(img, r.X + (r.Width - img.Width) / 2, r.Y + (r.Height - img.Height) / 2, img.Width, img.Height);
                }
                return;
            }
            object key = col.GetImage(item.RowObject);
            Image image = key as Image
                ?? (key is string s && SmallImageList != null && SmallImageList.Images.ContainsKey(s) ? SmallImageList.Images[s]
                : key is int n && SmallImageList != null && n >= 0 && n < SmallImageList.Images.Count ? SmallImageList.Images[n] : null);
            if (image != null)
            {
                int h = Math.Min(image.Height, r.Height);
                g.DrawImage(image, r.X + 2, r.Y + (r.Height - h) / 2, h * image.Width / Math.Max(1, image.Height), h);
                r = new Rectangle(r.X + h + 4, r.Y, Math.Max(0, r.Width - h - 4), r.Height);
            }
            if (col.IsButton)
            {
                Rectangle btn = ButtonBounds(col, e.Bounds, text);
                if (!btn.IsEmpty)
                {
                    ControlPaint.DrawButton(g, btn, ButtonState.Normal);
                    TextRenderer.DrawText(g, text, Font, btn, SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
            }
            else
            {
                TextFormatFlags align = col.TextAlign == HorizontalAlignment.Center ? TextFormatFlags.HorizontalCenter
                    : col.TextAlign == HorizontalAlignment.Right ? TextFormatFlags.Right : TextFormatFlags.Left;
                TextRenderer.DrawText(g, text, Font, r, fore, align | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis
                    | (col.WordWrap ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine));
            }
            foreach (AnimatedDecoration d in Decorations.Where(d => d.Column == col && Equals(d.Model, item.RowObject)).ToList())
            {
                d.Draw(g, e.Bounds);
            }
        }

        /// <summary>Draws what goes before the first cell's image; returns the space left.</summary>
        protected virtual Rectangle DrawTreePart(Graphics g, OLVListItem item, Rectangle r)
        {
            return r;
        }
    }
}
