/*
 * Renders attendance, field-service, publisher and territory statistics as PNG images by building
 * LiveCharts WPF charts off-screen. Each Create method reads records from the data object passed
 * to the constructor and fills parallel value lists and X-axis labels, one slot per month or per
 * report. It then configures series and axes on a CartesianChart and runs a manual layout pass
 * before handing the chart to SaveToBytesArray for encoding. Because the charts are never placed
 * in a window, the Measure, Arrange, Update and UpdateLayout calls must all run, in that order,
 * before rendering. The methods create WPF controls, so they must be called on an STA thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Runtime.CompilerServices;

using JW_Scheduler.Models;

using LiveCharts;
using LiveCharts.Wpf;
using LiveCharts.Defaults;

using Separator = LiveCharts.Wpf.Separator;

namespace JW_Scheduler.DataConnection {
    /// <summary>
    /// Holds no chart state of its own; every method builds a fresh chart from the current contents
    /// of the data object, so repeated calls pick up whatever records it holds at that moment.
    /// </summary>
    public class ChartGenerator {
        /// <summary>
        /// Source of every record collection, of the culture used for month labels and of the
        /// localized axis and series titles; set once by the constructor and never replaced.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        /// <summary>
        /// Stores the reference without checking it; a null argument only fails later, when a
        /// Create method reads from it.
        /// </summary>
        public ChartGenerator(JWSchedulerDataObject jwSchedulerDataObject) {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Draws midweek and weekend average attendance as two smoothed lines for a rolling window
        /// ending a month before today, on a 740 by 320 chart. A null group falls back to ID -2, so
        /// only records stored with that ID are plotted.
        /// </summary>
        public byte[] CreateMeetingAttendanceChart(OtherGroup selectedLanguageGroup) {
            var weekend = new LiveCharts.ChartValues<double>();
            var midweek = new LiveCharts.ChartValues<double>();
            var labels = new List<string>();
            // Passed as LineSmoothness to both lines; LiveCharts takes 0 for straight segments up
            // to 1 for the smoothest curve, so 0.5 gives moderate curves.
            double Tension = 0.5;

            // The window runs from thirteen months ago up to, but not including, the calendar day
            // one month ago, compared against each record's date with its time stripped. Called
            // mid-month, this covers about twelve monthly records.
            var meetingAttendanceRecords = JWSchedulerDataObject.MeetingAttendanceRecords.Where(x => x.Date.Date >= DateTime.Now.AddMonths(-13) && x.Date.Date < DateTime.Now.AddMonths(-1).Date && x.LanguageGroupID == (selectedLanguageGroup?.ID ?? -2));

            // Each record adds exactly one value to both series and one label, so index i in
            // weekend, midweek and labels always refers to the same record; adding to one list
            // without the others would shift every later label.
            foreach (var record in meetingAttendanceRecords) {
                // A missing average plots as 0. Math.Round uses banker's rounding by default: 87.6
                // becomes 88, 86.5 becomes 86 and 87.5 becomes 88.
                weekend.Add(Math.Round(record.AverageWeekend ?? 0));
                midweek.Add(Math.Round(record.AverageMidweek ?? 0));
                // MMM-yy gives the abbreviated month name, a hyphen and a two-digit year,
                // formatted with the congregation's culture so that the month name appears in its
                // language.
                labels.Add(record.Date.ToString("MMM-yy", JWSchedulerDataObject.CongregationLanguageCultureInfo));
            }

            // Midweek is listed first, then weekend. Titles come from the program's UI strings,
            // but they do not appear in the image because LegendLocation is None below.
            var series = new SeriesCollection() {
                new LineSeries() {
                    Title = JWSchedulerDataObject.ProgramUI.MidweekMeeting,
                    Values = midweek,
                    LineSmoothness = Tension,
                    PointGeometry = null,
                    Fill = Brushes.Transparent,
                    StrokeThickness = 2,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#0070c0")
                },
                new LineSeries() {
                    Title = JWSchedulerDataObject.ProgramUI.WeekendMeeting,
                    Values = weekend,
                    LineSmoothness = Tension,
                    PointGeometry = null,
                    Fill = Brushes.Transparent,
                    StrokeThickness = 2,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#ed7d31")
                },
            };

            // Animations are off so the single off-screen render captures points at their final
            // positions. Width and Height become the chart's ActualWidth and ActualHeight after
            // layout, which SaveToBytesArray uses as the pixel size.
            var CartesianChart = new CartesianChart() {
                DisableAnimations = true,
                Background = Brushes.White,
                Width = 740,
                Height = 320,
                Series = series,
                LegendLocation = LegendLocation.None,
                AxisX = new AxesCollection {
                    new Axis {
                        // Labels are tilted 20 degrees so that adjacent month labels fit.
                        // Separator Step 1 asks for a label at every point instead of letting
                        // LiveCharts skip some, and the zero stroke hides the vertical grid lines.
                        LabelsRotation = 20,
                        Labels = labels,
                        Position = AxisPosition.LeftBottom,
                        Foreground = (Brush)new BrushConverter().ConvertFrom("#666666"),
                        FontSize = 12,
                        Separator = new Separator {
                            StrokeThickness = 0,
                            Step = 1
                        }
                    }
                },
                AxisY = new AxesCollection {
                    new Axis {
                        // Only styling is set on the Y axis; its range is left for LiveCharts to
                        // fit to the data.
                        Foreground = (Brush)new BrushConverter().ConvertFrom("#666666"),
                        FontSize = 14,
                    }
                }
            };

            // The Viewbox gives the chart a parent so it can take part in a layout pass; nothing
            // displays it.
            var viewBox = new Viewbox {
                Child = CartesianChart
            };
            // The chart is never shown in a window, so WPF would not lay it out on its own.
            // Measuring and arranging by hand is what gives it a non-zero ActualWidth and
            // ActualHeight before rendering.
            viewBox.Measure(CartesianChart.RenderSize);
            viewBox.Arrange(new Rect(new Point(0, 0), CartesianChart.RenderSize));
            // Asks LiveCharts to rebuild its view and redraw now, with force set, so the series
            // and axes exist as visuals before the bitmap is taken.
            CartesianChart.Update(true, true);

            // A last layout pass settles the visuals the update just created, so their sizes and
            // positions are current when rendered.
            viewBox.UpdateLayout();

            // The chart itself, not the Viewbox, is rendered, so the Viewbox plays no part in the
            // image size.
            return SaveToBytesArray(CartesianChart);
        }

        /// <summary>
        /// Plots only the midweek average over a two-year span ending before September of the given
        /// year, as straight segments on a 730 by 480 chart with LiveCharts' default Y axis.
        /// </summary>
        public byte[] CreateMidweekMeetingAttendanceChart(OtherGroup selectedLanguageGroup, int year) {
            double Width = 730;
            double Height = 480;
            double MidweekMeetingAttendanceChartTicksAngle = 20;
            var midweek = new LiveCharts.ChartValues<double>();
            var labels = new List<string>();

            // For year Y the window runs from 1 September of Y-2 up to, but not including, 1
            // September of Y, which is 24 months. Sorting by date keeps the points and labels in
            // time order from left to right.
            var meetingAttendanceRecords =
                from x in JWSchedulerDataObject.MeetingAttendanceRecords
                where x.Date.Date >= new DateTime(year - 2, 9, 1) && x.Date.Date < new DateTime(year, 9, 1) && x.LanguageGroupID == (selectedLanguageGroup?.ID ?? -2)
                orderby x.Date
                select x;

            // One value and one label per record, in sorted order; a null average plots as 0 after
            // banker's rounding.
            foreach (var record in meetingAttendanceRecords) {
                midweek.Add(Math.Round(record.AverageMidweek ?? 0));
                labels.Add(record.Date.ToString("MMM-yy", JWSchedulerDataObject.CongregationLanguageCultureInfo));
            }

            // LineSmoothness 0 draws straight segments. PointGeometry is not cleared here, so
            // LiveCharts' default point markers stay visible, unlike in the overview chart.
            var series = new SeriesCollection() {
                new LineSeries() {
                    Title = JWSchedulerDataObject.ProgramUI.MidweekMeeting,
                    Values = midweek,
                    LineSmoothness = 0,
                    Fill = Brushes.Transparent,
                    StrokeThickness = 2,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#0070c0")
                }
            };

            // No AxisY is given, so LiveCharts supplies its own default Y axis.
            var CartesianChart = new CartesianChart() {
                DisableAnimations = true,
                Background = Brushes.White,
                Width = Width,
                Height = Height,
                Series = series,
                LegendLocation = LegendLocation.None,
                AxisX = new AxesCollection {
                    new Axis {
                        // Step 1 requests every one of the labels, and each is tilted by the
                        // 20-degree angle set above.
                        LabelsRotation = MidweekMeetingAttendanceChartTicksAngle,
                        Labels = labels,
                        Position = AxisPosition.LeftBottom,
                        Separator = new Separator { Step = 1 }
                    }
                }
            };

            // Same off-screen layout sequence as the other charts: a parent Viewbox, a manual
            // measure and arrange, a forced chart update and a final layout pass, all before
            // encoding.
            var viewBox = new Viewbox {
                Child = CartesianChart
            };
            viewBox.Measure(CartesianChart.RenderSize);
            viewBox.Arrange(new Rect(new Point(0, 0), CartesianChart.RenderSize));
            CartesianChart.Update(true, true);

            viewBox.UpdateLayout();

            return SaveToBytesArray(CartesianChart);
        }

        /// <summary>
        /// Weekend counterpart of CreateMidweekMeetingAttendanceChart, with the same 24-month
        /// window, ordering, size and axes, and the weekend average as its only series.
        /// </summary>
        public byte[] CreateWeekendMeetingAttendanceChart(OtherGroup selectedLanguageGroup, int year) {
            double Width = 730;
            double Height = 480;
            double WeekendMeetingAttendanceChartTicksAngle = 20;
            var weekend = new LiveCharts.ChartValues<double>();
            var labels = new List<string>();

            var meetingAttendanceRecords =
                from x in JWSchedulerDataObject.MeetingAttendanceRecords
                where x.Date.Date >= new DateTime(year - 2, 9, 1) && x.Date.Date < new DateTime(year, 9, 1) && x.LanguageGroupID == (selectedLanguageGroup?.ID ?? -2)
                orderby x.Date
                select x;

            foreach (var record in meetingAttendanceRecords) {
                // A null weekend average plots as 0 after rounding.
                weekend.Add(Math.Round(record.AverageWeekend ?? 0));
                labels.Add(record.Date.ToString("MMM-yy", JWSchedulerDataObject.CongregationLanguageCultureInfo));
            }

            var series = new SeriesCollection() {
                new LineSeries() {
                    Title = JWSchedulerDataObject.ProgramUI.WeekendMeeting,
                    Values = weekend,
                    LineSmoothness = 0,
                    Fill = Brushes.Transparent,
                    StrokeThickness = 2,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#ed7d31")
                },
            };

            var CartesianChart = new CartesianChart() {
                DisableAnimations = true,
                Background = Brushes.White,
                Width = Width,
                Height = Height,
                Series = series,
                LegendLocation = LegendLocation.None,
                AxisX = new AxesCollection {
                    new Axis {
                        LabelsRotation = WeekendMeetingAttendanceChartTicksAngle,
                        Labels = labels,
                        Position = AxisPosition.LeftBottom,
                        Separator = new Separator { Step = 1 }
                    }
                }
            };

            // Manual layout so the detached chart has a real size before SaveToBytesArray reads
            // it.
            var viewBox = new Viewbox {
                Child = CartesianChart
            };
            viewBox.Measure(CartesianChart.RenderSize);
            viewBox.Arrange(new Rect(new Point(0, 0), CartesianChart.RenderSize));
            CartesianChart.Update(true, true);

            viewBox.UpdateLayout();

            return SaveToBytesArray(CartesianChart);
        }

        /// <summary>
        /// Charts per-publisher monthly averages of placements, video showings, hours and return
        /// visits, plus the bible-study total, over thirteen months ending at endDate or the month
        /// before it. endDate should be the first of a month: every month in the loop keeps
        /// endDate's day, and reports are matched by exact date.
        /// </summary>
        public byte[] CreateFieldServicePublishersChart(DateTime endDate, bool largeSize = false) {
            double Width = 740;
            double Height = 340;
            double TicksAngle = 20;
            double Tension = 0.5;

            // largeSize true yields the smaller 650 by 280 image with horizontal labels; false
            // keeps 740 by 340 with labels tilted 20 degrees.
            if (largeSize) {
                Width = 650;
                Height = 280;
                TicksAngle = 0;
            }

            var placements = new LiveCharts.ChartValues<double>();
            var videoShowings = new LiveCharts.ChartValues<double>();
            var hours = new LiveCharts.ChartValues<double>();
            var returnVisits = new LiveCharts.ChartValues<double>();
            var bibleStudies = new LiveCharts.ChartValues<double>();
            var labels = new List<string>();

            // If the month containing endDate has no submitted report, the chart ends one month
            // earlier. For example, an endDate in June with no submitted June report moves to May;
            // this check runs only once, so a missing May report leaves May as an empty last slot.
            if (!JWSchedulerDataObject.CongregationFieldServiceReports.Any(x => x.Date.Date == new DateTime(endDate.Year, endDate.Month, 1) && x.Submitted)) {
                endDate = endDate.AddMonths(-1);
            }

            // Twelve months back plus the inclusive loop bound gives 13 monthly slots, so the
            // first and last labels name the same month a year apart.
            DateTime startDate = endDate.AddMonths(-12);

            for (var month = startDate; month <= endDate; month = month.AddMonths(1)) {
                // Only a submitted report dated exactly on this month's date counts; if several
                // match, the first in collection order is used.
                var record = JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == month.Date && x.Submitted);
                // The count check prevents division by zero; a month without a submitted report,
                // or with no publishers, goes to the NaN branch.
                if (record != null && record.PublishersCount > 0) {
                    // The cast forces floating-point division: 135 placements over 45 publishers
                    // gives 3.0, and 100 hours over 40 publishers gives 2.5 rather than 2.
                    placements.Add((double)record.PublishersPlacements / record.PublishersCount);
                    videoShowings.Add((double)record.PublishersVideoShowings / record.PublishersCount);
                    hours.Add((double)record.PublishersHours / record.PublishersCount);
                    returnVisits.Add((double)record.PublishersReturnVisits / record.PublishersCount);
                    // Bible studies are plotted as the month's total rather than divided per
                    // publisher, and the series is bound to the second Y axis.
                    bibleStudies.Add((double)record.PublishersBibleStudies);
                } else {
                    // Every series still gets a value for the month, so all five lists stay as
                    // long as labels; NaN marks the month as having no data, as distinct from a
                    // real zero.
                    placements.Add(double.NaN);
                    videoShowings.Add(double.NaN);
                    hours.Add(double.NaN);
                    returnVisits.Add(double.NaN);
                    bibleStudies.Add(double.NaN);
                }

                labels.Add(month.Date.ToString("MMM-yy", JWSchedulerDataObject.CongregationLanguageCultureInfo));
            }

            // The four per-publisher averages share the left axis (index 0); bible studies use the
            // right axis (index 1) and the thickest stroke.
            var series = new SeriesCollection() {
                new LineSeries() {
                    Values = placements,
                    ScalesYAt = 0,
                    LineSmoothness = Tension,
                    PointGeometry = null,
                    Fill = Brushes.Transparent,
                    StrokeThickness = 1,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#008000")
                },
                new LineSeries() {
                    Values = videoShowings,
                    ScalesYAt = 0,
                    LineSmoothness = Tension,
                    PointGeometry = null,
                    Fill = Brushes.Transparent,
                    StrokeThickness = 1,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#ed7d31")
                },
                new LineSeries() {
                    Values = hours,
                    ScalesYAt = 0,
                    LineSmoothness = Tension,
                    PointGeometry = null,
                    Fill = Brushes.Transparent,
                    StrokeThickness = 2,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#0070c0")
                },
                new LineSeries() {
                    Values = returnVisits,
                    ScalesYAt = 0,
                    LineSmoothness = Tension,
                    PointGeometry = null,
                    Fill = Brushes.Transparent,
                    StrokeThickness = 1,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#C00000")
                },
                new LineSeries() {
                    Values = bibleStudies,
                    ScalesYAt = 1,
                    LineSmoothness = Tension,
                    PointGeometry = null,
                    Fill = Brushes.Transparent,
                    StrokeThickness = 3,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#002060")
                }
            };

            // The legend is hidden, so the Y-axis titles are what name the measures in the image.
            var CartesianChart = new CartesianChart() {
                DisableAnimations = true,
                Background = Brushes.White,
                Width = Width,
                Height = Height,
                Series = series,
                LegendLocation = LegendLocation.None,
                AxisX = new AxesCollection {
                    new Axis {
                        LabelsRotation = TicksAngle,
                        Labels = labels,
                        Foreground = (Brush)new BrushConverter().ConvertFrom("#666666"),
                        FontSize = 12,
                        Separator = new Separator {
                            StrokeThickness = 0,
                            Step = 1
                        }
                    }
                },
                AxisY = new AxesCollection {
                    new Axis {
                        // The left title joins the localized names of the four measures on that
                        // axis with slashes, in the same order as their series.
                        Title = JWSchedulerDataObject.CongregationLanguageUI.Placements + " / " + JWSchedulerDataObject.CongregationLanguageUI.VideoShowings + " / " + JWSchedulerDataObject.CongregationLanguageUI.Hours + " / " + JWSchedulerDataObject.CongregationLanguageUI.ReturnVisitAbbreviation,
                        Foreground = (Brush)new BrushConverter().ConvertFrom("#666666"),
                        FontSize = 14,
                    },
                    new Axis {
                        Title = JWSchedulerDataObject.CongregationLanguageUI.BibleStudies + " (" + JWSchedulerDataObject.CongregationLanguageUI.Total + ")",
                        Foreground = (Brush)new BrushConverter().ConvertFrom("#000099"),
                        FontSize = 14,
                        Position = AxisPosition.RightTop,
                        MinValue = 35,
                        Separator = new Separator { StrokeThickness = 0 }
                    }
                }
            };

            // Same manual layout sequence as the other charts before encoding.
            var viewBox = new Viewbox {
                Child = CartesianChart
            };
            viewBox.Measure(CartesianChart.RenderSize);
            viewBox.Arrange(new Rect(new Point(0, 0), CartesianChart.RenderSize));
            CartesianChart.Update(true, true);

            viewBox.UpdateLayout();

            return SaveToBytesArray(CartesianChart);
        }

        /// <summary>
        /// Same thirteen-month layout as CreateFieldServicePublishersChart, computed from the
        /// auxiliary pioneer fields. The MinValue guard returns an empty array at once, so callers
        /// must handle a zero-length result; it also keeps AddMonths(-12) from going below the
        /// earliest representable date, where it would throw.
        /// </summary>
        public byte[] CreateFieldServiceAuxiliaryPioneersChart(DateTime endDate, bool largeSize = false) {
            if (endDate == DateTime.MinValue) return new byte[] { };
            double Width = 740;
            double Height = 340;
            double TicksAngle = 20;
            double Tension = 0.5;

            if (largeSize) {
                Width = 650;
                Height = 280;
                TicksAngle = 0;
            }

            var placements = new LiveCharts.ChartValues<double>();
            var videoShowings = new LiveCharts.ChartValues<double>();
            var hours = new LiveCharts.ChartValues<double>();
            var returnVisits = new LiveCharts.ChartValues<double>();
            var bibleStudies = new LiveCharts.ChartValues<double>();
            var labels = new List<string>();

            // Falls back one month when endDate's month has no submitted report, as in the
            // publishers chart.
            if (!JWSchedulerDataObject.CongregationFieldServiceReports.Any(x => x.Date.Date == new DateTime(endDate.Year, endDate.Month, 1) && x.Submitted)) {
                endDate = endDate.AddMonths(-1);
            }

            DateTime startDate = endDate.AddMonths(-12);

            for (var month = startDate; month <= endDate; month = month.AddMonths(1)) {
                var record = JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == month.Date && x.Submitted);
                // A month without a submitted report, or with no auxiliary pioneers, becomes NaN
                // in all five series.
                if (record != null && record.AuxiliaryPioneersCount > 0) {
                    placements.Add((double)record.AuxiliaryPioneersPlacements / record.AuxiliaryPioneersCount);
                    videoShowings.Add((double)record.AuxiliaryPioneersVideoShowings / record.AuxiliaryPioneersCount);
                    hours.Add((double)record.AuxiliaryPioneersHours / record.AuxiliaryPioneersCount);
                    returnVisits.Add((double)record.AuxiliaryPioneersReturnVisits / record.AuxiliaryPioneersCount);
                    // Total bible studies, not divided by the pioneer count.
                    bibleStudies.Add((double)record.AuxiliaryPioneersBibleStudies);
                } else {
                    placements.Add(double.NaN);
                    videoShowings.Add(double.NaN);
                    hours.Add(double.NaN);
                    returnVisits.Add(double.NaN);
                    bibleStudies.Add(double.NaN);
                }

                labels.Add(month.Date.ToString("MMM-yy", JWSchedulerDataObject.CongregationLanguageCultureInfo));
            }

            // Upper bound for the left axis. The fallback of 20 applies when every month is NaN,
            // since Max over a list that is all NaN returns NaN.
            double maxSecondaryAxesValue = 20;

            // Checking placements is enough, because every month that produced a placement value
            // also produced video-showing and return-visit values; Max ranks NaN below every
            // number, so all three maxima are then real numbers.
            if (placements.Any(x => !double.IsNaN(x))) {
                // Example: maxima of 4 placements, 6 video showings and 9 return visits leave 9
                // here, and the axis below then tops out at 9 × 1.3 = 11.7.
                maxSecondaryAxesValue = placements.Max();
                if (videoShowings.Max() > maxSecondaryAxesValue)
                    maxSecondaryAxesValue = videoShowings.Max();
                if (returnVisits.Max() > maxSecondaryAxesValue)
                    maxSecondaryAxesValue = returnVisits.Max();
            }

            // Unlike the publishers chart, hours move to the right axis with bible studies,
            // leaving placements, video showings and return visits on the left axis that
            // maxSecondaryAxesValue bounds.
            var series = new SeriesCollection() {
                new LineSeries() {
                    Values = placements,
                    ScalesYAt = 0,
                    LineSmoothness = Tension,
                    PointGeometry = null,
                    Fill = Brushes.Transparent,
                    StrokeThickness = 1,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#008000")
                },
                new LineSeries() {
                    Values = videoShowings,
                    ScalesYAt = 0,
                    LineSmoothness = Tension,
                    PointGeometry = null,
                    Fill = Brushes.Transparent,
                    StrokeThickness = 1,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#ed7d31")
                },
                new LineSeries() {
                    Values = hours,
                    ScalesYAt = 1,
                    LineSmoothness = Tension,
                    PointGeometry = null,
                    Fill = Brushes.Transparent,
                    StrokeThickness = 3,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#0070c0")
                },
                new LineSeries() {
                    Values = returnVisits,
                    ScalesYAt = 0,
                    LineSmoothness = Tension,
                    PointGeometry = null,
                    Fill = Brushes.Transparent,
                    StrokeThickness = 1,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#C00000")
                },
                new LineSeries() {
                    Values = bibleStudies,
                    ScalesYAt = 1,
                    LineSmoothness = Tension,
                    PointGeometry = null,
                    Fill = Brushes.Transparent,
                    StrokeThickness = 3,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#002060")
                }
            };

            var CartesianChart = new CartesianChart() {
                DisableAnimations = true,
                Background = Brushes.White,
                Width = Width,
                Height = Height,
                Series = series,
                LegendLocation = LegendLocation.None,
                AxisX = new AxesCollection {
                    new Axis {
                        LabelsRotation = TicksAngle,
                        Labels = labels,
                        Foreground = (Brush)new BrushConverter().ConvertFrom("#666666"),
                        FontSize = 12,
                        Separator = new Separator {
                            StrokeThickness = 0,
                            Step = 1
                        }
                    }
                },
                AxisY = new AxesCollection {
                    new Axis {
                        // Adds 30 percent headroom above the largest left-axis value so that the
                        // highest point sits below the top edge.
                        Title = JWSchedulerDataObject.CongregationLanguageUI.Placements + " / " + JWSchedulerDataObject.CongregationLanguageUI.VideoShowings + " / " + JWSchedulerDataObject.CongregationLanguageUI.ReturnVisitAbbreviation,
                        MaxValue = maxSecondaryAxesValue * 1.3,
                        Foreground = (Brush)new BrushConverter().ConvertFrom("#666666"),
                        FontSize = 14,
                    },
                    new Axis {
                        Title = JWSchedulerDataObject.CongregationLanguageUI.Hours + " / " + JWSchedulerDataObject.CongregationLanguageUI.BibleStudies + " (" + JWSchedulerDataObject.CongregationLanguageUI.Total + ")",
                        Foreground = (Brush)new BrushConverter().ConvertFrom("#000099"),
                        FontSize = 14,
                        Position = AxisPosition.RightTop,
                        MinValue = 35,
                        Separator = new Separator { StrokeThickness = 0 }
                    }
                }
            };

            // Lays out the detached chart before rendering, as every chart here does.
            var viewBox = new Viewbox {
                Child = CartesianChart
            };
            viewBox.Measure(CartesianChart.RenderSize);
            viewBox.Arrange(new Rect(new Point(0, 0), CartesianChart.RenderSize));
            CartesianChart.Update(true, true);

            viewBox.UpdateLayout();

            return SaveToBytesArray(CartesianChart);
        }

        /// <summary>
        /// Regular-pioneer version of CreateFieldServiceAuxiliaryPioneersChart, using the same
        /// window, month fallback, axis split, scaling and empty-array guard, and reading the
        /// RegularPioneers fields.
        /// </summary>
        public byte[] CreateFieldServiceRegularPioneersChart(DateTime endDate, bool largeSize = false) {
            if (endDate == DateTime.MinValue) return new byte[] { };
            double Width = 740;
            double Height = 340;
            double TicksAngle = 20;
            double Tension = 0.5;

            if (largeSize) {
                Width = 650;
                Height = 280;
                TicksAngle = 0;
            }

            var placements = new LiveCharts.ChartValues<double>();
            var videoShowings = new LiveCharts.ChartValues<double>();
            var hours = new LiveCharts.ChartValues<double>();
            var returnVisits = new LiveCharts.ChartValues<double>();
            var bibleStudies = new LiveCharts.ChartValues<double>();
            var labels = new List<string>();

            if (!JWSchedulerDataObject.CongregationFieldServiceReports.Any(x => x.Date.Date == new DateTime(endDate.Year, endDate.Month, 1) && x.Submitted)) {
                endDate = endDate.AddMonths(-1);
            }

            DateTime startDate = endDate.AddMonths(-12);

            for (var month = startDate; month <= endDate; month = month.AddMonths(1)) {
                var record = JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == month.Date && x.Submitted);
                // NaN for any month without a submitted report or with no regular pioneers;
                // otherwise averages per pioneer.
                if (record != null && record.RegularPioneersCount > 0) {
                    placements.Add((double)record.RegularPioneersPlacements / record.RegularPioneersCount);
                    videoShowings.Add((double)record.RegularPioneersVideoShowings / record.RegularPioneersCount);
                    hours.Add((double)record.RegularPioneersHours / record.RegularPioneersCount);
                    returnVisits.Add((double)record.RegularPioneersReturnVisits / record.RegularPioneersCount);
                    bibleStudies.Add((double)record.RegularPioneersBibleStudies);
                } else {
                    placements.Add(double.NaN);
                    videoShowings.Add(double.NaN);
                    hours.Add(double.NaN);
                    returnVisits.Add(double.NaN);
                    bibleStudies.Add(double.NaN);
                }

                labels.Add(month.Date.ToString("MMM-yy", JWSchedulerDataObject.CongregationLanguageCultureInfo));
            }

            // The fallback of 20 is used only when every month is NaN; otherwise the largest
            // placement, video-showing or return-visit value wins.
            double maxSecondaryAxesValue = 20;

            if (placements.Any(x => !double.IsNaN(x))) {
                maxSecondaryAxesValue = placements.Max();
                if (videoShowings.Max() > maxSecondaryAxesValue)
                    maxSecondaryAxesValue = videoShowings.Max();
                if (returnVisits.Max() > maxSecondaryAxesValue)
                    maxSecondaryAxesValue = returnVisits.Max();
            }

            var series = new SeriesCollection() {
                new LineSeries() {
                    Values = placements,
                    ScalesYAt = 0,
                    LineSmoothness = Tension,
                    PointGeometry = null,
                    Fill = Brushes.Transparent,
                    StrokeThickness = 1,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#008000")
                },
                new LineSeries() {
                    Values = videoShowings,
                    ScalesYAt = 0,
                    LineSmoothness = Tension,
                    PointGeometry = null,
                    Fill = Brushes.Transparent,
                    StrokeThickness = 1,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#ed7d31")
                },
                new LineSeries() {
                    Values = hours,
                    ScalesYAt = 1,
                    LineSmoothness = Tension,
                    PointGeometry = null,
                    Fill = Brushes.Transparent,
                    StrokeThickness = 3,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#0070c0")
                },
                new LineSeries() {
                    Values = returnVisits,
                    ScalesYAt = 0,
                    LineSmoothness = Tension,
                    PointGeometry = null,
                    Fill = Brushes.Transparent,
                    StrokeThickness = 1,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#C00000")
                },
                new LineSeries() {
                    Values = bibleStudies,
                    ScalesYAt = 1,
                    LineSmoothness = Tension,
                    PointGeometry = null,
                    Fill = Brushes.Transparent,
                    StrokeThickness = 3,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#002060")
                }
            };

            var CartesianChart = new CartesianChart() {
                DisableAnimations = true,
                Background = Brushes.White,
                Width = Width,
                Height = Height,
                Series = series,
                LegendLocation = LegendLocation.None,
                AxisX = new AxesCollection {
                    new Axis {
                        LabelsRotation = TicksAngle,
                        Labels = labels,
                        Foreground = (Brush)new BrushConverter().ConvertFrom("#666666"),
                        FontSize = 12,
                        Separator = new Separator {
                            StrokeThickness = 0,
                            Step = 1
                        }
                    }
                },
                AxisY = new AxesCollection {
                    new Axis {
                        // Left axis capped at 1.3 times that largest value.
                        Title = JWSchedulerDataObject.CongregationLanguageUI.Placements + " / " + JWSchedulerDataObject.CongregationLanguageUI.VideoShowings + " / " + JWSchedulerDataObject.CongregationLanguageUI.ReturnVisitAbbreviation,
                        MaxValue = maxSecondaryAxesValue * 1.3,
                        Foreground = (Brush)new BrushConverter().ConvertFrom("#666666"),
                        FontSize = 14,
                    },
                    new Axis {
                        Title = JWSchedulerDataObject.CongregationLanguageUI.Hours + " / " + JWSchedulerDataObject.CongregationLanguageUI.BibleStudies + " (" + JWSchedulerDataObject.CongregationLanguageUI.Total + ")",
                        Foreground = (Brush)new BrushConverter().ConvertFrom("#000099"),
                        FontSize = 14,
                        Position = AxisPosition.RightTop,
                        MinValue = 35,
                        Separator = new Separator { StrokeThickness = 0 }
                    }
                }
            };

            var viewBox = new Viewbox {
                Child = CartesianChart
            };
            viewBox.Measure(CartesianChart.RenderSize);
            viewBox.Arrange(new Rect(new Point(0, 0), CartesianChart.RenderSize));
            CartesianChart.Update(true, true);

            viewBox.UpdateLayout();

            return SaveToBytesArray(CartesianChart);
        }

        /// <summary>
        /// Totals version of the field-service charts: 740 by 380 by default, with the same month
        /// fallback, axis split and 1.3 headroom, and the left-axis bound taken directly from the
        /// three maxima.
        /// </summary>
        public byte[] CreateFieldServiceTotalChart(DateTime endDate, bool largeSize = false) {
            double Width = 740;
            double Height = 380;
            double TicksAngle = 20;
            double Tension = 0.5;

            if (largeSize) {
                Width = 650;
                Height = 280;
                TicksAngle = 0;
            }

            var placements = new LiveCharts.ChartValues<double>();
            var videoShowings = new LiveCharts.ChartValues<double>();
            var hours = new LiveCharts.ChartValues<double>();
            var returnVisits = new LiveCharts.ChartValues<double>();
            var bibleStudies = new LiveCharts.ChartValues<double>();
            var labels = new List<string>();

            if (!JWSchedulerDataObject.CongregationFieldServiceReports.Any(x => x.Date.Date == new DateTime(endDate.Year, endDate.Month, 1) && x.Submitted)) {
                endDate = endDate.AddMonths(-1);
            }

            DateTime startDate = endDate.AddMonths(-12);

            for (var month = startDate; month <= endDate; month = month.AddMonths(1)) {
                var record = JWSchedulerDataObject.CongregationFieldServiceReports.FirstOrDefault(x => x.Date.Date == month.Date && x.Submitted);
                // Averages are taken over TotalCount; a month with no submitted report, or with a
                // TotalCount of zero, becomes NaN.
                if (record != null && record.TotalCount > 0) {
                    placements.Add((double)record.TotalPlacements / record.TotalCount);
                    videoShowings.Add((double)record.TotalVideoShowings / record.TotalCount);
                    hours.Add((double)record.TotalHours / record.TotalCount);
                    returnVisits.Add((double)record.TotalReturnVisits / record.TotalCount);
                    bibleStudies.Add(record.TotalBibleStudies);
                } else {
                    placements.Add(double.NaN);
                    videoShowings.Add(double.NaN);
                    hours.Add(double.NaN);
                    returnVisits.Add(double.NaN);
                    bibleStudies.Add(double.NaN);
                }

                labels.Add(month.Date.ToString("MMM-yy", JWSchedulerDataObject.CongregationLanguageCultureInfo));
            }

            // The largest placement, video-showing or return-visit value sets the left axis; Max
            // ranks NaN months below every number, so they never win.
            double maxSecondaryAxesValue = placements.Max();
            if (videoShowings.Max() > maxSecondaryAxesValue)
                maxSecondaryAxesValue = videoShowings.Max();
            if (returnVisits.Max() > maxSecondaryAxesValue)
                maxSecondaryAxesValue = returnVisits.Max();

            var series = new SeriesCollection() {
                new LineSeries() {
                    Values = placements,
                    ScalesYAt = 0,
                    LineSmoothness = Tension,
                    PointGeometry = null,
                    Fill = Brushes.Transparent,
                    StrokeThickness = 1,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#008000")
                },
                new LineSeries() {
                    Values = videoShowings,
                    ScalesYAt = 0,
                    LineSmoothness = Tension,
                    PointGeometry = null,
                    Fill = Brushes.Transparent,
                    StrokeThickness = 1,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#ed7d31")
                },
                new LineSeries() {
                    Values = hours,
                    ScalesYAt = 1,
                    LineSmoothness = Tension,
                    PointGeometry = null,
                    Fill = Brushes.Transparent,
                    StrokeThickness = 3,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#0070c0")
                },
                new LineSeries() {
                    Values = returnVisits,
                    ScalesYAt = 0,
                    LineSmoothness = Tension,
                    PointGeometry = null,
                    Fill = Brushes.Transparent,
                    StrokeThickness = 1,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#C00000")
                },
                new LineSeries() {
                    Values = bibleStudies,
                    ScalesYAt = 1,
                    LineSmoothness = Tension,
                    PointGeometry = null,
                    Fill = Brushes.Transparent,
                    StrokeThickness = 3,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#002060")
                }
            };

            var CartesianChart = new CartesianChart() {
                DisableAnimations = true,
                Background = Brushes.White,
                Width = Width,
                Height = Height,
                Series = series,
                LegendLocation = LegendLocation.None,
                AxisX = new AxesCollection {
                    new Axis {
                        LabelsRotation = TicksAngle,
                        Labels = labels,
                        Foreground = (Brush)new BrushConverter().ConvertFrom("#666666"),
                        FontSize = 12,
                        Separator = new Separator {
                            StrokeThickness = 0,
                            Step = 1
                        }
                    }
                },
                AxisY = new AxesCollection {
                    new Axis {
                        // Left axis with 30 percent headroom: a largest value of 10 gives a top of
                        // 13.
                        Title = JWSchedulerDataObject.CongregationLanguageUI.Placements + " / " + JWSchedulerDataObject.CongregationLanguageUI.VideoShowings + " / " + JWSchedulerDataObject.CongregationLanguageUI.ReturnVisitAbbreviation,
                        MaxValue = maxSecondaryAxesValue * 1.3,
                        Foreground = (Brush)new BrushConverter().ConvertFrom("#666666"),
                        FontSize = 14,
                    },
                    new Axis {
                        Title = JWSchedulerDataObject.CongregationLanguageUI.Hours + " / " + JWSchedulerDataObject.CongregationLanguageUI.BibleStudies + " (" + JWSchedulerDataObject.CongregationLanguageUI.Total + ")",
                        Foreground = (Brush)new BrushConverter().ConvertFrom("#000099"),
                        FontSize = 14,
                        Position = AxisPosition.RightTop,
                        MinValue = 35,
                        Separator = new Separator { StrokeThickness = 0 }
                    }
                }
            };

            var viewBox = new Viewbox {
                Child = CartesianChart
            };
            viewBox.Measure(CartesianChart.RenderSize);
            viewBox.Arrange(new Rect(new Point(0, 0), CartesianChart.RenderSize));
            CartesianChart.Update(true, true);

            viewBox.UpdateLayout();

            return SaveToBytesArray(CartesianChart);
        }

        /// <summary>
        /// Charts one publisher's own monthly figures for a service year, one point per report.
        /// largeSize defaults to true, giving 700 by 460 with horizontal labels; false gives 420 by
        /// 280 with labels tilted 20 degrees.
        /// </summary>
        public byte[] CreatePublisherReportChart(int personID, int serviceYear, bool largeSize = true) {
            double Width = 420;
            double Height = 280;
            double TicksAngle = 20;

            if (largeSize) {
                Width = 700;
                Height = 460;
                TicksAngle = 0;
            }

            // Zero smoothness draws straight segments between the monthly points.
            double TensionConstant = 0;
            var placements = new LiveCharts.ChartValues<double>();
            var videoShowings = new LiveCharts.ChartValues<double>();
            var hours = new LiveCharts.ChartValues<double>();
            var returnVisits = new LiveCharts.ChartValues<double>();
            var bibleStudies = new LiveCharts.ChartValues<double>();
            // For serviceYear S the reports come from 1 September of S-1 up to, but not including,
            // 1 September of S: twelve months at most.
            var labels = new List<string>();

            // Reports are sorted oldest first, so the X axis runs forward in time from left to
            // right.
            var publisherReports = JWSchedulerDataObject.PublisherReports
                .Where(x => x.PersonID == personID && x.Date.Date >= new DateTime(serviceYear - 1, 9, 1) && x.Date.Date < new DateTime(serviceYear, 9, 1))
                .OrderBy(x => x.Date);
            // A month without a report gets no point and no label, so the X axis can skip months;
            // because the labels come from the reports themselves, they stay aligned with the
            // values.
            foreach (var publisherReport in publisherReports) {
                // GetValueOrDefault turns a null figure into 0, so an unreported field plots the
                // same as a reported zero.
                placements.Add((double)publisherReport.Placements.GetValueOrDefault());
                videoShowings.Add((double)publisherReport.VideoShowings.GetValueOrDefault());
                hours.Add((double)publisherReport.Hours.GetValueOrDefault());
                returnVisits.Add((double)publisherReport.ReturnVisits.GetValueOrDefault());
                bibleStudies.Add((double)publisherReport.BibleStudies.GetValueOrDefault());
                labels.Add(publisherReport.Date.ToString("MMM-yy", JWSchedulerDataObject.CongregationLanguageCultureInfo));
            }

            // Hours are the only series on the right axis (index 1); the other four share the
            // left. Titles are set because this chart shows a legend.
            var series = new SeriesCollection() {
                new LineSeries() {
                    Title = JWSchedulerDataObject.ProgramUI.Placements,
                    Values = placements,
                    ScalesYAt = 0,
                    LineSmoothness = TensionConstant,
                    Fill = Brushes.Transparent,
                    StrokeThickness = 1,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#0070c0")
                },
                new LineSeries() {
                    Title = JWSchedulerDataObject.ProgramUI.VideoShowings,
                    Values = videoShowings,
                    ScalesYAt = 0,
                    LineSmoothness = TensionConstant,
                    Fill = Brushes.Transparent,
                    StrokeThickness = 1,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#ed7d31")
                },
                new LineSeries() {
                    Title = JWSchedulerDataObject.ProgramUI.Hours,
                    Values = hours,
                    ScalesYAt = 1,
                    LineSmoothness = TensionConstant,
                    Fill = Brushes.Transparent,
                    StrokeThickness = 1,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#7030a0")
                },
                new LineSeries() {
                    Title = JWSchedulerDataObject.ProgramUI.ReturnVisits,
                    Values = returnVisits,
                    ScalesYAt = 0,
                    LineSmoothness = TensionConstant,
                    Fill = Brushes.Transparent,
                    StrokeThickness = 1,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#88001b")
                },
                new LineSeries() {
                    Title = JWSchedulerDataObject.ProgramUI.BibleStudies,
                    Values = bibleStudies,
                    ScalesYAt = 0,
                    LineSmoothness = TensionConstant,
                    Fill = Brushes.Transparent,
                    StrokeThickness = 1,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#006600")
                }
            };

            // One of the two charts in this class with a legend, here above the plot, so series
            // titles appear in the image.
            var CartesianChart = new CartesianChart() {
                DisableAnimations = true,
                Background = Brushes.White,
                Width = Width,
                Height = Height,
                Series = series,
                LegendLocation = LegendLocation.Top,
                AxisX = new AxesCollection {
                    new Axis {
                        // Step 1 shows a label for every report.
                        LabelsRotation = TicksAngle,
                        Labels = labels,
                        Separator = new Separator { Step = 1 },
                    }
                },
                AxisY = new AxesCollection
                {
                    new Axis{
                        // Both Y axes start at 0 rather than at an auto-fitted minimum.
                        MinValue = 0
                    },
                    new Axis{
                        Title = "Hours",
                        Foreground = (Brush)new BrushConverter().ConvertFrom("#7030a0"),
                        Position = AxisPosition.RightTop,
                        MinValue = 0,
                        Separator = new Separator { StrokeThickness = 0 }
                    }
                }

            };

            var viewBox = new Viewbox {
                Child = CartesianChart
            };
            viewBox.Measure(CartesianChart.RenderSize);
            viewBox.Arrange(new Rect(new Point(0, 0), CartesianChart.RenderSize));
            CartesianChart.Update(true, true);

            viewBox.UpdateLayout();

            return SaveToBytesArray(CartesianChart);
        }

        /// <summary>
        /// Charts territory work for the current month and the twelve before it: columns count
        /// assignments completed in each month, and a line shows the running percentage of distinct
        /// territories completed since the window began.
        /// </summary>
        public byte[] CreateTerritoryCoverageChart() {
            double Width = 730;
            double Height = 480;
            double TicksAngle = 20;
            double TensionConstant = 0;
            var territoriesWorked = new LiveCharts.ChartValues<double>();
            var assignmentPercentage = new LiveCharts.ChartValues<double>();
            var labels = new List<string>();
            // Starting from the first day of the month a year ago and stopping once past now gives
            // 13 monthly iterations, the last being the current month.
            var startDate = DateTime.Now.AddYears(-1);
            // Grows across iterations and is never cleared, which makes the percentage cumulative
            // over the window.
            var territoryIDs = new List<int>();
            for (var date = new DateTime(startDate.Year, startDate.Month, 1); date <= DateTime.Now; date = date.AddMonths(1)) {
                // Assignments completed within the month, from its first day up to the first day
                // of the next, compared on date only.
                foreach (var completedTerritory in JWSchedulerDataObject.TerritoryAssignments
                    .Where(x => x.DateCompleted.HasValue && x.DateCompleted.Value.Date >= date.Date && x.DateCompleted.Value.Date < date.AddMonths(1).Date)) {
                    // A territory completed more than once counts only once toward the percentage.
                    if (!territoryIDs.Contains(completedTerritory.TerritoryID)) {
                        territoryIDs.Add(completedTerritory.TerritoryID);
                    }
                }
                
                // Example: 12 distinct territories completed so far out of 48 gives 12 / 48 × 100
                // = 25. The double cast keeps the division from truncating to 0; with no
                // territories at all the result is NaN or infinity rather than an exception.
                assignmentPercentage.Add((double)territoryIDs.Count / JWSchedulerDataObject.Territories.Count * 100);
                // Counts completions in this month alone, repeats included, so it can differ from
                // the number of new territories added to the percentage.
                territoriesWorked.Add(JWSchedulerDataObject.TerritoryAssignments.Count(x => x.DateCompleted.HasValue && x.DateCompleted.Value.Date >= date.Date && x.DateCompleted.Value.Date < date.AddMonths(1).Date));


                // One label per month, in the congregation's culture, aligned with both series.
                labels.Add(date.Date.ToString("MMM-yy", JWSchedulerDataObject.CongregationLanguageCultureInfo));
            }

            // Completed counts are columns on the left axis; the cumulative percentage is a line
            // on the right axis.
            var series = new SeriesCollection() {
                new ColumnSeries() {
                    Title = JWSchedulerDataObject.ProgramUI.TerritoriesCompleted,
                    Values = territoriesWorked,
                    ScalesYAt = 0,
                    Fill = (Brush)new BrushConverter().ConvertFrom("#0070c0")
                },
                new LineSeries() {
                    Title = JWSchedulerDataObject.ProgramUI.PercentageCompleted,
                    Values = assignmentPercentage,
                    ScalesYAt = 1,
                    LineSmoothness = TensionConstant,
                    Fill = Brushes.Transparent,
                    StrokeThickness = 3,
                    Stroke = (Brush)new BrushConverter().ConvertFrom("#ed7d31")
                }
            };

            // The legend sits at the bottom so that both series titles appear in the image.
            var CartesianChart = new CartesianChart() {
                DisableAnimations = true,
                Background = Brushes.White,
                Width = Width,
                Height = Height,
                Series = series,
                LegendLocation = LegendLocation.Bottom,
                AxisX = new AxesCollection
                {
                    new Axis {
                        LabelsRotation = TicksAngle,
                        Labels = labels,
                        Position = AxisPosition.LeftBottom,
                        Separator = new Separator { Step = 1 }
                    }
                },
                AxisY = new AxesCollection
                {
					new Axis{
                        // The left axis starts at 0 and colors its title like the columns, so the
                        // two can be matched.
                        MinValue = 0,
                        Title = JWSchedulerDataObject.ProgramUI.TerritoriesCompleted,
                        Foreground = (Brush)new BrushConverter().ConvertFrom("#0070c0"),
                        Separator = new Separator {StrokeThickness = 0 }
					},
                    new Axis{
                        MinValue = 0,
                        MaxValue = 105,
                        Title = "%",
                        Foreground = (Brush)new BrushConverter().ConvertFrom("#ed7d31"),
                        Position = AxisPosition.RightTop,
                        Sections = new SectionsCollection
                        {
                            new AxisSection
                            {
                                // A section at 100 marks full coverage; the axis maximum of 105
                                // leaves room above it so the line is not drawn on the chart's
                                // edge.
                                Value = 100,
                                Fill = Brushes.Transparent,
                                StrokeThickness = 3,
                                Stroke = (Brush)new BrushConverter().ConvertFrom("#ed7d31")
                            }
                        }
                    }
                }
            };

            // Same manual layout sequence before encoding as every other chart.
            var viewBox = new Viewbox {
                Child = CartesianChart
            };
            viewBox.Measure(CartesianChart.RenderSize);
            viewBox.Arrange(new Rect(new Point(0, 0), CartesianChart.RenderSize));
            CartesianChart.Update(true, true);

            viewBox.UpdateLayout();
            return SaveToBytesArray(CartesianChart);
        }

        /// <summary>
        /// Renders an element that has already been laid out to PNG and returns the encoded bytes.
        /// ActualWidth and ActualHeight are truncated to whole pixels, so the element must have
        /// been measured and arranged first, as every Create method does.
        /// </summary>
        public byte[] SaveToBytesArray(FrameworkElement visual) {
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            // At 96 DPI one device-independent unit maps to one pixel, so a 740 by 320 chart
            // becomes a 740 by 320 pixel image. Pbgra32 is the pixel format RenderTargetBitmap
            // accepts.
            RenderTargetBitmap renderTargetBitmap = new RenderTargetBitmap(
                (int)visual.ActualWidth,
                (int)visual.ActualHeight,
                96, // DpiX
                96, // DpiY
                PixelFormats.Pbgra32);
            // Draws the element's current visual tree into the bitmap.
            renderTargetBitmap.Render(visual);
            // The PNG holds a single frame made from the rendered bitmap.
            encoder.Frames.Add(BitmapFrame.Create(renderTargetBitmap));
            // The stream is disposed on return; ToArray copies its contents into a new array, so
            // the returned bytes outlive the stream.
            using (MemoryStream memStream = new MemoryStream()) {
                encoder.Save(memStream);
                return memStream.ToArray();
            }
        }
    }
}
