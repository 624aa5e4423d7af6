// Replacement for the LiveCharts package (not served here): a plain stand-in that holds the
// chart values and series the program builds; it draws nothing.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LiveCharts
{
    /// <summary>Values plotted by one series.</summary>
    public interface IChartValues : System.Collections.IList
    {
    }

    /// <summary>The values of one series, in order.</summary>
    public class ChartValues<T> : ObservableCollection<T>, IChartValues
    {
        public ChartValues() { }

        public ChartValues(IEnumerable<T> values) : base(values) { }

        public void AddRange(IEnumerable<T> values)
        {
            foreach (T value in values) Add(value);
        }
    }

    /// <summary>A series of a chart.</summary>
    public interface ISeriesView
    {
        string Title { get; set; }
        IChartValues Values { get; set; }
    }

    /// <summary>The series shown by a chart.</summary>
    public class SeriesCollection : ObservableCollection<ISeriesView>
    {
    }

    /// <summary>Where the legend of a chart stands.</summary>
    public enum LegendLocation
    {
        None,
        Top,
        Bottom,
        Left,
        Right
    }

    /// <summary>Which side of the chart an axis stands on.</summary>
    public enum AxisPosition
    {
        LeftBottom,
        RightTop
    }
}

namespace LiveCharts.Defaults
{
    /// <summary>A single value that tells when it changes.</summary>
    public class ObservableValue : MicroMvvm.ObservableObject
    {
        private double _value;

        public ObservableValue() { }

        public ObservableValue(double value) { _value = value; }

        public double Value
        {
            get { return _value; }
            set { if (_value != value) { _value = value; RaisePropertyChanged(nameof(Value)); } }
        }
    }
}
