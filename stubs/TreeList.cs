// Stand-in for the host's SelroTro.Komponenty.TreeList library: its list control, here a
// details-view ListView with a tick box in the first column.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SelroTro.Komponenty.TreeList
{
    public class ContainerListView : UserControl
    {
        internal readonly ListView ListView = new ListView { View = View.Details, CheckBoxes = true, FullRowSelect = true, HideSelection = false, Dock = DockStyle.Fill };

        public ContainerListView()
        {
            Items = new ContainerListViewItemCollection(this);
            Controls.Add(ListView);
            ListView.ItemChecked += (s, e) => ItemChecked?.Invoke(this, (ContainerListViewItem)e.Item.Tag);
        }

        /// <summary>
        /// Raised after a row's tick changes, with that row.
        /// </summary>
        public event EventHandler<ContainerListViewItem> ItemChecked;

        public ListView.ColumnHeaderCollection Columns => ListView.Columns;
        public ContainerListViewItemCollection Items { get; }
        public List<ContainerListViewItem> CheckedItems => Items.Where(i => i.Checked).ToList();
        public List<ContainerListViewItem> SelectedItems => ListView.SelectedItems.Cast<ListViewItem>().Select(i => (ContainerListViewItem)i.Tag).ToList();

        public void BeginUpdate()
        {
            ListView.BeginUpdate();
        }

        public void EndUpdate()
        {
            ListView.EndUpdate();
        }
    }

    /// <summary>
    /// The rows of a ContainerListView, kept in its ListView.
    /// </summary>
    public class ContainerListViewItemCollection : IEnumerable<ContainerListViewItem>
    {
        private readonly ContainerListView _owner;

        internal ContainerListViewItemCollection(ContainerListView owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Adds a row with a sub-item for each column after the first.
        /// </summary>
        public ContainerListViewItem Add(string text)
        {
            var item = new ContainerListViewItem(text, _owner.Columns.Count - 1);
            _owner.ListView.Items.Add(item.ListViewItem);
            return item;
        }

        /// <summary>
        /// Removes every row; the host control's flag has no effect here.
        /// </summary>
        public void Clear(bool flag)
        {
            _owner.ListView.Items.Clear();
        }

        public void RemoveRange(IEnumerable<ContainerListViewItem> items)
        {
            foreach (var item in items.Distinct().ToList())
            {
                _owner.ListView.Items.Remove(item.ListViewItem);
            }
        }

        public IEnumerator<ContainerListViewItem> GetEnumerator()
        {
            return _owner.ListView.Items.Cast<ListViewItem>().Select(i => (ContainerListViewItem)i.Tag).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ContainerListViewItem
    {
        internal readonly ListViewItem ListViewItem;

        internal ContainerListViewItem(string text, int subItemCount)
        {
            ListViewItem = new ListViewItem(text) { Tag = this };
            SubItems = Enumerable.Range(0, Math.Max(subItemCount, 0)).Select(i => new ContainerListViewSubItem(ListViewItem.SubItems.Add(""))).ToList();
        }

        public List<ContainerListViewSubItem> SubItems { get; }
        public object Tag { get; set; }
        public int Id { get; set; }
        public bool Checked { get => ListViewItem.Checked; set => ListViewItem.Checked = value; }
    }

    public class ContainerListViewSubItem
    {
        private readonly ListViewItem.ListViewSubItem _subItem;

        internal ContainerListViewSubItem(ListViewItem.ListViewSubItem subItem)
        {
            _subItem = subItem;
        }

        public string Text { get => _subItem.Text; set => _subItem.Text = value; }
    }
}
