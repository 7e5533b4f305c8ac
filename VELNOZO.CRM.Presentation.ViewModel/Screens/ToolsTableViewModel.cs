using GalaSoft.MvvmLight.Command;
using System.Collections.ObjectModel;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// A table tab of the tools menu (areas, categories, messages, page requests): its rows and Save.
    /// </summary>
    public abstract class ToolsTableViewModel<TRow> : ScreenViewModelBase
    {
        private readonly IToolsController controller;

        protected ToolsTableViewModel(IToolsController controller, string title)
        {
            this.controller = controller;
            this.Title = title;
            this.SaveCommand = new RelayCommand(() => this.controller.SaveData());
        }

        /// <summary>Saves the edited rows (the tools controller saves the data service).</summary>
        public RelayCommand SaveCommand { get; private set; }

        private ObservableCollection<TRow> m_dataGridList;

        public ObservableCollection<TRow> DataGridList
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
