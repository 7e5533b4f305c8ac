/*
 * Edits company preset lists in memory and writes the whole set back on Save. The constructor
 * resolves the current user's id and fetches the presets with OnlyMe true; toggling OnlyMe fetches
 * them again and drops unsaved edits. SearchCommand fills Companies from the Filter text. Add puts
 * each checked company of the latest search into the list named by ListName, reusing an existing
 * list's id and owner or taking the next id. Remove and Add touch only the local collection; Save
 * sends it all with the user id and the OnlyMe flag, then closes the dialog.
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
    /// Company presets (dialog of the tools menu): named lists of client companies, the user's own (only me) or shared too.
    /// </summary>
    public class PresetCompniesModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;
        private readonly int m_user_id;
        private bool m_onlyMe = true;
        /// <summary>
        /// Starts empty, so Add finds no checked company until a search has run.
        /// </summary>
        private List<CompaniesForPresetDTO> m_companies = new List<CompaniesForPresetDTO>();

        public PresetCompniesModel(IToolsController controller)
        {
            this.controller = controller;
            this.Title = "Company Presets";
            this.m_user_id = controller.GetCurrentUserProfile().UserDetails.id;
            this.Presets = new ObservableCollection<PresetCompaniesDTO>(controller.GetPresetCompaniesData(this.m_user_id, this.m_onlyMe));
            // Filter starts as "", so the first search is sent with an empty string.
            this.Filter = "";
            // A null Filter is sent as "". Each search replaces Companies, so checks made in an
            // earlier result are lost.
            this.SearchCommand = new RelayCommand(() => this.Companies = this.controller.GetCompaniesForPreset(this.Filter ?? ""));
            this.AddCommand = new RelayCommand(this.Add);
            // With no preset selected, Remove is given null and the collection stays unchanged.
            this.RemoveCommand = new RelayCommand(() => this.Presets.Remove(this.SelectedPreset));
            this.SaveCommand = new RelayCommand(this.Save);
            this.CloseCommand = new RelayCommand(() => this.controller.ClosePresetCompanies());
        }

        public bool OnlyMe
        {
            get { return this.m_onlyMe; }
            set
            {
                this.m_onlyMe = value;
                // A new collection is built and then announced through the Presets notification
                // below; unsaved Add and Remove changes are lost.
                this.Presets = new ObservableCollection<PresetCompaniesDTO>(this.controller.GetPresetCompaniesData(this.m_user_id, value));
                this.RaisePropertyChanged("OnlyMe");
                this.RaisePropertyChanged("Presets");
            }
        }

        public ObservableCollection<PresetCompaniesDTO> Presets { get; private set; }

        public PresetCompaniesDTO SelectedPreset { get; set; }

        /// <summary>The list the checked companies are added to (a new name makes a new list).</summary>
        public string ListName { get; set; }

        public string Filter { get; set; }

        public List<CompaniesForPresetDTO> Companies
        {
            get { return this.m_companies; }
            set
            {
                this.m_companies = value;
                this.RaisePropertyChanged("Companies");
            }
        }

        public RelayCommand SearchCommand { get; private set; }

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
            // Names are compared exactly after trimming, including case.
            PresetCompaniesDTO same = this.Presets.FirstOrDefault(p => p.ListName == name);
            // An existing name keeps its ListID. Otherwise the id is the largest loaded ListID
            // plus one, for example 2 and 5 give 6, and an empty collection gives 1.
            int list_id = same != null ? same.ListID : (this.Presets.Count == 0 ? 1 : this.Presets.Max(p => p.ListID) + 1);
            // An existing list keeps its owner. A new one gets the current user under OnlyMe,
            // otherwise -1.
            int user_id = same != null ? same.UserID : (this.OnlyMe ? this.m_user_id : -1);
            foreach (CompaniesForPresetDTO c in this.Companies.Where(p => p.IsChecked))
            {
                // Companies already in that list are skipped, so there are no duplicate rows per
                // list.
                if (!this.Presets.Any(p => p.ListID == list_id && p.CompanyID == c.ID))
                {
                    this.Presets.Add(new PresetCompaniesDTO { UserID = user_id, ListID = list_id, ListName = name, CompanyID = c.ID, CompanyName = c.Name, CompanyAddr = c.Addr });
                }
            }
        }

        private void Save()
        {
            // The full collection is sent, not only the changes, along with the OnlyMe flag it was
            // loaded under.
            this.controller.SavePresetCompanies(this.m_user_id, this.Presets.ToList(), this.OnlyMe);
            this.controller.ClosePresetCompanies();
        }
    }
}
