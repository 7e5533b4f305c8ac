using GalaSoft.MvvmLight.Command;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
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
        private readonly List<TRow> m_new_rows = new List<TRow>();

        protected ToolsTableViewModel(IToolsController controller, string title)
        {
            this.controller = controller;
            this.Title = title;
            this.SaveCommand = new RelayCommand(this.Save);
        }

        /// <summary>Saves the edited rows and adds the rows added in the grid (the tools controller saves the data service).</summary>
        public RelayCommand SaveCommand { get; private set; }

        protected IToolsController Controller
        {
            get { return this.controller; }
        }

        private ObservableCollection<TRow> m_dataGridList;

        public ObservableCollection<TRow> DataGridList
        {
            get { return this.m_dataGridList; }
            set
            {
                if (this.m_dataGridList != null)
                {
                    this.m_dataGridList.CollectionChanged -= this.DataGridListChanged;
                }
                this.m_dataGridList = value;
                this.m_new_rows.Clear();
                if (this.m_dataGridList != null)
                {
                    this.m_dataGridList.CollectionChanged += this.DataGridListChanged;
                }
                this.RaisePropertyChanged("DataGridList");
            }
        }

        /// <summary>Hands a row added in the grid to the controller's add call (none: the table takes no new rows).</summary>
        protected virtual void AddRow(TRow row)
        {
        }

        private void DataGridListChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (TRow row in e.NewItems)
                {
                    this.m_new_rows.Add(row);
                }
            }
            if (e.OldItems != null)
            {
                foreach (TRow row in e.OldItems)
                {
                    this.m_new_rows.Remove(row);
                }
            }
        }

        private void Save()
        {
            foreach (TRow row in this.m_new_rows)
            {
                this.AddRow(row);
            }
            this.m_new_rows.Clear();
            this.controller.SaveData();
        }
    }
}
