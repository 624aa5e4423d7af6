/*
 * Builds the data for four line charts from the records held by a shared data object: meeting
 * attendance, plus publisher, auxiliary pioneer and regular pioneer field service figures. The
 * constructor builds all four graphs. After that, each change to SelectedGraphCategoryIndex
 * announces the properties that depend on it and rebuilds only the selected graph through
 * CreateSelectedGraph. Each builder filters records to a window of roughly thirteen to one months
 * before now, turns each kept record into one point per series and one month label, and publishes
 * a new SeriesCollection, Labels and axis titles through setters that raise PropertyChanged.
 * Labels and both axis titles are shared by all four graphs, so the builder that ran last decides
 * them.
 */
using JW_Scheduler.Models;
using LiveCharts;
using LiveCharts.Wpf;
using MicroMvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.ViewModels.Printing
{
    /// <summary>
    /// View model for the chart bindings. It inherits RaisePropertyChanged from ObservableObject,
    /// and every setter below calls it only when the stored value actually changes.
    /// </summary>
    class PrintingViewModel : ObservableObject
    {
        #region Observable Properties

        /// <summary>
        /// Set once in the constructor before any builder runs. Each builder reads its records, its
        /// ProgramUI captions and its culture, so a null here makes the constructor throw on its
        /// first builder call.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        private CartesianChart _cartesianChart;

        /// <summary>
        /// Starts as an empty collection so a binding never sees null. The constructor replaces it
        /// with the built meeting attendance series.
        /// </summary>
        private SeriesCollection _seriesCollectionMeetingAttendance = new SeriesCollection();

        private SeriesCollection _seriesCollectionPublishers = new SeriesCollection();

        private SeriesCollection _seriesCollectionAuxiliaryPioneers = new SeriesCollection();

        private SeriesCollection _seriesCollectionRegularPioneers = new SeriesCollection();

        /// <summary>
        /// One label per plotted point, matched to points by index. Every builder rebuilds it from
        /// the same records that give the points, and it is null until the first builder runs.
        /// </summary>
        private string[] _labels;

        /// <summary>
        /// Title for the first (left) Y axis. Each builder rewrites it to name the series drawn
        /// against that axis.
        /// </summary>
        private string _yAxis1Title;

        /// <summary>
        /// Title for the second Y axis. The meeting attendance builder blanks it, matching the
        /// collapsed axis for that category.
        /// </summary>
        private string _yAxis2Title;

        /// <summary>
        /// Starts at 0. Which graph that selects depends on the numeric values of GraphCategories,
        /// which the dispatch compares it against.
        /// </summary>
        private int _selectedGraphCategoryIndex = 0;

        #endregion

        #region Bind Properties

        public CartesianChart CartesianChart
        {
            get { return _cartesianChart; }
            set
            {
                // Reference comparison: assigning the same chart instance again raises no
                // notification.
                if (_cartesianChart != value)
                {
                    _cartesianChart = value;
                    RaisePropertyChanged(nameof(CartesianChart));
                }
            }
        }


        public SeriesCollection SeriesCollectionMeetingAttendance
        {
            get { return _seriesCollectionMeetingAttendance; }
            set
            {
                // This and the other series setters compare by reference. Each builder creates a
                // fresh collection, so every rebuild raises PropertyChanged.
                if (_seriesCollectionMeetingAttendance != value)
                {
                    _seriesCollectionMeetingAttendance = value;
                    RaisePropertyChanged(nameof(SeriesCollectionMeetingAttendance));
                }
            }
        }

        public SeriesCollection SeriesCollectionPublishers
        {
            get { return _seriesCollectionPublishers; }
            set
            {
                if (_seriesCollectionPublishers != value)
                {
                    _seriesCollectionPublishers = value;
                    RaisePropertyChanged(nameof(SeriesCollectionPublishers));
                }
            }
        }

        public SeriesCollection SeriesCollectionAuxiliaryPioneers
        {
            get { return _seriesCollectionAuxiliaryPioneers; }
            set
            {
                if (_seriesCollectionAuxiliaryPioneers != value)
                {
                    _seriesCollectionAuxiliaryPioneers = value;
                    RaisePropertyChanged(nameof(SeriesCollectionAuxiliaryPioneers));
                }
            }
        }

        public SeriesCollection SeriesCollectionRegularPioneers
        {
            get { return _seriesCollectionRegularPioneers; }
            set
            {
                if (_seriesCollectionRegularPioneers != value)
                {
                    _seriesCollectionRegularPioneers = value;
                    RaisePropertyChanged(nameof(SeriesCollectionRegularPioneers));
                }
            }
        }

        public string[] Labels
        {
            get { return _labels; }
            set
            {
                // The array is compared by reference. Each builder produces a new array with
                // ToArray, so every rebuild notifies even when the label text is identical.
                if (_labels != value)
                {
                    _labels = value;
                    RaisePropertyChanged(nameof(Labels));
                }
            }
        }

        public string YAxis1Title
        {
            get { return _yAxis1Title; }
            set
            {
                // Strings compare by value here, so setting string.Empty when the title is already
                // empty raises nothing.
                if (_yAxis1Title != value)
                {
                    _yAxis1Title = value;
                    RaisePropertyChanged(nameof(YAxis1Title));
                }
            }
        }

        public string YAxis2Title
        {
            get { return _yAxis2Title; }
            set
            {
                if (_yAxis2Title != value)
                {
                    _yAxis2Title = value;
                    RaisePropertyChanged(nameof(YAxis2Title));
                }
            }
        }

        public int SelectedGraphCategoryIndex
        {
            get { return _selectedGraphCategoryIndex; }
            set
            {
                // Only a real change goes further, so re-selecting the current category neither
                // notifies nor rebuilds the graph.
                if (_selectedGraphCategoryIndex != value)
                {
                    _selectedGraphCategoryIndex = value;
                    RaisePropertyChanged(nameof(SelectedGraphCategoryIndex));
                    // AxisY2Visibility and ShowFieldServiceLabels are computed from the index and
                    // have no setters. Their change must be announced here, or bound views would
                    // keep the old visibility.
                    RaisePropertyChanged(nameof(AxisY2Visibility));
                    RaisePropertyChanged(nameof(ShowFieldServiceLabels));
                    // Rebuilds after the notices. This overwrites the shared Labels and axis
                    // titles left by the previously shown graph.
                    CreateSelectedGraph();
                }
            }
        }

        /// <summary>
        /// True for every category except meeting attendance, since all the field service graphs
        /// use it alike.
        /// </summary>
        public bool ShowFieldServiceLabels { get { return SelectedGraphCategoryIndex != (int)GraphCategories.MeetingAttendance; } }


        public Visibility AxisY2Visibility
        {
            get
            {
                // The second axis is shown only for the field service graphs, where at least one
                // series sets ScalesYAt = 1. Meeting attendance draws everything on the first
                // axis.
                if (SelectedGraphCategoryIndex != (int)GraphCategories.MeetingAttendance)
                    return Visibility.Visible;

                return Visibility.Collapsed;
            }
        }

        #endregion

        #region Creation of Chart Series

        /// <summary>
        /// Dispatches on the index. A value matching none of the four GraphCategories members
        /// builds nothing and leaves the previous series, labels and titles in place.
        /// </summary>
        public void CreateSelectedGraph()
        {
            if (SelectedGraphCategoryIndex == (int)GraphCategories.MeetingAttendance)
            {
                CreateMeetingAttendanceGraph();
            }
            else if (SelectedGraphCategoryIndex == (int)GraphCategories.Publishers)
            {
                CreatePublishersGraph();
            }
            else if (SelectedGraphCategoryIndex == (int)GraphCategories.AuxiliaryPioneers)
            {
                CreateAuxiliaryPioneersGraph();
            }
            else if (SelectedGraphCategoryIndex == (int)GraphCategories.RegularPioneers)
            {
                CreateRegularPioneersGraph();
            }
        }

        private void CreateMeetingAttendanceGraph()
        {
            var ValuesWeekend = new ChartValues<double> { };
            var ValuesMidweek = new ChartValues<double> { };

            // Keeps only records whose LanguageGroupID is exactly -2. The lower bound compares the
            // record's date at midnight with now minus thirteen months, including the current time
            // of day. The upper bound is midnight of the day one month before today, and it is
            // exclusive. Where is lazy and keeps source order, so points and labels follow the
            // order of MeetingAttendanceRecords.
            var meetingAttendanceData = JWSchedulerDataObject.MeetingAttendanceRecords.Where(x => x.LanguageGroupID == -2 && x.Date.Date >= DateTime.Now.AddMonths(-13) && x.Date.Date < DateTime.Now.AddMonths(-1).Date);
            var labels = new List<string> { };

            // Each kept record adds one weekend point, one midweek point and one label, so all
            // three stay index-aligned.
            foreach (var item in meetingAttendanceData)
            {
                // A missing average counts as 0 rather than being skipped, so the record still
                // gets its label. Math.Round with no digits rounds half to even: 42.5 gives 42,
                // 43.5 gives 44 and 42.6 gives 43.
                ValuesWeekend.Add(Math.Round(item.AverageWeekend ?? 0));
                ValuesMidweek.Add(Math.Round(item.AverageMidweek ?? 0));
                // "MMM yy" gives an abbreviated month name and a two-digit year, formatted with
                // the congregation's culture rather than the machine's.
                labels.Add(item.Date.ToString("MMM yy", JWSchedulerDataObject.CongregationLanguageCultureInfo));
            }

            // Both series use the default first Y axis. PointGeometry null hides point markers and
            // the transparent fill draws lines only. Midweek is listed first even though weekend
            // values are collected first.
            SeriesCollection seriesCollection = new SeriesCollection
            {
                new LineSeries
                {
                    Title = JWSchedulerDataObject.ProgramUI.MidweekMeeting,
                    Values = ValuesMidweek,
                    PointGeometry = null,
                    LineSmoothness = .5,
                    StrokeThickness = 4,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#0070c0"),
                    Fill = Brushes.Transparent
                },
                new LineSeries
                {
                    Title = JWSchedulerDataObject.ProgramUI.WeekendMeeting,
                    Values = ValuesWeekend,
                    PointGeometry = null,
                    LineSmoothness = .5,
                    StrokeThickness = 4,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#ed7d31"),
                    Fill = Brushes.Transparent
                }
            };

            // Assigning a new collection raises PropertyChanged for the bound chart.
            SeriesCollectionMeetingAttendance = seriesCollection;
            Labels = labels.ToArray();
            // Blanking both titles matches AxisY2Visibility, which collapses the second axis for
            // this category.
            YAxis1Title = string.Empty;
            YAxis2Title = string.Empty;
        }

        private void CreatePublishersGraph()
        {
            var labels = new List<string> { };
            var ValuesPlacements = new ChartValues<double> { };
            var ValuesVideos = new ChartValues<double> { };
            var ValuesHours = new ChartValues<double> { };
            var ValuesReturnVisits = new ChartValues<double> { };
            var ValuesBibleStudies = new ChartValues<double> { };

            // Same date window as the attendance graph, but it keeps only reports with Submitted
            // == true. The other two field service builders repeat this filter unchanged.
            var fieldServiceReports = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Submitted == true && x.Date.Date >= DateTime.Now.AddMonths(-13) && x.Date.Date < DateTime.Now.AddMonths(-1).Date);
            foreach (var item in fieldServiceReports)
            {
                // A month with no publishers adds no points, which avoids dividing by zero. Its
                // label is left out as well, so points and labels stay aligned.
                if (item.PublishersCount > 0)
                {
                    // The float cast makes the quotient fractional. For example, 37 hours over 10
                    // publishers gives 3.7, which Math.Round keeps at one decimal, while 25
                    // placements over 8 gives 3.125 and becomes 3.1. The same average is taken for
                    // videos, hours and return visits.
                    ValuesPlacements.Add(Math.Round((float)item.PublishersPlacements / item.PublishersCount, 1));
                    ValuesVideos.Add(Math.Round((float)item.PublishersVideoShowings / item.PublishersCount, 1));
                    ValuesHours.Add(Math.Round((float)item.PublishersHours / item.PublishersCount, 1));
                    ValuesReturnVisits.Add(Math.Round((float)item.PublishersReturnVisits / item.PublishersCount, 1));
                    // Bible studies are plotted as the monthly total, not per publisher, and
                    // rounded to a whole number. This is why they go on the second axis, whose
                    // title names the total.
                    ValuesBibleStudies.Add(Math.Round((double)item.PublishersBibleStudies));
                    labels.Add(item.Date.ToString("MMM yy", JWSchedulerDataObject.CongregationLanguageCultureInfo));
                }
            }
            // Holds one label per month that had publishers, so it can be shorter than the number
            // of filtered reports.
            Labels = labels.ToArray();
            // Names the four averaged measures that share the first axis.
            YAxis1Title = $"{JWSchedulerDataObject.ProgramUI.Placements} / {JWSchedulerDataObject.ProgramUI.VideoShowings} / {JWSchedulerDataObject.ProgramUI.Hours} / {JWSchedulerDataObject.ProgramUI.ReturnVisits}";
            YAxis2Title = JWSchedulerDataObject.ProgramUI.BibleStudiesTotal;

            // Of the five series, only Bible studies sets ScalesYAt = 1. Hours and Bible studies
            // use a stroke of 4 and the rest use 2, so they stand out.
            SeriesCollection seriesCollection = new SeriesCollection
            {
                new LineSeries
                {
                    Title = JWSchedulerDataObject.ProgramUI.Placements,
                    Values = ValuesPlacements,
                    PointGeometry = null,
                    LineSmoothness = .5,
                    StrokeThickness = 2,
                    Fill = Brushes.Transparent,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#008000")
                },
                new LineSeries
                {
                    Title = JWSchedulerDataObject.ProgramUI.VideoShowings,
                    Values = ValuesVideos,
                    PointGeometry = null,
                    LineSmoothness = .5,
                    StrokeThickness = 2,
                    Fill = Brushes.Transparent,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#ed7d31")
                },
                new LineSeries
                {
                    Title = JWSchedulerDataObject.ProgramUI.Hours,
                    Values = ValuesHours,
                    PointGeometry = null,
                    LineSmoothness = .5,
                    StrokeThickness = 4,
                    Fill = Brushes.Transparent,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#0070c0"),
                },
                new LineSeries
                {
                    Title = JWSchedulerDataObject.ProgramUI.ReturnVisits,
                    Values = ValuesReturnVisits,
                    PointGeometry = null,
                    LineSmoothness = .5,
                    StrokeThickness = 2,
                    Fill = Brushes.Transparent,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#C00000"),
                },
                new LineSeries
                {
                    Title = JWSchedulerDataObject.ProgramUI.BibleStudies,
                    Values = ValuesBibleStudies,
                    PointGeometry = null,
                    LineSmoothness = .5,
                    StrokeThickness = 4,
                    ScalesYAt = 1,
                    Fill = Brushes.Transparent,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#002060"),
                }
            };

            // Published last, after Labels and titles, and always as a new collection, so the
            // setter notifies.
            SeriesCollectionPublishers = seriesCollection;
        }

        /// <summary>
        /// Same shape as the publishers graph but reads the AuxiliaryPioneers fields. Hours move to
        /// the second axis alongside the Bible study totals, and those totals are plotted without
        /// rounding.
        /// </summary>
        private void CreateAuxiliaryPioneersGraph()
        {
            var labels = new List<string> { };
            var ValuesPlacements = new ChartValues<double> { };
            var ValuesVideos = new ChartValues<double> { };
            var ValuesHours = new ChartValues<double> { };
            var ValuesReturnVisits = new ChartValues<double> { };
            var ValuesBibleStudies = new ChartValues<double> { };

            var fieldServiceReports = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Submitted == true && x.Date.Date >= DateTime.Now.AddMonths(-13) && x.Date.Date < DateTime.Now.AddMonths(-1).Date);

            foreach (var item in fieldServiceReports)
            {
                // A month with no auxiliary pioneers is skipped entirely. This avoids a division
                // by zero and keeps the labels aligned with the points.
                if (item.AuxiliaryPioneersCount > 0)
                {
                    // Per-pioneer average rounded to one decimal. For example, 150 hours over 3
                    // auxiliary pioneers plots as 50.
                    ValuesPlacements.Add(Math.Round((float)item.AuxiliaryPioneersPlacements / item.AuxiliaryPioneersCount, 1));
                    ValuesVideos.Add(Math.Round((float)item.AuxiliaryPioneersVideoShowings / item.AuxiliaryPioneersCount, 1));
                    ValuesHours.Add(Math.Round((float)item.AuxiliaryPioneersHours / item.AuxiliaryPioneersCount, 1));
                    ValuesReturnVisits.Add(Math.Round((float)item.AuxiliaryPioneersReturnVisits / item.AuxiliaryPioneersCount, 1));
                    // The total is cast to double and plotted as is, with no averaging or
                    // rounding.
                    ValuesBibleStudies.Add((double)item.AuxiliaryPioneersBibleStudies);
                    labels.Add(item.Date.ToString("MMM yy", JWSchedulerDataObject.CongregationLanguageCultureInfo));
                }
            }

            Labels = labels.ToArray();
            // Only placements, videos and return visits stay on the first axis here, matching the
            // series that omit ScalesYAt.
            YAxis1Title = $"{JWSchedulerDataObject.ProgramUI.Placements} / {JWSchedulerDataObject.ProgramUI.VideoShowings} / {JWSchedulerDataObject.ProgramUI.ReturnVisits}";
            // Hours and Bible studies share the second axis, because both series below set
            // ScalesYAt = 1.
            YAxis2Title = $"{JWSchedulerDataObject.ProgramUI.Hours} / { JWSchedulerDataObject.ProgramUI.BibleStudiesTotal}";
            // Keeps the same colours and stroke widths as the publishers graph, so a measure looks
            // the same in every field service chart.
            SeriesCollection seriesCollection = new SeriesCollection
            {
                new LineSeries
                {
                    Title = JWSchedulerDataObject.ProgramUI.Placements,
                    Values = ValuesPlacements,
                    PointGeometry = null,
                    LineSmoothness = .5,
                    StrokeThickness = 2,
                    Fill = Brushes.Transparent,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#008000")
                },
                new LineSeries
                {
                    Title = JWSchedulerDataObject.ProgramUI.VideoShowings,
                    Values = ValuesVideos,
                    PointGeometry = null,
                    LineSmoothness = .5,
                    StrokeThickness = 2,
                    Fill = Brushes.Transparent,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#ed7d31")
                },
                new LineSeries
                {
                    Title = JWSchedulerDataObject.ProgramUI.Hours,
                    Values = ValuesHours,
                    PointGeometry = null,
                    LineSmoothness = .5,
                    StrokeThickness = 4,
                    ScalesYAt = 1,
                    Fill = Brushes.Transparent,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#0070c0"),
                },
                new LineSeries
                {
                    Title = JWSchedulerDataObject.ProgramUI.ReturnVisits,
                    Values = ValuesReturnVisits,
                    PointGeometry = null,
                    LineSmoothness = .5,
                    StrokeThickness = 2,
                    Fill = Brushes.Transparent,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#C00000"),
                },
                new LineSeries
                {
                    Title = JWSchedulerDataObject.ProgramUI.BibleStudies,
                    Values = ValuesBibleStudies,
                    PointGeometry = null,
                    LineSmoothness = .5,
                    StrokeThickness = 4,
                    ScalesYAt = 1,
                    Fill = Brushes.Transparent,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#002060"),
                }
            };
            // A new collection, so the setter always raises PropertyChanged.
            SeriesCollectionAuxiliaryPioneers = seriesCollection;
        }

        /// <summary>
        /// Mirrors the auxiliary pioneer builder with the RegularPioneers fields, the same filter,
        /// the same axis split and the same unrounded Bible study totals.
        /// </summary>
        private void CreateRegularPioneersGraph()
        {
            var labels = new List<string> { };
            var ValuesPlacements = new ChartValues<double> { };
            var ValuesVideos = new ChartValues<double> { };
            var ValuesHours = new ChartValues<double> { };
            var ValuesReturnVisits = new ChartValues<double> { };
            var ValuesBibleStudies = new ChartValues<double> { };

            var fieldServiceReports = JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Submitted == true && x.Date.Date >= DateTime.Now.AddMonths(-13) && x.Date.Date < DateTime.Now.AddMonths(-1).Date);

            foreach (var item in fieldServiceReports)
            {
                // Months with no regular pioneers add no point and no label, which prevents a zero
                // divisor.
                if (item.RegularPioneersCount > 0)
                {
                    // Same one-decimal average. For example, 7 return visits over 2 regular
                    // pioneers gives 3.5.
                    ValuesPlacements.Add(Math.Round((float)item.RegularPioneersPlacements / item.RegularPioneersCount, 1));
                    ValuesVideos.Add(Math.Round((float)item.RegularPioneersVideoShowings / item.RegularPioneersCount, 1));
                    ValuesHours.Add(Math.Round((float)item.RegularPioneersHours / item.RegularPioneersCount, 1));
                    ValuesReturnVisits.Add(Math.Round((float)item.RegularPioneersReturnVisits / item.RegularPioneersCount, 1));
                    ValuesBibleStudies.Add((double)item.RegularPioneersBibleStudies);
                    labels.Add(item.Date.ToString("MMM yy", JWSchedulerDataObject.CongregationLanguageCultureInfo));
                }
            }

            // Because this builder runs last in the constructor, these labels and titles are the
            // ones in place right after construction.
            Labels = labels.ToArray();
            YAxis1Title = $"{JWSchedulerDataObject.ProgramUI.Placements} / {JWSchedulerDataObject.ProgramUI.VideoShowings} / {JWSchedulerDataObject.ProgramUI.ReturnVisits}";
            YAxis2Title = $"{JWSchedulerDataObject.ProgramUI.Hours} / { JWSchedulerDataObject.ProgramUI.BibleStudiesTotal}";
            // Hours and Bible studies scale on the second axis, as in the auxiliary pioneer graph.
            SeriesCollection seriesCollection = new SeriesCollection
            {
                new LineSeries
                {
                    Title = JWSchedulerDataObject.ProgramUI.Placements,
                    Values = ValuesPlacements,
                    PointGeometry = null,
                    LineSmoothness = .5,
                    StrokeThickness = 2,
                    Fill = Brushes.Transparent,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#008000")
                },
                new LineSeries
                {
                    Title = JWSchedulerDataObject.ProgramUI.VideoShowings,
                    Values = ValuesVideos,
                    PointGeometry = null,
                    LineSmoothness = .5,
                    StrokeThickness = 2,
                    Fill = Brushes.Transparent,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#ed7d31")
                },
                new LineSeries
                {
                    Title = JWSchedulerDataObject.ProgramUI.Hours,
                    Values = ValuesHours,
                    PointGeometry = null,
                    LineSmoothness = .5,
                    StrokeThickness = 4,
                    ScalesYAt = 1,
                    Fill = Brushes.Transparent,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#0070c0"),
                },
                new LineSeries
                {
                    Title = JWSchedulerDataObject.ProgramUI.ReturnVisits,
                    Values = ValuesReturnVisits,
                    PointGeometry = null,
                    LineSmoothness = .5,
                    StrokeThickness = 2,
                    Fill = Brushes.Transparent,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#C00000"),
                },
                new LineSeries
                {
                    Title = JWSchedulerDataObject.ProgramUI.BibleStudies,
                    Values = ValuesBibleStudies,
                    PointGeometry = null,
                    LineSmoothness = .5,
                    StrokeThickness = 4,
                    ScalesYAt = 1,
                    Fill = Brushes.Transparent,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#002060"),
                }
            };
            // Published as a new collection, so the bound chart is notified.
            SeriesCollectionRegularPioneers = seriesCollection;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The data object must be stored before the builders, since each of them reads it. All
        /// four series collections are filled up front, so each graph has data before any category
        /// is selected. Labels and axis titles, however, end up holding the regular pioneer values
        /// until a change of SelectedGraphCategoryIndex rebuilds the selected graph.
        /// </summary>
        public PrintingViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;

            CreateMeetingAttendanceGraph();
            CreatePublishersGraph();
            CreateAuxiliaryPioneersGraph();
            CreateRegularPioneersGraph();
        }

        #endregion
    }
}
