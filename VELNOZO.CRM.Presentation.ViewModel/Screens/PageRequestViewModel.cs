using System;
using System.Collections.Generic;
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
        }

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
