/*
 * Edits industry category groups and their categories in memory, then sends them to the tools
 * controller in one batch. The constructor reads every group and category and snapshots each row's
 * name and active flag. Added rows are marked A and are linked to their group by the in-memory
 * InternalID, not the database ID. Save marks loaded rows that differ from their snapshot as M,
 * filters the lists, hands them to the controller and closes the dialog.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Industry categories (dialog of the tools menu): the category groups and their categories, edited and added in
    /// the grids; Save hands the added (status A) and changed (M) rows to the controller.
    /// </summary>
    public class ToolsCatModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;
        /// <summary>
        /// Snapshot of each loaded row as "Name|Active", keyed by the DTO object itself. Save looks
        /// up every row not marked A, so each such row must have been loaded by the constructor.
        /// </summary>
        private readonly Dictionary<object, string> m_loaded = new Dictionary<object, string>();
        private ParentToolsDataDTO m_selectedGroup;

        public ToolsCatModel(IToolsController controller)
        {
            this.controller = controller;
            this.Title = "Industry Categories";
            this.Groups = new ObservableCollection<ParentToolsDataDTO>(controller.GetCatGroupsAll());
            this.Categories = new ObservableCollection<ChildToolsDataDTO>(controller.GetCatAll());
            foreach (ParentToolsDataDTO p in this.Groups)
            {
                this.m_loaded[p] = p.Name + "|" + p.Active;
            }
            foreach (ChildToolsDataDTO c in this.Categories)
            {
                this.m_loaded[c] = c.Name + "|" + c.Active;
            }
            this.NewName = "";
            this.AddGroupCommand = new RelayCommand(this.AddGroup);
            this.AddCategoryCommand = new RelayCommand(this.AddCategory);
            this.SaveCommand = new RelayCommand(this.Save);
            this.CloseCommand = new RelayCommand(() => this.controller.CloseToolsCatView());
        }

        public ObservableCollection<ParentToolsDataDTO> Groups { get; private set; }

        public ObservableCollection<ChildToolsDataDTO> Categories { get; private set; }

        public ParentToolsDataDTO SelectedGroup
        {
            get { return this.m_selectedGroup; }
            set
            {
                this.m_selectedGroup = value;
                this.RaisePropertyChanged("SelectedGroup");
                // GroupCategories is rebuilt on each read, so it has to be raised here for the
                // category grid to follow the selection.
                this.RaisePropertyChanged("GroupCategories");
            }
        }

        /// <summary>The categories of the selected group.</summary>
        public List<ChildToolsDataDTO> GroupCategories
        {
            get
            {
                // Categories are matched on InternalParentID, which a new group gets at once, so
                // categories added under a group with no database ID yet still show.
                return this.SelectedGroup == null ? new List<ChildToolsDataDTO>() : this.Categories.Where(p => p.InternalParentID == this.SelectedGroup.InternalID).ToList();
            }
        }

        /// <summary>The name of the group or category to add.</summary>
        public string NewName { get; set; }

        public RelayCommand AddGroupCommand { get; private set; }

        public RelayCommand AddCategoryCommand { get; private set; }

        public RelayCommand SaveCommand { get; private set; }

        public RelayCommand CloseCommand { get; private set; }

        private void AddGroup()
        {
            if (string.IsNullOrWhiteSpace(this.NewName))
            {
                return;
            }
            // The next internal ID is one past the largest in use: groups with 1, 2 and 5 give 6,
            // and an empty list gives 1. The database ID stays 0.
            int internal_id = this.Groups.Count == 0 ? 1 : this.Groups.Max(p => p.InternalID) + 1;
            ParentToolsDataDTO p = new ParentToolsDataDTO { ID = 0, InternalID = internal_id, Name = this.NewName.Trim(), Active = "Y", Status = "A" };
            this.Groups.Add(p);
            this.SelectedGroup = p;
        }

        private void AddCategory()
        {
            if (string.IsNullOrWhiteSpace(this.NewName) || this.SelectedGroup == null)
            {
                return;
            }
            // ParentID copies the group's database ID, which is 0 for a group added in this
            // dialog; InternalParentID is what keeps the link.
            this.Categories.Add(new ChildToolsDataDTO { ID = 0, ParentID = this.SelectedGroup.ID, InternalParentID = this.SelectedGroup.InternalID, Name = this.NewName.Trim(), Active = "Y", Status = "A" });
            this.RaisePropertyChanged("GroupCategories");
        }

        // changed rows are M; a group with added or changed categories goes too (as M if it was loaded)
        private void Save()
        {
            // Example: a group loaded as "Retail|Y" and switched to inactive reads "Retail|N". It
            // differs from its snapshot and becomes M; rows marked A are skipped and stay A.
            foreach (ParentToolsDataDTO p in this.Groups.Where(p => p.Status != "A" && this.m_loaded[p] != p.Name + "|" + p.Active))
            {
                p.Status = "M";
            }
            foreach (ChildToolsDataDTO c in this.Categories.Where(c => c.Status != "A" && this.m_loaded[c] != c.Name + "|" + c.Active))
            {
                c.Status = "M";
            }
            // A row still marked C after the marking above is one the dialog did not add or
            // change, and it is left out.
            List<ChildToolsDataDTO> cl = this.Categories.Where(c => c.Status != "C").ToList();
            // A C group is still kept when any kept category points to it by InternalID, so the
            // controller receives the parent of every category it saves.
            List<ParentToolsDataDTO> pl = this.Groups.Where(p => p.Status != "C" || cl.Any(c => c.InternalParentID == p.InternalID)).ToList();
            foreach (ParentToolsDataDTO p in pl.Where(p => p.Status == "C"))
            {
                p.Status = "M";
            }
            this.controller.UpdateCatData(pl, cl);
            this.controller.CloseToolsCatView();
        }
    }
}
