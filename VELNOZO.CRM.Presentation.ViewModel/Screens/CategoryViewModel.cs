using GalaSoft.MvvmLight.Command;
using System.Collections.ObjectModel;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Domain;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Categories tab (tools menu): the category rows.
    /// </summary>
    public class CategoryViewModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;

        public CategoryViewModel(IToolsController controller)
        {
            this.controller = controller;
            this.Title = "Categories";
            this.SaveCommand = new RelayCommand(() => this.controller.SaveData());
        }

        /// <summary>Saves the edited rows (the tools controller saves the data service).</summary>
        public RelayCommand SaveCommand { get; private set; }

        private ObservableCollection<category> m_dataGridList;

        public ObservableCollection<category> DataGridList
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
