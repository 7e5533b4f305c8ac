using System.Windows;
using VELNOZO.CRM.Common.Base.Controllers;
using VELNOZO.CRM.Presentation.ViewModel;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    ///     The QuickBooks lists that the CRM maps its data to, as the batch export reads them (QBMapModel)
    /// </summary>
    public partial class QBMap : Window
    {
        /// <summary>
        /// Sets no DataContext; bindings resolve once Test assigns the model.
        /// </summary>
        public QBMap()
        {
            InitializeComponent();
        }

        public void Test()
        {
            QBMapModel model = new QBMapModel(ControllerBase.Container.ResolveFor<IAccountsController>());
            // Load runs before DataContext is set, so the bindings see the lists already filled.
            model.Load();
            DataContext = model;
            // Owner has to be set before ShowDialog, which blocks until this window closes.
            Owner = Application.Current.MainWindow;
            ShowDialog();
        }
    }
}
