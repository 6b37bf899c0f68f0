// Stand-in for Silverlight's elements, its SDK's DataGrid and the Toolkit's pie chart: called members only.
// Nothing is drawn; each element renders what it shows as text through ToString.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace System.Windows
{
    public class UIElement : DependencyObject { }

    public class FrameworkElement : UIElement
    {
        private object dataContext;
        internal readonly Dictionary<PropertyInfo, Binding> Bindings = new();
        internal Dictionary<string, object> Names;

        public string Name { get; set; }

        /// <summary>Setting it applies the element's bindings to it.</summary>
        public object DataContext
        {
            get => dataContext;
            // Unlike Silverlight, where DataContext passes down to child elements and a binding
            // follows its source's PropertyChanged, this value reaches only this element's own
            // bindings, and each binding is read once per set.
            set
            {
                dataContext = value;
                foreach (var binding in Bindings) binding.Key.SetValue(this, binding.Value.Evaluate(value));
                OnDataContextChanged();
            }
        }

        protected virtual void OnDataContextChanged() { }

        public object FindName(string name) => Names != null && Names.TryGetValue(name, out object element) ? element : null;
    }
}

namespace System.Windows.Data
{
    public class Binding
    {
        public Binding(string path) { Path = path; }

        public string Path { get; }

        /// <summary>
        /// The path names a single property. A property the source lacks throws here, where
        /// Silverlight's binding fails silently.
        /// </summary>
        internal object Evaluate(object source) => Path == null ? source : source?.GetType().GetProperty(Path).GetValue(source);
    }
}

namespace System.Windows.Controls
{
    public class UserControl : FrameworkElement
    {
        public UIElement Content { get; set; }

        public override string ToString() => Content?.ToString();
    }

    /// <summary>Keeps its children, rows and columns; lays nothing out.</summary>
    public class Grid : FrameworkElement
    {
        public List<UIElement> Children { get; } = new();
        public List<RowDefinition> RowDefinitions { get; } = new();
        public List<ColumnDefinition> ColumnDefinitions { get; } = new();
        public string Background { get; set; }

        public override string ToString() => string.Join("\n", Children);
    }

    public class RowDefinition : DependencyObject { }

    public class ColumnDefinition : DependencyObject { }

    public class DataGrid : ItemsView
    {
        public bool AutoGenerateColumns { get; set; }

        /// <summary>
        /// AutoGenerateColumns is false unless set, where the SDK's DataGrid defaults to true.
        /// Without it a row here has no values, since this stub has no way to declare columns.
        /// </summary>
        internal override Binding[] Columns(object item) =>
            AutoGenerateColumns ? item.GetType().GetProperties().Select(p => new Binding(p.Name)).ToArray() : new Binding[0];
    }

    /// <summary>
    /// What DataGrid and PieSeries share: an item's values are read when the item is taken in, and read again only
    /// when it raises PropertyChanged with that value's name. Items come and go only on the source's CollectionChanged.
    /// </summary>
    public abstract class ItemsView : FrameworkElement
    {
        private IEnumerable itemsSource;
        internal readonly List<object[]> Rows = new();

        public IEnumerable ItemsSource
        {
            get => itemsSource;
            set
            {
                if (itemsSource is INotifyCollectionChanged old) old.CollectionChanged -= OnCollectionChanged;
                itemsSource = value;
                if (value is INotifyCollectionChanged source) source.CollectionChanged += OnCollectionChanged;
                ReadSource();
            }
        }

        internal abstract Binding[] Columns(object item);

        private void ReadSource()
        {
            Rows.Clear();
            if (itemsSource != null) Rows.AddRange(itemsSource.Cast<object>().Select(TakeIn));
        }

        private object[] TakeIn(object item)
        {
            Binding[] columns = Columns(item);
            object[] values = columns.Select(c => c.Evaluate(item)).ToArray();
            if (item is INotifyPropertyChanged notifier)
                notifier.PropertyChanged += (sender, e) =>
                {
                    for (int i = 0; i < columns.Length; i++)
                        if (columns[i].Path == e.PropertyName) values[i] = columns[i].Evaluate(item);
                };
            return values;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
                Rows.InsertRange(e.NewStartingIndex, e.NewItems.Cast<object>().Select(TakeIn));
            else if (e.Action == NotifyCollectionChangedAction.Remove)
                Rows.RemoveRange(e.OldStartingIndex, e.OldItems.Count);
            else
                ReadSource();
        }

        internal virtual IEnumerable<string> Shown() => Rows.Select(values => string.Join(" ", values));

        public override string ToString() => Name + ": " + string.Join(" | ", Shown());
    }
}

namespace Microsoft.Windows.Controls.DataVisualization.Charting
{
    public class Chart : FrameworkElement
    {
        public List<PieSeries> Series { get; } = new();

        /// <summary>The chart's DataContext reaches its series.</summary>
        protected override void OnDataContextChanged() => Series.ForEach(s => s.DataContext = DataContext);

        public override string ToString() => Name + ": " + string.Join(" | ", Series.SelectMany(s => s.Shown()));
    }

    /// <summary>A slice shows its label, its value and its share of the pie to a whole percent.</summary>
    public class PieSeries : ItemsView
    {
        public Binding DependentValueBinding { get; set; }
        public Binding IndependentValueBinding { get; set; }

        internal override Binding[] Columns(object item) => new[] { IndependentValueBinding, DependentValueBinding };

        internal override IEnumerable<string> Shown()
        {
            double total = Rows.Sum(values => Convert.ToDouble(values[1]));
            return Rows.Select(values => $"{values[0]} {values[1]} ({100 * Convert.ToDouble(values[1]) / total:0}%)");
        }
    }
}
