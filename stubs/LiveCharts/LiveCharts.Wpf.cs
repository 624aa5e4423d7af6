// Replacement for the LiveCharts.Wpf package (not served here): a plain stand-in. The chart is an
// empty WPF control that holds its series (a dependency property, so views can bind it) and axes;
// no chart renderer is available, so it draws nothing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LiveCharts.Wpf
{
    /// <summary>Common properties of a plotted series.</summary>
    public abstract class Series : ISeriesView
    {
        public string Title { get; set; }
        public IChartValues Values { get; set; }
        public Brush Stroke { get; set; }
        public Brush Fill { get; set; }
        public double StrokeThickness { get; set; } = 2;
        public int ScalesXAt { get; set; }
        public int ScalesYAt { get; set; }
        public bool DataLabels { get; set; }
        public Func<ChartPoint, string> LabelPoint { get; set; }
    }

    /// <summary>A series drawn as a line through its values.</summary>
    public class LineSeries : Series
    {
        public double LineSmoothness { get; set; } = 0.7;
        public Geometry PointGeometry { get; set; }
        public double PointGeometrySize { get; set; } = 8;
    }

    /// <summary>A series drawn as columns.</summary>
    public class ColumnSeries : Series
    {
        public double MaxColumnWidth { get; set; } = 35;
        public double ColumnPadding { get; set; } = 2;
    }

    /// <summary>One plotted point, handed to label functions.</summary>
    public class ChartPoint
    {
        public double X { get; set; }
        public double Y { get; set; }
        public object Instance { get; set; }
    }

    /// <summary>The grid lines of an axis.</summary>
    public class Separator
    {
        public double Step { get; set; } = double.NaN;
        public double StrokeThickness { get; set; } = 1;
        public Brush Stroke { get; set; }
    }

    /// <summary>A marked band or line along an axis.</summary>
    public class AxisSection
    {
        public double Value { get; set; }
        public double SectionWidth { get; set; }
        public string Label { get; set; }
        public Brush Fill { get; set; }
        public Brush Stroke { get; set; }
        public double StrokeThickness { get; set; }
        public DoubleCollection StrokeDashArray { get; set; }
    }

    /// <summary>The sections of an axis.</summary>
    public class SectionsCollection : ObservableCollection<AxisSection>
    {
    }

    /// <summary>An axis of a cartesian chart.</summary>
    public class Axis
    {
        public string Title { get; set; }
        public IList<string> Labels { get; set; }
        public Func<double, string> LabelFormatter { get; set; }
        public double LabelsRotation { get; set; }
        public AxisPosition Position { get; set; }
        public Brush Foreground { get; set; }
        public double FontSize { get; set; } = 11;
        public Separator Separator { get; set; } = new Separator();
        public double MinValue { get; set; } = double.NaN;
        public double MaxValue { get; set; } = double.NaN;
        public bool ShowLabels { get; set; } = true;
        public SectionsCollection Sections { get; set; } = new SectionsCollection();
    }

    /// <summary>The axes of a chart.</summary>
    public class AxesCollection : ObservableCollection<Axis>
    {
    }

    /// <summary>A chart with X and Y axes. Holds its series and axes; draws nothing.</summary>
    public class CartesianChart : UserControl
    {
        public static readonly DependencyProperty SeriesProperty = DependencyProperty.Register(nameof(Series), typeof(SeriesCollection), typeof(CartesianChart));

        public CartesianChart()
        {
            Series = new SeriesCollection();
            AxisX = new AxesCollection();
            AxisY = new AxesCollection();
        }

        public SeriesCollection Series { get => (SeriesCollection)GetValue(SeriesProperty); set => SetValue(SeriesProperty, value); }
        public AxesCollection AxisX { get; set; }
        public AxesCollection AxisY { get; set; }
        public LegendLocation LegendLocation { get; set; }
        public bool DisableAnimations { get; set; }
        public bool Hoverable { get; set; } = true;
        public UserControl DataTooltip { get; set; }

        /// <summary>Redraws the chart; there is no renderer, so nothing is drawn.</summary>
        public void Update(bool restartView = false, bool force = false)
        {
        }
    }
}
