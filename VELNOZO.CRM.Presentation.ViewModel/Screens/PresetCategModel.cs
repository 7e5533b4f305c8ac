/*
 * Edits category preset lists in memory and writes the whole set back on Save. The constructor
 * resolves the current user's id, loads the category groups and fetches the presets with OnlyMe
 * true. Toggling OnlyMe fetches Presets again, which drops any edits not yet saved. Picking a
 * group loads its categories. Add puts each checked category into the list named by ListName,
 * reusing that list's id and owner when the name exists, or taking the next id otherwise. Add and
 * Remove change only the local collection; Save sends all of it together with the user id and the
 * OnlyMe flag, then closes the dialog.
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
    /// Category presets (dialog of the tools menu): named lists of categories, the user's own (only me) or shared too.
    /// </summary>
    public class PresetCategModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;
        private readonly int m_user_id;
        /// <summary>
        /// Starts true, so the first fetch passes onlyMe true.
        /// </summary>
        private bool m_onlyMe = true;
        private CategoryGroupDTO m_selectedGroup;
        private List<CategsDTO> m_categories = new List<CategsDTO>();

        public PresetCategModel(IToolsController controller)
        {
            this.controller = controller;
            this.Title = "Category Presets";
            this.m_user_id = controller.GetCurrentUserProfile().UserDetails.id;
            this.Groups = controller.GetGategGroupList();
            this.Presets = new ObservableCollection<PresetDataDTO>(controller.GetPresetData(this.m_user_id, this.m_onlyMe));
            this.AddCommand = new RelayCommand(this.Add);
            // With no preset selected, Remove is given null, finds nothing and leaves the
            // collection unchanged.
            this.RemoveCommand = new RelayCommand(() => this.Presets.Remove(this.SelectedPreset));
            this.SaveCommand = new RelayCommand(this.Save);
            this.CloseCommand = new RelayCommand(() => this.controller.ClosePresetCategs());
        }

        public bool OnlyMe
        {
            get { return this.m_onlyMe; }
            set
            {
                this.m_onlyMe = value;
                // A new collection replaces the old one rather than its contents, so the Presets
                // notification below is what makes the grid rebind. Unsaved Add and Remove changes
                // are lost.
                this.Presets = new ObservableCollection<PresetDataDTO>(this.controller.GetPresetData(this.m_user_id, value));
                this.RaisePropertyChanged("OnlyMe");
                this.RaisePropertyChanged("Presets");
            }
        }

        public ObservableCollection<PresetDataDTO> Presets { get; private set; }

        public PresetDataDTO SelectedPreset { get; set; }

        /// <summary>The list the checked categories are added to (a new name makes a new list).</summary>
        public string ListName { get; set; }

        public List<CategoryGroupDTO> Groups { get; private set; }

        public CategoryGroupDTO SelectedGroup
        {
            get { return this.m_selectedGroup; }
            set
            {
                this.m_selectedGroup = value;
                // The categories are replaced, so checks made under the previous group are lost.
                this.Categories = this.controller.GetCategories(value);
                this.RaisePropertyChanged("SelectedGroup");
            }
        }

        public List<CategsDTO> Categories
        {
            get { return this.m_categories; }
            set
            {
                this.m_categories = value;
                this.RaisePropertyChanged("Categories");
            }
        }

        public RelayCommand AddCommand { get; private set; }

        public RelayCommand RemoveCommand { get; private set; }

        public RelayCommand SaveCommand { get; private set; }

        public RelayCommand CloseCommand { get; private set; }

        private void Add()
        {
            if (string.IsNullOrWhiteSpace(this.ListName))
            {
                return;
            }
            string name = this.ListName.Trim();
            // Names are compared exactly after trimming, so "News" and "news" make two lists.
            PresetDataDTO same = this.Presets.FirstOrDefault(p => p.ListName == name);
            // An existing name keeps its ListID. Otherwise the id is the largest loaded ListID
            // plus one, so lists 1 and 3 give 4, and an empty collection gives 1. Only the presets
            // currently loaded are considered.
            int list_id = same != null ? same.ListID : (this.Presets.Count == 0 ? 1 : this.Presets.Max(p => p.ListID) + 1);
            // An existing list keeps its owner. A new one gets the current user under OnlyMe,
            // otherwise -1.
            int user_id = same != null ? same.UserID : (this.OnlyMe ? this.m_user_id : -1);
            foreach (CategsDTO c in this.Categories.Where(p => p.IsChecket))
            {
                // Categories already in that list are skipped, so adding the same ones twice makes
                // no duplicates.
                if (!this.Presets.Any(p => p.ListID == list_id && p.CategID == c.ID))
                {
                    this.Presets.Add(new PresetDataDTO { UserID = user_id, ListID = list_id, ListName = name, CategID = c.ID, CategName = c.Name });
                }
            }
        }

        private void Save()
        {
            // The full collection is sent, not only the changes, along with the OnlyMe flag it was
            // loaded under.
            this.controller.SavePresetsCategs(this.m_user_id, this.Presets.ToList(), this.OnlyMe);
            this.controller.ClosePresetCategs();
        }
    }
}
