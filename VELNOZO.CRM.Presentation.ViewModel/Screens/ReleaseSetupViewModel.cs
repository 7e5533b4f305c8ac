/*
 * Builds a release schedule for a year, mailing group, publication, its checked areas and a month
 * range, for the grid to show and the controller to finish. All mailing groups are read once and
 * filtered in memory whenever SelectedYear changes; choosing a publication reads its areas from
 * the controller. Generate makes one release for each checked area and month in range and replaces
 * Schedule. Finish hands that collection to the controller; Cancel passes null and false.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Release schedule wizard: year, the year's mailing group, publication, its areas and the months; the generated releases are added on Finish.
    /// </summary>
    public class ReleaseSetupViewModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;
        private publication m_selectedPublication;
        private List<area> m_areas = new List<area>();
        private ObservableCollection<releaseschedule> m_schedule;
        private mailingyear m_selectedYear;
        /// <summary>
        /// Every mailing group, kept so a change of year filters in memory instead of calling the
        /// controller again.
        /// </summary>
        private List<mailinggroup> m_allGroups;
        private List<mailinggroup> m_mailingGroups = new List<mailinggroup>();

        public ReleaseSetupViewModel(IToolsController controller)
        {
            this.controller = controller;
            this.Title = "Release Setup";
            this.m_allGroups = controller.GetAllMailingGroups();
            this.MailingYears = controller.GetAllMailingYears();
            // m_allGroups must be filled before this line, since the SelectedYear setter filters
            // it; with no year marked Curr = "Y" the value is null and the group list is empty.
            this.SelectedYear = this.MailingYears.FirstOrDefault(p => p.Curr == "Y");
            this.Publications = controller.GetAllPublications();
            this.Months = controller.GetAllMonths();
            this.GenerateCommand = new RelayCommand(this.Generate);
            // Finish passes Schedule as it stands, including grid edits, or null if Generate has
            // not run.
            this.FinishCommand = new RelayCommand(() => this.controller.FinishReleaseWizard(this.Schedule, true));
            this.CancelCommand = new RelayCommand(() => this.controller.FinishReleaseWizard(null, false));
        }

        public List<mailingyear> MailingYears { get; private set; }

        public mailingyear SelectedYear
        {
            get { return this.m_selectedYear; }
            set
            {
                this.m_selectedYear = value;
                // Groups match on the year number, mailingYear against the year's mailingYear1;
                // SelectedMailingGroup is not reset here.
                this.MailingGroups = value == null ? new List<mailinggroup>() : this.m_allGroups.Where(p => p.mailingYear == value.mailingYear1).ToList();
                this.RaisePropertyChanged("SelectedYear");
            }
        }

        /// <summary>The mailing groups of the year: Production lists the releases by group.</summary>
        public List<mailinggroup> MailingGroups
        {
            get { return this.m_mailingGroups; }
            set
            {
                this.m_mailingGroups = value;
                this.RaisePropertyChanged("MailingGroups");
            }
        }

        public mailinggroup SelectedMailingGroup { get; set; }

        public List<publication> Publications { get; private set; }

        public publication SelectedPublication
        {
            get { return this.m_selectedPublication; }
            set
            {
                this.m_selectedPublication = value;
                // A new publication replaces the area list, so checks made on the previous areas
                // are gone.
                this.Areas = value == null ? new List<area>() : this.controller.GetAreaByPublication(value.id);
                this.RaisePropertyChanged("SelectedPublication");
            }
        }

        /// <summary>The areas of the publication; the checked ones (IsSelected) get releases.</summary>
        public List<area> Areas
        {
            get { return this.m_areas; }
            set
            {
                this.m_areas = value;
                this.RaisePropertyChanged("Areas");
            }
        }

        public List<month> Months { get; private set; }

        public month StartMonth { get; set; }

        public month EndMonth { get; set; }

        public ObservableCollection<releaseschedule> Schedule
        {
            get { return this.m_schedule; }
            set
            {
                this.m_schedule = value;
                this.RaisePropertyChanged("Schedule");
            }
        }

        public RelayCommand GenerateCommand { get; private set; }

        public RelayCommand FinishCommand { get; private set; }

        public RelayCommand CancelCommand { get; private set; }

        // one release a checked area and month of the range (editable in the grid before Finish)
        private void Generate()
        {
            // Any missing choice leaves Schedule unchanged; checked areas are not required, and
            // with none checked Generate yields an empty schedule.
            if (this.SelectedYear == null || this.SelectedMailingGroup == null || this.SelectedPublication == null || this.StartMonth == null || this.EndMonth == null)
            {
                return;
            }
            int year = this.SelectedYear.mailingYear1;
            var schedule = new ObservableCollection<releaseschedule>();
            foreach (area a in this.Areas.Where(p => p.IsSelected))
            {
                // Months from the start number to the end number inclusive, ascending; if the
                // start is after the end none match. For example, start 3 and end 5 with 2 checked
                // areas give 6 releases, grouped area by area.
                foreach (month m in this.Months.Where(p => p.monthNum >= this.StartMonth.monthNum && p.monthNum <= this.EndMonth.monthNum).OrderBy(p => p.monthNum))
                {
                    releaseschedule rs = new releaseschedule();
                    rs.mailingYear = year;
                    rs.mailingGroup = this.SelectedMailingGroup.mailingGroupId;
                    rs.publication_id = this.SelectedPublication.id;
                    rs.area_id = a.id;
                    rs.release_month_num = m.monthNum;
                    rs.release_month = m.monthName;
                    // The day is left empty and the mailing number is the month number as text.
                    rs.release_day = "";
                    rs.mailingnum = m.monthNum.ToString();
                    // The display code joins the area short code, month short name and year with
                    // no separators.
                    rs.displaycode = a.shortcode + m.monthShortName + year.ToString();
                    // An area with no circulation value gets 0.
                    rs.circulation = a.circulation ?? 0;
                    rs.active = "Y";
                    rs.archive = 0;
                    schedule.Add(rs);
                }
            }
            // A new collection is assigned so the grid rebinds; the previous schedule and any
            // edits to it are replaced.
            this.Schedule = schedule;
        }
    }
}
