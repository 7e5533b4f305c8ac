using System;
using System.Collections.Generic;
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
        }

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
