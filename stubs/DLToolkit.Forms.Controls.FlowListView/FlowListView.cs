// Stand-in for DLToolkit.Forms.Controls.FlowListView: FlowListView, a ListView that lays its items out in
// rows of FlowColumnCount columns, each item shown by FlowColumnTemplate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    public class FlowListView : ListView
    {
        private IEnumerable flowItemsSource;
        private int flowColumnCount = 1;
        private DataTemplate flowColumnTemplate;

        /// <summary>Raised when one item (one column of a row) is tapped; e.Item is that item.</summary>
        public event EventHandler<ItemTappedEventArgs> FlowItemTapped;

        public FlowListView()
        {
            ItemTemplate = new DataTemplate(() => new FlowRowCell(this));
        }

        /// <summary>The items; a collection that reports changes re-lays the rows on each change.</summary>
        public IEnumerable FlowItemsSource
        {
            get { return flowItemsSource; }
            set
            {
                if (flowItemsSource is INotifyCollectionChanged oldSource)
                    oldSource.CollectionChanged -= OnFlowItemsChanged;
                flowItemsSource = value;
                if (flowItemsSource is INotifyCollectionChanged newSource)
                    newSource.CollectionChanged += OnFlowItemsChanged;
                LayOutRows();
            }
        }

        public int FlowColumnCount
        {
            get { return flowColumnCount; }
            set
            {
                if (value < 1)
                    throw new ArgumentOutOfRangeException(nameof(value), "FlowColumnCount must be at least 1.");
                flowColumnCount = value;
                LayOutRows();
            }
        }

        /// <summary>The view of one item; a DataTemplateSelector chooses per item.</summary>
        public DataTemplate FlowColumnTemplate
        {
            get { return flowColumnTemplate; }
            set
            {
                flowColumnTemplate = value;
                LayOutRows();
            }
        }

        /// <summary>Scrolls to the row that holds the item; an item not in the list changes nothing.</summary>
        public void FlowScrollTo(object item, ScrollToPosition position, bool animated)
        {
            var row = (ItemsSource as IEnumerable<FlowRow>)?.FirstOrDefault(r => r.Contains(item));
            if (row != null)
                ScrollTo(row, position, animated);
        }

        /// <summary>What a finger does on the item at this index of FlowItemsSource: raises FlowItemTapped.</summary>
        public void TapFlowItem(int index)
        {
            var items = flowItemsSource?.Cast<object>().ToList() ?? new List<object>();
            if (index < 0 || index >= items.Count)
                throw new ArgumentOutOfRangeException(nameof(index), "The list has " + items.Count + " items.");
            OnFlowItemTapped(items[index], index);
        }

        private void OnFlowItemTapped(object item, int index)
        {
            if (!IsEnabled)
                return;
            FlowItemTapped?.Invoke(this, new ItemTappedEventArgs(null, item, index));
        }

        private void OnFlowItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The rows are views: a change made on another thread is laid out on the UI thread.
            if (Device.IsInvokeRequired)
                Device.BeginInvokeOnMainThread(LayOutRows);
            else
                LayOutRows();
        }

        private void LayOutRows()
        {
            if (flowItemsSource == null)
            {
                ItemsSource = null;
                return;
            }
            var rows = new List<FlowRow>();
            var row = new FlowRow(0);
            int index = 0;
            foreach (var item in flowItemsSource)
            {
                row.Add(item);
                index++;
                if (row.Count == flowColumnCount)
                {
                    rows.Add(row);
                    row = new FlowRow(index);
                }
            }
            if (row.Count > 0)
                rows.Add(row);
            ItemsSource = rows;
        }

        /// <summary>The items of one row, and the index in FlowItemsSource of its first item.</summary>
        private sealed class FlowRow : List<object>
        {
            public readonly int FirstIndex;

            public FlowRow(int firstIndex)
            {
                FirstIndex = firstIndex;
            }
        }

        /// <summary>One row: a grid of FlowColumnCount equal columns, one item view in each.</summary>
        private sealed class FlowRowCell : ViewCell
        {
            private readonly FlowListView list;

            public FlowRowCell(FlowListView list)
            {
                this.list = list;
            }

            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();
                var row = BindingContext as FlowRow;
                if (row == null || list.flowColumnTemplate == null)
                {
                    View = null;
                    return;
                }
                var grid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
                for (int column = 0; column < list.flowColumnCount; column++)
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                for (int column = 0; column < row.Count; column++)
                {
                    object item = row[column];
                    int index = row.FirstIndex + column;
                    var template = list.flowColumnTemplate is DataTemplateSelector selector
                        ? selector.SelectTemplate(item, list)
                        : list.flowColumnTemplate;
                    object content = template.CreateContent();
                    var view = content as View ?? (content as ViewCell)?.View;
                    if (view == null)
                        throw new InvalidOperationException("FlowColumnTemplate must make a View, not " + content?.GetType().Name + ".");
                    view.BindingContext = item;
                    var tap = new TapGestureRecognizer();
                    tap.Tapped += (sender, e) => list.OnFlowItemTapped(item, index);
                    view.GestureRecognizers.Add(tap);
                    Grid.SetColumn(view, column);
                    grid.Children.Add(view);
                }
                View = grid;
            }
        }
    }
}
