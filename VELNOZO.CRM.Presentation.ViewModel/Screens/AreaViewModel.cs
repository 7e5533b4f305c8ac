using GalaSoft.MvvmLight.Command;
using System.Collections.ObjectModel;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Domain;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Areas tab (tools menu): the area rows.
    /// </summary>
    public class AreaViewModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;

        public AreaViewModel(IToolsController controller)
        {
            this.controller = controller;
            this.Title = "Areas";
            this.SaveCommand = new RelayCommand(() => this.controller.SaveData());
        }

        /// <summary>Saves the edited rows (the tools controller saves the data service).</summary>
        public RelayCommand SaveCommand { get; private set; }

        private ObservableCollection<area> m_dataGridList;

        public ObservableCollection<area> DataGridList
        {
            get { return this.m_dataGridList; }
            set
            {
                this.m_dataGridList = value;
                this.RaisePropertyChanged("DataGridList");
            }
        }
    }
}
