/*
 * Lists, 100 per page, the clients matching a coordinator, digital coordinator, stage, status and
 * text filter, and moves the checked ones to the chosen candidate. The lookups come from the tools
 * controller once at construction, each selector starting on its first entry. Load reads the total
 * count first, clamps the requested page into range, then reads that page. Reassign writes the
 * candidate to the checked rows and reloads the same page, so the count and rows reflect the
 * change.
 */
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Reassign coordinators (dialog of the tools menu): the clients of a coordinator, page by page; the checked ones get
    /// the chosen coordinator (or digital coordinator), written to the reassign history.
    /// </summary>
    public class ReassignCoordsModel : ScreenViewModelBase
    {
        private const int PageSize = 100;
        private readonly IToolsController controller;
        private List<CoordsDTO> m_rows = new List<CoordsDTO>();
        /// <summary>
        /// Pages are numbered from 1; Load keeps this within 1 and the page count.
        /// </summary>
        private int m_pageNum = 1;
        private int m_total;

        public ReassignCoordsModel(IToolsController controller)
        {
            this.controller = controller;
            this.Title = "Reassign Coordinators";
            // Both coordinator selectors are filled by the same controller call, made once for
            // each.
            this.Coords = controller.GetExistingsCoords();
            this.DigCoords = controller.GetExistingsCoords();
            // The candidates are derived from the existing coordinators just read, so Coords must
            // be set first.
            this.Candidates = controller.GetCoordsCandidates(this.Coords);
            this.Stages = controller.GetStages();
            this.Statuses = controller.GetStatuses();
            this.SelectedCoord = this.Coords.FirstOrDefault();
            this.SelectedDigCoord = this.DigCoords.FirstOrDefault();
            this.SelectedStage = this.Stages.FirstOrDefault();
            this.SelectedStatus = this.Statuses.FirstOrDefault();
            this.Filter = "";
            this.SearchCommand = new RelayCommand(() => this.Load(1));
            // Prev and Next may ask for a page outside the range; Load clamps it, so Prev on page
            // 1 reloads page 1.
            this.PrevCommand = new RelayCommand(() => this.Load(this.m_pageNum - 1));
            this.NextCommand = new RelayCommand(() => this.Load(this.m_pageNum + 1));
            this.ReassignCommand = new RelayCommand(() => this.Reassign(false));
            this.ReassignDigCommand = new RelayCommand(() => this.Reassign(true));
            this.HistoryCommand = new RelayCommand(() => this.controller.ViewReassignHistory());
        }

        public List<RepsDTO> Coords { get; private set; }

        public RepsDTO SelectedCoord { get; set; }

        public List<RepsDTO> DigCoords { get; private set; }

        public RepsDTO SelectedDigCoord { get; set; }

        public List<StagesDto> Stages { get; private set; }

        public StagesDto SelectedStage { get; set; }

        public List<StatusesDTO> Statuses { get; private set; }

        public StatusesDTO SelectedStatus { get; set; }

        public string Filter { get; set; }

        /// <summary>The coordinator the checked clients get.</summary>
        public List<RepsDTO> Candidates { get; private set; }

        public RepsDTO SelectedCandidate { get; set; }

        public List<CoordsDTO> Rows
        {
            get { return this.m_rows; }
            set
            {
                this.m_rows = value;
                this.RaisePropertyChanged("Rows");
            }
        }

        public string PageText
        {
            // The page count is the ceiling of total over 100, at least 1: 250 clients give (250 +
            // 99) / 100 = 3 pages, and 0 clients give page 1 of 1.
            get { return "Page " + this.m_pageNum + " of " + System.Math.Max(1, (this.m_total + PageSize - 1) / PageSize) + " (" + this.m_total + " clients)"; }
        }

        public RelayCommand SearchCommand { get; private set; }

        public RelayCommand PrevCommand { get; private set; }

        public RelayCommand NextCommand { get; private set; }

        public RelayCommand ReassignCommand { get; private set; }

        public RelayCommand ReassignDigCommand { get; private set; }

        public RelayCommand HistoryCommand { get; private set; }

        private void Load(int pageNum)
        {
            // A missing selection is sent as -1 for either coordinator, an empty key for the stage
            // and 0 for the status.
            int coord_id = this.SelectedCoord == null ? -1 : this.SelectedCoord.ID;
            int dig_coord_id = this.SelectedDigCoord == null ? -1 : this.SelectedDigCoord.ID;
            string stage_key = this.SelectedStage == null ? "" : this.SelectedStage.Key;
            int c_status = this.SelectedStatus == null ? 0 : this.SelectedStatus.ID;
            // The total is read before the rows because the clamp needs the page count; both calls
            // get the same filter values.
            this.m_total = this.controller.GetTotalResultCountOfCoordsData(coord_id, stage_key, this.Filter, c_status, dig_coord_id);
            int pages = System.Math.Max(1, (this.m_total + PageSize - 1) / PageSize);
            // With 3 pages, a request for page 4 loads page 3 and a request for page 0 loads page
            // 1.
            this.m_pageNum = System.Math.Min(System.Math.Max(pageNum, 1), pages);
            this.Rows = this.controller.GetCoordsData(coord_id, stage_key, this.Filter, c_status, dig_coord_id, this.m_pageNum, PageSize);
            // PageText has no setter, so its change is announced here after the page number and
            // total are updated.
            this.RaisePropertyChanged("PageText");
        }

        private void Reassign(bool digital)
        {
            // Only checked rows of the current page count; with no candidate or nothing checked,
            // nothing is written.
            List<CoordsDTO> l = this.Rows.Where(p => p.IsChecked).ToList();
            if (this.SelectedCandidate == null || l.Count == 0)
            {
                return;
            }
            // The row IDs reach the controller as one comma-separated string, e.g. rows 12, 15 and
            // 40 give "12,15,40".
            string sh_ids = string.Join(",", l.Select(p => p.ID));
            if (digital)
            {
                // <Clear Coordinator> (-999) clears the name too
                this.controller.UpdateDigCoordsInSH(sh_ids, this.SelectedCandidate.ID, this.SelectedCandidate.ID == -999 ? "" : this.SelectedCandidate.FName);
            }
            else
            {
                // The ordinary path also records the moved rows and the candidate in the reassign
                // history; the digital path makes no history call here.
                this.controller.UpdateCoordsInSH(sh_ids, this.SelectedCandidate.ID);
                this.controller.saveReassignHistory(l, this.SelectedCandidate);
            }
            // Reloading recomputes the total, so if moved rows no longer match the filter the page
            // count can drop and the current page is clamped again.
            this.Load(this.m_pageNum);
        }
    }
}
