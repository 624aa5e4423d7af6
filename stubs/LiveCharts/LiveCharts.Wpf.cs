// Replacement for the LiveCharts.Wpf package (not served here): a plain stand-in. The chart is an
// empty WPF control that holds its series and axes (as dependency properties, so views can bind
// them); no chart renderer is available, so it draws nothing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LiveCharts.Wpf
{
    internal static class Dp
    {
        internal static DependencyProperty Register<TOwner, TValue>(string name, TValue defaultValue = default(TValue)) =>
            DependencyProperty.Register(name, typeof(TValue), typeof(TOwner), new PropertyMetadata(defaultValue));
    }

    /// <summary>Common properties of a plotted series.</summary>
    public abstract class Series : FrameworkElement, ISeriesView
    {
        public static readonly DependencyProperty TitleProperty = Dp.Register<Series, string>(nameof(Title));
        public static readonly DependencyProperty ValuesProperty = Dp.Register<Series, IChartValues>(nameof(Values));
        public static readonly DependencyProperty StrokeProperty = Dp.Register<Series, Brush>(nameof(Stroke));
        public static readonly DependencyProperty FillProperty = Dp.Register<Series, Brush>(nameof(Fill));
        public static readonly DependencyProperty StrokeThicknessProperty = Dp.Register<Series, double>(nameof(StrokeThickness), 2d);
        public static readonly DependencyProperty ScalesXAtProperty = Dp.Register<Series, int>(nameof(ScalesXAt));
        public static readonly DependencyProperty ScalesYAtProperty = Dp.Register<Series, int>(nameof(ScalesYAt));
        public static readonly DependencyProperty DataLabelsProperty = Dp.Register<Series, bool>(nameof(DataLabels));
        public static readonly DependencyProperty LabelPointProperty = Dp.Register<Series, Func<ChartPoint, string>>(nameof(LabelPoint));

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public IChartValues Values { get => (IChartValues)GetValue(ValuesProperty); set => SetValue(ValuesProperty, value); }
        public Brush Stroke { get => (Brush)GetValue(StrokeProperty); set => SetValue(StrokeProperty, value); }
        public Brush Fill { get => (Brush)GetValue(FillProperty); set => SetValue(FillProperty, value); }
        public double StrokeThickness { get => (double)GetValue(StrokeThicknessProperty); set => SetValue(StrokeThicknessProperty, value); }
        public int ScalesXAt { get => (int)GetValue(ScalesXAtProperty); set => SetValue(ScalesXAtProperty, value); }
        public int ScalesYAt { get => (int)GetValue(ScalesYAtProperty); set => SetValue(ScalesYAtProperty, value); }
        public bool DataLabels { get => (bool)GetValue(DataLabelsProperty); set => SetValue(DataLabelsProperty, value); }
        public Func<ChartPoint, string> LabelPoint { get => (Func<ChartPoint, string>)GetValue(LabelPointProperty); set => SetValue(LabelPointProperty, value); }
    }

    /// <summary>A series drawn as a line through its values.</summary>
    public class LineSeries : Series
    {
        public static readonly DependencyProperty LineSmoothnessProperty = Dp.Register<LineSeries, double>(nameof(LineSmoothness), 0.7);
        public static readonly DependencyProperty PointGeometryProperty = Dp.Register<LineSeries, Geometry>(nameof(PointGeometry));
        public static readonly DependencyProperty PointGeometrySizeProperty = Dp.Register<LineSeries, double>(nameof(PointGeometrySize), 8d);

        public double LineSmoothness { get => (double)GetValue(LineSmoothnessProperty); set => SetValue(LineSmoothnessProperty, value); }
        public Geometry PointGeometry { get => (Geometry)GetValue(PointGeometryProperty); set => SetValue(PointGeometryProperty, value); }
        public double PointGeometrySize { get => (double)GetValue(PointGeometrySizeProperty); set => SetValue(PointGeometrySizeProperty, value); }
    }

    /// <summary>A series drawn as columns.</summary>
    public class ColumnSeries : Series
    {
        public static readonly DependencyProperty MaxColumnWidthProperty = Dp.Register<ColumnSeries, double>(nameof(MaxColumnWidth), 35d);
        public static readonly DependencyProperty ColumnPaddingProperty = Dp.Register<ColumnSeries, double>(nameof(ColumnPadding), 2d);

        public double MaxColumnWidth { get => (double)GetValue(MaxColumnWidthProperty); set => SetValue(MaxColumnWidthProperty, value); }
        public double ColumnPadding { get => (double)GetValue(ColumnPaddingProperty); set => SetValue(ColumnPaddingProperty, value); }
    }

    /// <summary>One plotted point, handed to label functions.</summary>
    public class ChartPoint
    {
        public double X { get; set; }
        public double Y { get; set; }
        public object Instance { get; set; }
    }

    /// <summary>The grid lines of an axis.</summary>
    public class Separator : FrameworkElement
    {
        public static readonly DependencyProperty StepProperty = Dp.Register<Separator, double>(nameof(Step), double.NaN);
        public static readonly DependencyProperty StrokeThicknessProperty = Dp.Register<Separator, double>(nameof(StrokeThickness), 1d);
        public static readonly DependencyProperty StrokeProperty = Dp.Register<Separator, Brush>(nameof(Stroke));

        public double Step { get => (double)GetValue(StepProperty); set => SetValue(StepProperty, value); }
        public double StrokeThickness { get => (double)GetValue(StrokeThicknessProperty); set => SetValue(StrokeThicknessProperty, value); }
        public Brush Stroke { get => (Brush)GetValue(StrokeProperty); set => SetValue(StrokeProperty, value); }
    }

    /// <summary>A marked band or line along an axis.</summary>
    public class AxisSection : FrameworkElement
    {
        public static readonly DependencyProperty ValueProperty = Dp.Register<AxisSection, double>(nameof(Value));
        public static readonly DependencyProperty SectionWidthProperty = Dp.Register<AxisSection, double>(nameof(SectionWidth));
        public static readonly DependencyProperty LabelProperty = Dp.Register<AxisSection, string>(nameof(Label));
        public static readonly DependencyProperty FillProperty = Dp.Register<AxisSection, Brush>(nameof(Fill));
        public static readonly DependencyProperty StrokeProperty = Dp.Register<AxisSection, Brush>(nameof(Stroke));
        public static readonly DependencyProperty StrokeThicknessProperty = Dp.Register<AxisSection, double>(nameof(StrokeThickness));
        public static readonly DependencyProperty StrokeDashArrayProperty = Dp.Register<AxisSection, DoubleCollection>(nameof(StrokeDashArray));

        public double Value { get => (double)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public double SectionWidth { get => (double)GetValue(SectionWidthProperty); set => SetValue(SectionWidthProperty, value); }
        public string Label { get => (string)GetValue(LabelProperty); set => SetValue(LabelProperty, value); }
        public Brush Fill { get => (Brush)GetValue(FillProperty); set => SetValue(FillProperty, value); }
        public Brush Stroke { get => (Brush)GetValue(StrokeProperty); set => SetValue(StrokeProperty, value); }
        public double StrokeThickness { get => (double)GetValue(StrokeThicknessProperty); set => SetValue(StrokeThicknessProperty, value); }
        public DoubleCollection StrokeDashArray { get => (DoubleCollection)GetValue(StrokeDashArrayProperty); set => SetValue(StrokeDashArrayProperty, value); }
    }

    /// <summary>The sections of an axis.</summary>
    public class SectionsCollection : ObservableCollection<AxisSection>
    {
    }

    /// <summary>An axis of a cartesian chart.</summary>
    public class Axis : FrameworkElement
    {
        public static readonly DependencyProperty TitleProperty = Dp.Register<Axis, string>(nameof(Title));
        public static readonly DependencyProperty LabelsProperty = Dp.Register<Axis, IList<string>>(nameof(Labels));
        public static readonly DependencyProperty LabelFormatterProperty = Dp.Register<Axis, Func<double, string>>(nameof(LabelFormatter));
        public static readonly DependencyProperty LabelsRotationProperty = Dp.Register<Axis, double>(nameof(LabelsRotation));
        public static readonly DependencyProperty PositionProperty = Dp.Register<Axis, AxisPosition>(nameof(Position));
        public static readonly DependencyProperty ForegroundProperty = Dp.Register<Axis, Brush>(nameof(Foreground));
        public static readonly DependencyProperty FontSizeProperty = Dp.Register<Axis, double>(nameof(FontSize), 11d);
        public static readonly DependencyProperty SeparatorProperty = Dp.Register<Axis, Separator>(nameof(Separator));
        public static readonly DependencyProperty MinValueProperty = Dp.Register<Axis, double>(nameof(MinValue), double.NaN);
        public static readonly DependencyProperty MaxValueProperty = Dp.Register<Axis, double>(nameof(MaxValue), double.NaN);
        public static readonly DependencyProperty ShowLabelsProperty = Dp.Register<Axis, bool>(nameof(ShowLabels), true);
        public static readonly DependencyProperty SectionsProperty = Dp.Register<Axis, SectionsCollection>(nameof(Sections));

        public Axis()
        {
            Separator = new Separator();
            Sections = new SectionsCollection();
        }

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public IList<string> Labels { get => (IList<string>)GetValue(LabelsProperty); set => SetValue(LabelsProperty, value); }
        public Func<double, string> LabelFormatter { get => (Func<double, string>)GetValue(LabelFormatterProperty); set => SetValue(LabelFormatterProperty, value); }
        public double LabelsRotation { get => (double)GetValue(LabelsRotationProperty); set => SetValue(LabelsRotationProperty, value); }
        public AxisPosition Position { get => (AxisPosition)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }
        public Brush Foreground { get => (Brush)GetValue(ForegroundProperty); set => SetValue(ForegroundProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public Separator Separator { get => (Separator)GetValue(SeparatorProperty); set => SetValue(SeparatorProperty, value); }
        public double MinValue { get => (double)GetValue(MinValueProperty); set => SetValue(MinValueProperty, value); }
        public double MaxValue { get => (double)GetValue(MaxValueProperty); set => SetValue(MaxValueProperty, value); }
        public bool ShowLabels { get => (bool)GetValue(ShowLabelsProperty); set => SetValue(ShowLabelsProperty, value); }
        public SectionsCollection Sections { get => (SectionsCollection)GetValue(SectionsProperty); set => SetValue(SectionsProperty, value); }
    }

    /// <summary>The axes of a chart.</summary>
    public class AxesCollection : ObservableCollection<Axis>
    {
    }

    /// <summary>A chart with X and Y axes. Holds its series and axes; draws nothing.</summary>
    public class CartesianChart : UserControl
    {
        public static readonly DependencyProperty SeriesProperty = Dp.Register<CartesianChart, SeriesCollection>(nameof(Series));
        public static readonly DependencyProperty AxisXProperty = Dp.Register<CartesianChart, AxesCollection>(nameof(AxisX));
        public static readonly DependencyProperty AxisYProperty = Dp.Register<CartesianChart, AxesCollection>(nameof(AxisY));
        public static readonly DependencyProperty LegendLocationProperty = Dp.Register<CartesianChart, LegendLocation>(nameof(LegendLocation));
        public static readonly DependencyProperty DisableAnimationsProperty = Dp.Register<CartesianChart, bool>(nameof(DisableAnimations));
        public static readonly DependencyProperty HoverableProperty = Dp.Register<CartesianChart, bool>(nameof(Hoverable), true);
        public static readonly DependencyProperty DataTooltipProperty = Dp.Register<CartesianChart, UserControl>(nameof(DataTooltip));

        public CartesianChart()
        {
            Series = new SeriesCollection();
            AxisX = new AxesCollection();
            AxisY = new AxesCollection();
        }

        public SeriesCollection Series { get => (SeriesCollection)GetValue(SeriesProperty); set => SetValue(SeriesProperty, value); }
        public AxesCollection AxisX { get => (AxesCollection)GetValue(AxisXProperty); set => SetValue(AxisXProperty, value); }
        public AxesCollection AxisY { get => (AxesCollection)GetValue(AxisYProperty); set => SetValue(AxisYProperty, value); }
        public LegendLocation LegendLocation { get => (LegendLocation)GetValue(LegendLocationProperty); set => SetValue(LegendLocationProperty, value); }
        public bool DisableAnimations { get => (bool)GetValue(DisableAnimationsProperty); set => SetValue(DisableAnimationsProperty, value); }
        public bool Hoverable { get => (bool)GetValue(HoverableProperty); set => SetValue(HoverableProperty, value); }
        public UserControl DataTooltip { get => (UserControl)GetValue(DataTooltipProperty); set => SetValue(DataTooltipProperty, value); }

        /// <summary>Redraws the chart; there is no renderer, so nothing is drawn.</summary>
        public void Update(bool restartView = false, bool force = false)
        {
        }
    }
}
