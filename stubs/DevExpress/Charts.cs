// Stand-in for the chart types of the DevExpress WPF chart library (DevExpress.Xpf.Charts) that the
// sensor module names, with the chart control under its library name (ChartControl). A plain
// WPF control: it draws each line series as a polyline over time, and the constant lines of the Y
// axis as horizontal lines with their titles.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace DevExpress.Xpf.Charts
{
    public enum ScaleType
    {
        Auto,
        Qualitative,
        Numerical,
        DateTime
    }

    public class SeriesPoint
    {
        public SeriesPoint(DateTime argument, double value)
        {
            DateTimeArgument = argument;
            Value = value;
        }

        public DateTime DateTimeArgument { get; private set; }

        public double Value { get; private set; }
    }

    /// <summary>
    /// A series takes its points from Points, or from the items of DataSource through
    /// ArgumentDataMember and ValueDataMember.
    /// </summary>
    public class Series : FrameworkElement
    {
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
            "DataSource", typeof(object), typeof(Series), new PropertyMetadata(null, (d, e) => ((Series)d).OnDataSourceChanged(e.OldValue, e.NewValue)));

        public Series()
        {
            Points = new ObservableCollection<SeriesPoint>();
            Points.CollectionChanged += (s, e) => OnChanged();
        }

        public object DataSource
        {
            get { return GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        public string DisplayName { get; set; }
        /// <summary>
        /// Stored but never read in this stub, where GetValues decides from each argument's runtime
        /// type; in DevExpress this setting decides whether arguments are treated as dates, numbers
        /// or categories.
        /// </summary>
        public ScaleType ArgumentScaleType { get; set; }
        public string ArgumentDataMember { get; set; }
        public string ValueDataMember { get; set; }
        public ObservableCollection<SeriesPoint> Points { get; private set; }

        internal event EventHandler Changed;

        private void OnChanged()
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }

        private void OnDataSourceChanged(object oldValue, object newValue)
        {
            if (oldValue is INotifyCollectionChanged)
            {
                ((INotifyCollectionChanged)oldValue).CollectionChanged -= DataSourceCollectionChanged;
            }
            if (newValue is INotifyCollectionChanged)
            {
                ((INotifyCollectionChanged)newValue).CollectionChanged += DataSourceCollectionChanged;
            }
            OnChanged();
        }

        private void DataSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnChanged();
        }

        /// <summary>
        /// The points as numbers: a date argument counts in ticks, any other argument is converted
        /// to a number, or else stands for its position.
        /// </summary>
        internal IList<Point> GetValues()
        {
            var items = DataSource as IEnumerable;
            if (items == null)
            {
                return Points.Select(p => new Point(p.DateTimeArgument.Ticks, p.Value)).ToList();
            }
            var values = new List<Point>();
            foreach (var item in items)
            {
                object argument = Member(item, ArgumentDataMember);
                double x = argument is DateTime ? ((DateTime)argument).Ticks : values.Count;
                if (argument is IConvertible && !(argument is DateTime) && !(argument is string))
                {
                    x = Convert.ToDouble(argument, CultureInfo.InvariantCulture);
                }
                values.Add(new Point(x, Convert.ToDouble(Member(item, ValueDataMember), CultureInfo.InvariantCulture)));
            }
            return values;
        }

        private static object Member(object item, string name)
        {
            var property = string.IsNullOrEmpty(name) ? null : item.GetType().GetProperty(name);
            return property == null ? item : property.GetValue(item, null);
        }
    }

    public class LineSeries2D : Series
    {
        /// <summary>
        /// Neither setting is drawn in this stub, which shows no markers and no crosshair; in
        /// DevExpress MarkerVisible shows a marker at each point and CrosshairLabelPattern formats
        /// the crosshair label.
        /// </summary>
        public string CrosshairLabelPattern { get; set; }
        public bool MarkerVisible { get; set; }
    }

    public class ConstantLineTitle
    {
        public ConstantLineTitle()
        {
            Foreground = Brushes.Black;
        }

        public string Content { get; set; }
        public Brush Foreground { get; set; }
    }

    public class ConstantLine
    {
        public ConstantLine()
        {
            Title = new ConstantLineTitle();
            Brush = Brushes.Gray;
        }

        public ConstantLine(double value, string title)
            : this()
        {
            Value = value;
            Title.Content = title;
        }

        public double Value { get; set; }
        public Brush Brush { get; set; }
        public ConstantLineTitle Title { get; set; }
    }

    public class ConstantLineCollection : ObservableCollection<ConstantLine>
    {
        public void AddRange(IEnumerable<ConstantLine> lines)
        {
            foreach (var line in lines)
            {
                Add(line);
            }
        }
    }

    public class Axis2D
    {
        public Axis2D()
        {
            ConstantLinesBehind = new ConstantLineCollection();
        }

        public ConstantLineCollection ConstantLinesBehind { get; private set; }
    }

    [ContentProperty("Series")]
    public abstract class Diagram
    {
        protected Diagram()
        {
            Series = new ObservableCollection<Series>();
        }

        public ObservableCollection<Series> Series { get; private set; }
    }

    public class XYDiagram2D : Diagram
    {
        public XYDiagram2D()
        {
            AxisY = new Axis2D();
        }

        public Axis2D AxisY { get; set; }
    }

    /// <summary>
    /// The chart control. Its diagram is an XYDiagram2D unless one is given; the series get the
    /// chart's DataContext, so their DataSource can be bound.
    /// </summary>
    [ContentProperty("Diagram")]
    public class ChartControl : Control
    {
        private static readonly Brush[] palette = { Brushes.SteelBlue, Brushes.SeaGreen, Brushes.DarkOrange, Brushes.MediumPurple, Brushes.Firebrick, Brushes.Teal };
        private Diagram diagram;

        public ChartControl()
        {
            Diagram = new XYDiagram2D();
            DataContextChanged += (s, e) => Refresh(null, null);
        }

        public Diagram Diagram
        {
            get { return diagram; }
            set
            {
                diagram = value;
                diagram.Series.CollectionChanged += Refresh;
                var xy = diagram as XYDiagram2D;
                if (xy != null)
                {
                    xy.AxisY.ConstantLinesBehind.CollectionChanged += Refresh;
                }
                Refresh(null, null);
            }
        }

        private void Refresh(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (var series in diagram.Series)
            {
                series.Changed -= Redraw;
                series.Changed += Redraw;
                series.DataContext = DataContext;
            }
            InvalidateVisual();
        }

        private void Redraw(object sender, EventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(InvalidateVisual));
        }

        protected override void OnRender(DrawingContext dc)
        {
            // Only the series lines, the constant lines and the series names are drawn, with no
            // axes or axis labels, whereas a DevExpress XYDiagram2D draws its axes with their
            // labels.
            var area = new Rect(0, 0, ActualWidth, ActualHeight);
            dc.DrawRectangle(Background ?? Brushes.Transparent, null, area);
            var xy = diagram as XYDiagram2D;
            var lines = xy == null ? new List<ConstantLine>() : xy.AxisY.ConstantLinesBehind.ToList();
            var values = diagram.Series.Select(s => s.GetValues()).ToList();
            var all = values.SelectMany(v => v).ToList();
            var ys = all.Select(p => p.Y).Concat(lines.Select(l => l.Value)).ToList();
            if (ys.Count == 0 || area.Width < 1 || area.Height < 1)
            {
                return;
            }
            double minX = all.Count == 0 ? 0 : all.Min(p => p.X), maxX = all.Count == 0 ? 1 : all.Max(p => p.X);
            double minY = Math.Min(0, ys.Min()), maxY = ys.Max();
            Func<Point, Point> place = p => new Point(
                maxX > minX ? (p.X - minX) / (maxX - minX) * area.Width : area.Width / 2,
                maxY > minY ? area.Height - (p.Y - minY) / (maxY - minY) * area.Height : area.Height / 2);
            var typeface = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);
            foreach (var line in lines)
            {
                double y = place(new Point(minX, line.Value)).Y;
                dc.DrawLine(new Pen(line.Brush, 1), new Point(0, y), new Point(area.Width, y));
                dc.DrawText(Text(line.Title.Content, line.Title.Foreground, typeface), new Point(2, Math.Max(0, y - FontSize - 4)));
            }
            for (int i = 0; i < values.Count; i++)
            {
                var brush = palette[i % palette.Length];
                var pen = new Pen(brush, 1.5);
                var points = values[i].Select(place).ToList();
                for (int j = 1; j < points.Count; j++)
                {
                    dc.DrawLine(pen, points[j - 1], points[j]);
                }
                dc.DrawText(Text(diagram.Series[i].DisplayName, brush, typeface), new Point(area.Width - 150, 2 + i * (FontSize + 4)));
            }
        }

        private FormattedText Text(string text, Brush brush, Typeface typeface)
        {
            return new FormattedText(text ?? "", CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, FontSize, brush, 1.0);
        }
    }
}
