using GalaSoft.MvvmLight.Command;
using System.Collections.ObjectModel;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Domain;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Messages tab (tools menu): the message rows.
    /// </summary>
    public class MessageViewModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;

        public MessageViewModel(IToolsController controller)
        {
            this.controller = controller;
            this.Title = "Messages";
            this.SaveCommand = new RelayCommand(() => this.controller.SaveData());
        }

        /// <summary>Saves the edited rows (the tools controller saves the data service).</summary>
        public RelayCommand SaveCommand { get; private set; }

        private ObservableCollection<message> m_dataGridList;

        public ObservableCollection<message> DataGridList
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
