/*
 * Keeps one member's reports for a service year in an observable collection. It raises
 * PropertyChanged for PublisherReports whenever a report is added, replaced or changes one of its
 * own properties. One handler, created in the constructor, is attached to reports either in bulk
 * by LoadPublisherReports or one at a time by AddUpdatePublisherReport, and it re-raises each
 * change as PublisherReports. Reports appended by CreatePublisherReports are not attached until
 * LoadPublisherReports runs.
 */
using MicroMvvm;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace JW_Scheduler.Models
{
    public class PublisherRecordCard : ObservableObject
    {
        public PublisherRecordCard()
        {
            _publisherReportsChangedEventHandler = new PropertyChangedEventHandler(PublisherReportsChanged);
        }

        private readonly PropertyChangedEventHandler _publisherReportsChangedEventHandler;

        private int _memberID;
        private int _serviceYear = 0;

        /// <summary>
        /// Combines the two keys: member 7 in year 2024 gives "7-2024". Both setters announce ID
        /// because it depends on them.
        /// </summary>
        public string ID { get { return MemberID.ToString() + "-" + ServiceYear.ToString(); } }

        public int MemberID { get { return _memberID; } set { if (_memberID != value) { _memberID = value; RaisePropertyChanged("MemberID"); RaisePropertyChanged("ID"); } } }
        public int ServiceYear { get { return _serviceYear; } set { if (_serviceYear != value) { _serviceYear = value; RaisePropertyChanged("ServiceYear"); RaisePropertyChanged("ID"); } } }

        private ObservableCollection<PublisherReport> _publisherReports = new ObservableCollection<PublisherReport>();
        public ObservableCollection<PublisherReport> PublisherReports { get { return _publisherReports; } set { if (_publisherReports != value) { _publisherReports = value; RaisePropertyChanged("PublisherReports"); } } }

        public void CreatePublisherReports()
        {
            // Appends twelve monthly slots from September of the previous year through August. For
            // ServiceYear 2024 that is 2023-09-01 to 2024-08-01. ServiceYear must be at least 2,
            // because year 0 or below makes the DateTime constructor throw, and each call appends
            // again without checking for existing dates.
            PublisherReports.Add(new PublisherReport { Date = new DateTime(ServiceYear - 1, 9, 1) });
            PublisherReports.Add(new PublisherReport { Date = new DateTime(ServiceYear - 1, 10, 1) });
            PublisherReports.Add(new PublisherReport { Date = new DateTime(ServiceYear - 1, 11, 1) });
            PublisherReports.Add(new PublisherReport { Date = new DateTime(ServiceYear - 1, 12, 1) });
            PublisherReports.Add(new PublisherReport { Date = new DateTime(ServiceYear, 1, 1) });
            PublisherReports.Add(new PublisherReport { Date = new DateTime(ServiceYear, 2, 1) });
            PublisherReports.Add(new PublisherReport { Date = new DateTime(ServiceYear, 3, 1) });
            PublisherReports.Add(new PublisherReport { Date = new DateTime(ServiceYear, 4, 1) });
            PublisherReports.Add(new PublisherReport { Date = new DateTime(ServiceYear, 5, 1) });
            PublisherReports.Add(new PublisherReport { Date = new DateTime(ServiceYear, 6, 1) });
            PublisherReports.Add(new PublisherReport { Date = new DateTime(ServiceYear, 7, 1) });
            PublisherReports.Add(new PublisherReport { Date = new DateTime(ServiceYear, 8, 1) });
        }

        public void LoadPublisherReports()
        {
            // Calling this more than once attaches the handler again, so each later change is
            // re-raised once per call.
            foreach (var publisherReport in PublisherReports)
            {
                publisherReport.PropertyChanged += _publisherReportsChangedEventHandler;
            }
        }

        private void PublisherReportsChanged(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged("PublisherReports");
        }

        public void AddUpdatePublisherReport(PublisherReport publisherReport)
        {
            publisherReport.PropertyChanged += _publisherReportsChangedEventHandler;
            // Matches on Date alone. With no match, old is null, IndexOf yields -1, and the report
            // is appended instead of replacing one.
            var old = PublisherReports.FirstOrDefault(x => x.Date == publisherReport.Date);
            var oldIndex = PublisherReports.IndexOf(old);
            if (oldIndex != -1)
            {
                PublisherReports[oldIndex] = publisherReport;
            }
            else
            {
                PublisherReports.Add(publisherReport);
            }

            RaisePropertyChanged("PublisherReports");
        }
    }
}
