// Stand-in for the amCharts quick charts (AmCharts.Windows.QuickCharts): nothing is drawn; the chart's
// text lists the points of DataSource, each as its category (CategoryValueMemberPath) and the values
// of its graphs (ValueMemberPath).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace AmCharts.Windows.QuickCharts
{
    public class SerialChart : FrameworkElement
    {
        public IEnumerable DataSource { get; set; }
        public string CategoryValueMemberPath { get; set; }
        public List<LineGraph> Graphs { get; } = new List<LineGraph>();

        private static object Value(object item, string path) => item.GetType().GetProperty(path).GetValue(item);

        public override string ToString() => "chart" + (Margin == default ? "" : " (margin " + Margin + ")") + ": "
            + string.Join(", ", (DataSource ?? new object[0]).Cast<object>().Select(point => Value(point, CategoryValueMemberPath) + " " + string.Join("/", Graphs.Select(graph => Value(point, graph.ValueMemberPath)))));
    }

    public class LineGraph
    {
        public string ValueMemberPath { get; set; }
    }
}
