using GalaSoft.MvvmLight.Command;
using System.Collections.ObjectModel;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Domain;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Page requests tab (tools menu): the page request rows.
    /// </summary>
    public class PageRequestViewModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;

        public PageRequestViewModel(IToolsController controller)
        {
            this.controller = controller;
            this.Title = "Page Requests";
            this.SaveCommand = new RelayCommand(() => this.controller.SaveData());
        }

        /// <summary>Saves the edited rows (the tools controller saves the data service).</summary>
        public RelayCommand SaveCommand { get; private set; }

        private ObservableCollection<pagerequest> m_dataGridList;

        public ObservableCollection<pagerequest> DataGridList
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
