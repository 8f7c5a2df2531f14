// Stand-in for ObjectListView's TreeListView (namespace BrightIdeasSoftware; see ObjectListView.cs):
// the list shows the roots and, under each expanded model, the models its ChildrenGetter gives,
// indented by depth, with branch lines in TreeColumnRenderer.LinePen and a +/- box that expands or
// collapses on a click (double click, Left/Right keys too).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    /// <summary>
    /// In this stub, every Expand, Collapse, ExpandAll and RebuildAll throws away all rows and
    /// builds them again through MakeRows, walking from the roots. Open branches are kept as a set
    /// of models, so they are matched by Equals and GetHashCode. A model that is already shown
    /// anywhere in the list is skipped wherever it appears again.
    /// </summary>
    public delegate bool CanExpandGetterDelegate(object model);
    public delegate IEnumerable ChildrenGetterDelegate(object model);

    public class TreeBranchExpandingEventArgs : EventArgs
    {
        public TreeBranchExpandingEventArgs(object model, OLVListItem item)
        {
            Model = model;
            Item = item;
        }

        public object Model { get; }
        /// <summary>The row showing the model, or null if it is not shown.</summary>
        public OLVListItem Item { get; }
        public bool Canceled { get; set; }
    }

    public class TreeListView : ObjectListView
    {
        private const int Indent = 16;
        private IEnumerable _roots = new ArrayList();
        private readonly HashSet<object> _expanded = new HashSet<object>();

        public class TreeRenderer : BaseRenderer
        {
            public Pen LinePen { get; set; } = new Pen(Color.Gray) { DashStyle = DashStyle.Dot };
        }

        public CanExpandGetterDelegate CanExpandGetter { get; set; }
        public ChildrenGetterDelegate ChildrenGetter { get; set; }
        public TreeRenderer TreeColumnRenderer { get; set; } = new TreeRenderer();

        /// <summary>Raised before a branch opens through Expand or the user; Canceled keeps it shut.</summary>
        public event EventHandler<TreeBranchExpandingEventArgs> Expanding;

        /// <summary>The top-level models: the very collection given (an empty ArrayList at first).</summary>
        public virtual IEnumerable Roots
        {
            get { return _roots; }
            set
            {
                _roots = value ?? new ArrayList();
                BuildList(true);
            }
        }

        public override IEnumerable Objects
        {
            get { return Roots; }
            set { Roots = value; }
        }

        public bool IsExpanded(object model)
        {
            return model != null && _expanded.Contains(model);
        }

        public virtual void Expand(object model)
        {
            if (model == null || IsExpanded(model) || !CanExpand(model))
            {
                return;
            }
            TreeBranchExpandingEventArgs args = new TreeBranchExpandingEventArgs(model, ItemOf(model));
            Expanding?.Invoke(this, args);
            if (args.Canceled)
            {
                return;
            }
            _expanded.Add(model);
            BuildList(true);
        }

        public virtual void Collapse(object model)
        {
            if (model != null && _expanded.Remove(model))
            {
                BuildList(true);
            }
        }

        /// <summary>Opens every branch under the roots (no Expanding events).</summary>
        public virtual void ExpandAll()
        {
            Stack<object> todo = new Stack<object>(Roots.Cast<object>());
            HashSet<object> seen = new HashSet<object>();
            while (todo.Count > 0)
            {
                object m = todo.Pop();
                if (m != null && seen.Add(m) && CanExpand(m))
                {
                    _expanded.Add(m);
                    foreach (object c in ChildrenOf(m))
                    {
                        todo.Push(c);
                    }
                }
            }
            BuildList(true);
        }

        /// <summary>Reads the whole tree again; without preserveState every branch closes and the selection goes.</summary>
        public virtual void RebuildAll(bool preserveState)
        {
            if (!preserveState)
            {
                _expanded.Clear();
            }
            BuildList(preserveState);
        }

        /// <summary>An open branch is read again with its children; other rows just redraw.</summary>
        public override void RefreshObject(object model)
        {
            if (IsExpanded(model))
            {
                BuildList(true);
            }
            else
            {
                base.RefreshObject(model);
            }
        }

        private bool CanExpand(object model)
        {
            return CanExpandGetter != null && CanExpandGetter(model);
        }

        private IEnumerable<object> ChildrenOf(object model)
        {
            return (ChildrenGetter?.Invoke(model) ?? new ArrayList()).Cast<object>();
        }

        protected override IEnumerable<OLVListItem> MakeRows()
        {
            List<OLVListItem> rows = new List<OLVListItem>();
            AddRows(rows, Roots.Cast<object>().ToList(), 0, new bool[0]);
            return rows;
        }

        private void AddRows(List<OLVListItem> rows, List<object> models, int depth, bool[] lines)
        {
            for (int i = 0; i < models.Count; i++)
            {
                object m = models[i];
                if (m == null || rows.Any(r => Equals(r.RowObject, m)))
                {
                    continue;
                }
                OLVListItem item = new OLVListItem(m) { Depth = depth, AncestorLines = lines, HasNextSibling = i < models.Count - 1, CanExpand = CanExpand(m) };
                item.IsExpanded = item.CanExpand && IsExpanded(m);
                rows.Add(item);
                if (item.IsExpanded)
                {
                    AddRows(rows, ChildrenOf(m).ToList(), depth + 1, lines.Concat(new[] { item.HasNextSibling }).ToArray());
                }
            }
        }

        protected override Rectangle DrawTreePart(Graphics g, OLVListItem item, Rectangle r)
        {
            item.TreeLeft = r.X;
            int mid = r.Y + r.Height / 2;
            int x = r.X + item.Depth * Indent + Indent / 2;
            Pen pen = TreeColumnRenderer?.LinePen;
            if (pen != null)
            {
                for (int l = 0; l < item.AncestorLines.Length; l++)
                {
                    if (item.AncestorLines[l])
                    {
                        g.DrawLine(pen, r.X + l * Indent + Indent / 2, r.Y, r.X + l * Indent + Indent / 2, r.Bottom);
                    }
                }
                g.DrawLine(pen, x, r.Y, x, item.HasNextSibling ? r.Bottom : mid);
                g.DrawLine(pen, x, mid, x + Indent / 2, mid);
            }
            if (item.CanExpand)
            {
                Rectangle box = new Rectangle(x - 4, mid - 4, 8, 8);
                g.FillRectangle(SystemBrushes.Window, box);
                g.DrawRectangle(SystemPens.ControlDark, box);
                g.DrawLine(SystemPens.ControlText, x - 2, mid, x + 2, mid);
                if (!item.IsExpanded)
                {
                    g.DrawLine(SystemPens.ControlText, x, mid - 2, x, mid + 2);
                }
            }
            int w = (item.Depth + 1) * Indent;
            return new Rectangle(r.X + w, r.Y, Math.Max(0, r.Width - w), r.Height);
        }

        private void Toggle(OLVListItem item)
        {
            if (item.IsExpanded)
            {
                Collapse(item.RowObject);
            }
            else
            {
                Expand(item.RowObject);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            OLVListItem item = GetItemAt(e.X, e.Y) as OLVListItem;
            int x = item == null ? 0 : item.TreeLeft + item.Depth * Indent;
            if (item != null && item.CanExpand && e.Button == MouseButtons.Left && e.X >= x && e.X < x + Indent)
            {
                Toggle(item);
                return;
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (GetItemAt(e.X, e.Y) is OLVListItem item && item.CanExpand)
            {
                Toggle(item);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // In this stub, Left and Right act only on a single selected row that can expand, and
            // only to collapse or expand it. ObjectListView's TreeListView acts on the focused row
            // and goes further: Left on a collapsed row selects its parent, and Right on an
            // expanded row selects its first child.
            if (SelectedIndices.Count == 1 && Items[SelectedIndices[0]] is OLVListItem item && item.CanExpand
                && (e.KeyCode == Keys.Right && !item.IsExpanded || e.KeyCode == Keys.Left && item.IsExpanded))
            {
                Toggle(item);
                e.Handled = true;
                return;
            }
            base.OnKeyDown(e);
        }
    }
}
