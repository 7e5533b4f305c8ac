/*
 * Shows the meetings in a date range that starts as the current calendar month, and reloads them
 * on request or after a meeting's details are saved. The constructor sets the range, creates the
 * commands and calls Show once, so the list is filled when the tab opens. StartDate and EndDate
 * raise no change notification; a new range takes effect only through ShowCommand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Meetings tab: the meetings from StartDate to EndDate (both days whole), the current month first.
    /// </summary>
    public class MeetingsViewModel : ScreenViewModelBase
    {
        private readonly IMeetingsController controller;
        private List<MeetingDto> m_meetings;

        public MeetingsViewModel(IMeetingsController controller)
        {
            this.controller = controller;
            this.StartDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            // This gives the last day of the month: a start of 1 March plus one month is 1 April,
            // and minus one day is 31 March.
            this.EndDate = this.StartDate.AddMonths(1).AddDays(-1);
            this.ShowCommand = new RelayCommand(this.Show);
            this.OpenCommand = new RelayCommand(this.Open);
            this.Show();
        }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public List<MeetingDto> Meetings
        {
            get { return this.m_meetings; }
            private set { this.m_meetings = value; this.RaisePropertyChanged("Meetings"); }
        }

        public MeetingDto SelectedMeeting { get; set; }

        public RelayCommand ShowCommand { get; private set; }

        /// <summary>Opens the selected meeting's details; the list reloads when they are saved.</summary>
        public RelayCommand OpenCommand { get; private set; }

        private void Show()
        {
            // .Date drops any time of day, and the end moves to one second before the next
            // midnight. EndDate 31 March becomes 31 March 23:59:59, so meetings late on the last
            // day are included.
            this.Meetings = this.controller.GetMeetings(this.StartDate.Date, this.EndDate.Date.AddDays(1).AddSeconds(-1)).ToList();
        }

        private void Open()
        {
            // When ShowMeetingDetails returns false, the list stays as it is.
            if (this.SelectedMeeting != null && this.controller.ShowMeetingDetails(this.SelectedMeeting))
            {
                this.Show();
            }
        }
    }
}
