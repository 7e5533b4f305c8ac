/*
 * Shows the page-count change history of one product. FillHistory asks the production controller
 * for the rows of a product ID and assigns them through History, whose setter raises the change
 * notice the view binds to.
 */
using System.Collections.Generic;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// History of the page-count (meta) changes of a release.
    /// </summary>
    public class RSHistoryModel : ScreenViewModelBase
    {
        private readonly IProductionController controller;

        public RSHistoryModel(IProductionController controller)
        {
            this.controller = controller;
        }

        private List<RSMetaHistory> m_history;

        public List<RSMetaHistory> History
        {
            get { return this.m_history; }
            set
            {
                this.m_history = value;
                this.RaisePropertyChanged("History");
            }
        }

        public void FillHistory(int prod_id)
        {
            this.History = this.controller.GetMetaHistory(prod_id);
        }
    }
}
