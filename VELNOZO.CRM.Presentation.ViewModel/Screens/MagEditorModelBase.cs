/*
 * Holds the year, publication and month pickers that the magazine editors share, and runs the
 * subclass's Load only once both a publication and a month are picked. The constructor gets the
 * mailing years from the controller, with the year to preselect as an out value, and the months.
 * It then assigns SelectedYear, whose setter fetches that year's publications, so the publication
 * list is filled before the screen shows. LoadCommand goes through LoadRows, which guards Load
 * with IsChosen, so Load can read SelectedPublication and SelectedMonth without null checks.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight.Command;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// What the magazine editors of the tools menu share: the year, publication and month whose releases they list.
    /// </summary>
    public abstract class MagEditorModelBase : ScreenViewModelBase
    {
        private readonly IToolsController controller;
        private int m_selectedYear;
        private List<MagReleasePubl> m_publications = new List<MagReleasePubl>();

        protected MagEditorModelBase(IToolsController controller, string title)
        {
            this.controller = controller;
            this.Title = title;
            int curr;
            // curr receives the year to preselect; it is applied through SelectedYear further
            // down.
            this.Years = controller.GetMailingYearList(out curr);
            this.Months = controller.GetAllMonths();
            this.ActiveOnly = true;
            // This goes through the setter, not m_selectedYear, so Publications is loaded for the
            // starting year; assigning the field directly would leave the list empty.
            this.SelectedYear = curr;
            this.LoadCommand = new RelayCommand(this.LoadRows);
        }

        protected IToolsController Controller
        {
            get { return this.controller; }
        }

        public List<int> Years { get; private set; }

        public int SelectedYear
        {
            get { return this.m_selectedYear; }
            set
            {
                this.m_selectedYear = value;
                // A new year replaces the publication list. SelectedPublication keeps its old
                // value and no change is raised for it.
                this.Publications = this.controller.GetPublicationMagList(value);
                this.RaisePropertyChanged("SelectedYear");
            }
        }

        public List<MagReleasePubl> Publications
        {
            get { return this.m_publications; }
            set
            {
                this.m_publications = value;
                this.RaisePropertyChanged("Publications");
            }
        }

        public MagReleasePubl SelectedPublication { get; set; }

        public List<month> Months { get; private set; }

        public month SelectedMonth { get; set; }

        public bool ActiveOnly { get; set; }

        public RelayCommand LoadCommand { get; private set; }

        protected bool IsChosen
        {
            // The year always has a value, so only the publication and the month decide whether a
            // load can run.
            get { return this.SelectedPublication != null && this.SelectedMonth != null; }
        }

        private void LoadRows()
        {
            // When either one is missing, the command does nothing and gives no message.
            if (this.IsChosen)
            {
                this.Load();
            }
        }

        /// <summary>Lists the releases of the chosen year, publication and month.</summary>
        protected abstract void Load();
    }
}
