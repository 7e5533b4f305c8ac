using System;
using System.Collections.Generic;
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
        }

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
