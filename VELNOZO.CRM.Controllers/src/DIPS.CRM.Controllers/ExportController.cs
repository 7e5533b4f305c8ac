/*
 * Turns export requests broadcast as Messages values into CSV files that the user saves. The
 * constructor resolves the domain and export services, builds one SQLUtils from the configured
 * connection string, and subscribes the message handler, which sends each handled value to its
 * export method. Most exports fetch rows from another controller and return silently when there
 * are none. They then build a DataTable through SQLUtils and hand it to a continuation on the UI
 * scheduler, which asks for a file name and writes the CSV. The mailing and lead exports fetch
 * their data in a background task first, and the two release-schedule exports write to a fixed
 * file name without asking.
 */
using System;
using System.Data;
using System.IO;
using System.Windows;
using VELNOZO.CRM.Common;
using System.Collections.Generic;
using VELNOZO.CRM.Domain.Production;
using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Service.Contracts.DTO;
using Microsoft.Win32;
using System.ComponentModel;
using System.IO.Compression;
using System.Linq;
using VELNOZO.CRM.Common.Base.Controllers;
using System.Threading.Tasks;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using GalaSoft.MvvmLight.Messaging;
using VELNOZO.CRM.Utils;

namespace VELNOZO.CRM.Controllers
{
    public class ExportController : ControllerBase
    {
        private readonly IDomainModelService domainService;
        private readonly IDataExportService exportService;
        /// <summary>
        /// Every export that builds its table through SQLUtils shares this one instance, created in
        /// the constructor from Config.getSqlConnectionString(null).
        /// </summary>
        private SQLUtils m_su = null;
      
        public ExportController()
        {
            this.domainService = this.Unity.ResolveFor<IDomainModelService>();
            this.exportService = this.Unity.ResolveFor<IDataExportService>();
            m_su = new SQLUtils(Config.getSqlConnectionString(null));
            RegisterMessages();
        }

        private void RegisterMessages()
        {
            // Registers this instance for every Messages broadcast on the default messenger;
            // values that no case in Messagehandler matches do nothing here.
            Messenger.Default.Register<Messages>(this, Messagehandler);
        }

        private void Messagehandler(Messages message)
        {
            // Exports that schedule a UI continuation return from this call before their save
            // dialog appears, while the two release-schedule exports finish completely inside it.
            switch (message)
            {
                case Messages.ExportAllLeads:
                    this.ExportAllLeads();
                    return;

                case Messages.ExportLeadsAndClients:
                    this.ExportLeadsAndClientsNotBookedThisYear();
                    return;

                case Messages.ExportBookedForCurrentMailing:
                    this.ExportClientsBookedForCurrentMailing();
                    return;

                case Messages.ExportNotBookedForCurrentMailing:
                    this.ExportClientsNotBookedForCurrentMailing();
                    return;

                case Messages.ExportEnvelopeReleaseSchedue:
                    this.ExportEnvelopeReleaseSchedue();
                    return;

                case Messages.ExportReleaseSchedue:
                    this.ExportReleaseSchedue();
                    return;

                case Messages.ExportEnvPrintOrders:
                    this.ExportEnvPrintOrders();
                    return;
                case Messages.ExportLeadsToAssign:
                    this.ExportLeadsToAssign();
                    return;
                case Messages.ExportLegacyQuotes:
                    this.ExportLegacyQuotes();
                    return;
                case Messages.ExportEnvProdView:
                    ExportEnvProdView();
                    return;
                case Messages.ExportPageCountView:
                    ExportPageCountView();
                    return;
                // The three inbound-sales messages share one method and differ only in the grid
                // number passed on to getInboundSalesList.
                case Messages.ExportInboundSalesList:
                    ExportInboundSalesList(1);
                    return;
                case Messages.ExportInboundSalesList2:
                    ExportInboundSalesList(2);
                    return;
                case Messages.ExportInboundSalesList3:
                    ExportInboundSalesList(3);
                    return;                
                // The solo view ids 1, 2 and 3 select which DTO type ExportSoloView requests and
                // converts.
                case Messages.ExportSoloDropBTG:
                    ExportSoloView(1);
                    return;
                case Messages.ExportSoloDropBTD:
                    ExportSoloView(2);
                    return;
                case Messages.ExportSoloDropBTA:
                    ExportSoloView(3);
                    return;
            }
        }

        /// <summary>
        /// Reads the inbound sales list for the given grid, converts it with getInboundSalesTable
        /// and saves it under the name InboundSales. A null or empty list ends the export with no
        /// message.
        /// </summary>
        private void ExportInboundSalesList(int gridNum)
        {
            var controller = Unity.ResolveFor<IClientListController>();
            List<InboundSalesDTO> data = controller.getInboundSalesList(gridNum);
            if (data == null || data.Count == 0)
                return;

            DataTable datatable = m_su.getInboundSalesTable(data);
            // FromCurrentSynchronizationContext captures the scheduler of the calling thread, so
            // this must run on a thread with a synchronization context, such as the UI dispatcher.
            // The continuation then runs there, which lets the save dialog and message boxes show
            // from the UI thread.
            TaskScheduler taskscheduler = TaskScheduler.FromCurrentSynchronizationContext();
            // The antecedent task does nothing. It only lets the save step run as a continuation
            // on the captured scheduler after the current message handling returns.
            Task.Factory.StartNew(() =>
            {
                // Progress only, no action
            })
            .ContinueWith(p =>
            {
                this.SaveReportFileFromDataTable(datatable, "InboundSales");
            }, taskscheduler);
        }

        /// <summary>
        /// Exports the RS production view from the production controller under the name
        /// PageCountView, using the same fetch, convert and UI-continuation steps as
        /// ExportInboundSalesList.
        /// </summary>
        private void ExportPageCountView()
        {
            var controller = Unity.ResolveFor<IProductionController>();
            List<RSProductionsDTO> data = controller.getRSProductionView();
            if (data == null || data.Count == 0)
                return;

            DataTable datatable = m_su.getRSProductionsTable(data);
            TaskScheduler taskscheduler = TaskScheduler.FromCurrentSynchronizationContext();
            Task.Factory.StartNew(() =>
            {
                // Progress only, no action
            })
            .ContinueWith(p =>
            {
                this.SaveReportFileFromDataTable(datatable, "PageCountView");
            }, taskscheduler);
        }
        /// <summary>
        /// Exports the DocketProdView rows from the client list controller under the name
        /// EnvProdView, with the same empty-list exit and UI continuation.
        /// </summary>
        private void ExportEnvProdView()
        {
            IClientListController controller = Unity.ResolveFor<IClientListController>();
            List<DocketProdView> data = controller.getEnvProdView();
            if (data == null || data.Count == 0)
                return;

            DataTable datatable = m_su.getEnvProdViewTable(data);
            TaskScheduler taskscheduler = TaskScheduler.FromCurrentSynchronizationContext();
            Task.Factory.StartNew(() =>
            {
                // Progress only, no action
            })
            .ContinueWith(p =>
            {             
                this.SaveReportFileFromDataTable(datatable, "EnvProdView");                
            }, taskscheduler);
        }

        /// <summary>
        /// Chooses the DTO type for the solo drop view from viewId and converts the returned list
        /// with the ToDataTable extension rather than through SQLUtils.
        /// </summary>
        private void ExportSoloView(int viewId)
        {
            IClientListController controller = Unity.ResolveFor<IClientListController>();
            // Starts as an empty table with no columns. A viewId other than 1, 2 or 3 matches no
            // case, so this zero-column table reaches SaveReportFileFromDataTable and the user
            // sees "Unable to export report".
            System.Data.DataTable datatable = new System.Data.DataTable();
            TaskScheduler taskscheduler;

            switch (viewId)
            {
                case 1:
                    IList<SoloDropViewDataExportDTO> exportDataBTG = controller.GetSoloViewDataGeneric<SoloDropViewDataExportDTO>(viewId);
                    // A null or empty list for the chosen view returns before any task is
                    // scheduled, and no message is shown.
                    if (exportDataBTG == null || exportDataBTG.Count == 0)                    
                        return; 
                    datatable = exportDataBTG.ToDataTable();
                    break;
                case 2:
                    IList<SoloDropViewDataExportDistDTO> exportDataBTD = controller.GetSoloViewDataGeneric<SoloDropViewDataExportDistDTO>(viewId);
                    if (exportDataBTD == null || exportDataBTD.Count == 0)                    
                        return;
                    datatable = exportDataBTD.ToDataTable();
                    break;
                case 3:
                    IList<SoloDropViewDataExportAcctDTO> exportDataBTA = controller.GetSoloViewDataGeneric<SoloDropViewDataExportAcctDTO>(viewId);
                    if (exportDataBTA == null || exportDataBTA.Count == 0)                    
                        return;
                    datatable = exportDataBTA.ToDataTable();
                    break;
            }               

            taskscheduler = TaskScheduler.FromCurrentSynchronizationContext();
            Task.Factory.StartNew(() =>
            {
                // Progress only, no action
            })
            .ContinueWith(p =>
            {
                // All three views are saved under the same export name, SoloView.
                this.SaveReportFileFromDataTable(datatable, "SoloView");
            }, taskscheduler);
        }

        /// <summary>
        /// Exports the legacy quote rows from the client list controller as LegacyQuotes; it
        /// returns silently when there are none.
        /// </summary>
        private void ExportLegacyQuotes()
        {
            var controller = Unity.ResolveFor<IClientListController>();
            List<QuoutesListView> data = controller.getAllLegacyQuotes();
            if (data == null || data.Count == 0)
                return;

            DataTable datatable = m_su.getAllLegacyQuotesTable(data);
            TaskScheduler taskscheduler = TaskScheduler.FromCurrentSynchronizationContext();
            Task.Factory.StartNew(() =>
            {
                // Progress only, no action
            })
            .ContinueWith(p =>
            {
                this.SaveReportFileFromDataTable(datatable, "LegacyQuotes");
            }, taskscheduler);
        }

        /// <summary>
        /// Exports the leads returned by the telemarketing controller's getAllLeadsToAssign; it
        /// returns silently when there are none.
        /// </summary>
        private void ExportLeadsToAssign()
        {
            var controller = Unity.ResolveFor<ITeleMarketingController>();
            List<ContactDetailDto> data = controller.getAllLeadsToAssign();
            if (data == null || data.Count == 0)
                return;

            DataTable datatable = m_su.getLeadsToAssignTable(data);
            TaskScheduler taskscheduler = TaskScheduler.FromCurrentSynchronizationContext();
            Task.Factory.StartNew(() =>
            {
                // Progress only, no action
            })
            .ContinueWith(p =>
            {
                this.SaveReportFileFromDataTable(datatable, "LeadsToAssign");
            }, taskscheduler);
        }

        /// <summary>
        /// Exports the rows returned by getSelectedEnvPrintOrders. When that list is null or empty,
        /// nothing happens.
        /// </summary>
        private void ExportEnvPrintOrders()
        {
            var controller = Unity.ResolveFor<IClientListController>();
            List<EnvPrintOrderViewData> data = controller.getSelectedEnvPrintOrders();
            if (data == null || data.Count == 0)
                return;

            DataTable datatable = m_su.getEnvPrintOrdersTable(data);
            TaskScheduler taskscheduler = TaskScheduler.FromCurrentSynchronizationContext();
            Task.Factory.StartNew(() =>
            {
                // Progress only, no action
            })
            .ContinueWith(p =>
            {
                this.SaveReportFileFromDataTable(datatable, "EnvPrintOrders");
            }, taskscheduler);
        }

        /// <summary>
        /// This is the final step for the list-based exports. It checks that the table has columns,
        /// asks for a path through GetFileName and writes the CSV through the export service.
        /// Cancelling the dialog gives an empty name, so nothing is written and no message appears.
        /// </summary>
        private void SaveReportFileFromDataTable(DataTable datatable, string exportName)
        {
            if (datatable.Columns.Count < 1)
            {
                MessageBox.Show("Unable to export report", "Report Export", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            string fileName = "";
            // The assignment inside the condition stores the chosen path, and ExportToCSV runs
            // only when that path is non-empty.
            if (!String.IsNullOrEmpty(fileName = GetFileName()))
            {
                // Every export in this class passes true as the last argument of ExportToCSV.
                this.exportService.ExportToCSV(datatable, fileName, true);
                MessageBox.Show("File exported successfully", "Report Export", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// Generic path for the domain-service lead exports. A null or empty sequence shows "There
        /// is no record for exporting."; otherwise AsDataTable builds the table, given exportName,
        /// and SaveReportFileFromDataTable saves it.
        /// </summary>
        private void SaveReportFile<TIntance>(IEnumerable<TIntance> target, string exportName)
        {
            DataTable datatable = new DataTable();
            if (target == null || !target.Any())
            {
                MessageBox.Show("There is no record for exporting.", "Report Export", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            if (target.GetType() != typeof(DataTable))
            {
                datatable = target.AsDataTable(exportName);
            }          

            SaveReportFileFromDataTable(datatable, exportName);
        }

        /// <summary>
        /// Variant for the mailing exports, which return a typed contactdetailsDataTable. Null
        /// shows the no-record message and a table with no columns shows the unable-to-export
        /// message. A table that has columns but no rows still goes on to the save dialog.
        /// </summary>
        private void SaveReportFile(contactdetailsDataTable dataTable)
        {
            if (dataTable == null)
            {
                MessageBox.Show("There is no record for exporting.", "Report Export", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (dataTable.Columns.Count < 1)
            {
                MessageBox.Show("Unable to export report", "Report Export", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            var fileName = GetFileName();
            if (!String.IsNullOrEmpty(fileName))
            {
                this.exportService.ExportToCSV(dataTable, fileName, true);
                MessageBox.Show("File exported successfully", "Report Export", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// Asks for mailings through the report host's picker, fetches the clients not booked for
        /// them in a background task, then saves the result on the UI thread.
        /// </summary>
        private void ExportClientsNotBookedForCurrentMailing()
        {
            var reportHostController = Unity.ResolveFor<IReportHostController>();
            var mailingIds = reportHostController.ShowShowMailingListPickerWindow();

            // A null or empty selection from the picker ends the export with no message.
            if (string.IsNullOrEmpty(mailingIds))
                return;

            TaskScheduler taskscheduler = TaskScheduler.FromCurrentSynchronizationContext();
            // Both lambdas capture this variable. The background task replaces it with the fetched
            // table, and the continuation, which starts only after that task finishes, reads the
            // new value.
            var data = new contactdetailsDataTable();
            Task.Factory.StartNew(() =>
            {
                data = this.domainService.GetClientsNotBookedForCurrentMailing(mailingIds);
            })
            .ContinueWith((p) =>
            {
                // When the fetch threw, the task is faulted, so a fixed error box is shown instead
                // of saving; at that point data still holds the empty table created above.
                if (p.IsFaulted)
                {
                    MessageBox.Show("Unable to export report", "Report Export", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                this.SaveReportFile(data);
            }, taskscheduler);
        }

        /// <summary>
        /// Runs entirely on the calling thread with no save dialog. The table from
        /// getEnvelopeReleaseSchedue goes to ExportToCSV under the fixed name
        /// EnvelopeReleaseSchedue.csv, and the success message follows whenever that call returns
        /// without throwing.
        /// </summary>
        private void ExportEnvelopeReleaseSchedue() 
        {
            string fileName = "EnvelopeReleaseSchedue.csv";
            var dataTable = m_su.getEnvelopeReleaseSchedue();
            
            this.exportService.ExportToCSV(dataTable, fileName, true);
            MessageBox.Show("File exported successfully", "Report Export", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Same synchronous fixed-name export as ExportEnvelopeReleaseSchedue, here for the table
        /// from getReleaseSchedue.
        /// </summary>
        private void ExportReleaseSchedue()
        {
            string fileName = "ReleaseSchedue.csv";
            var dataTable = m_su.getReleaseSchedue();


            this.exportService.ExportToCSV(dataTable, fileName, true);
            MessageBox.Show("File exported successfully", "Report Export", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Mirror of ExportClientsNotBookedForCurrentMailing that fetches the clients booked for
        /// the picked mailings through GetExportClientsBookedForCurrentMailing instead.
        /// </summary>
        private void ExportClientsBookedForCurrentMailing()
        {
            var reportHostController = Unity.ResolveFor<IReportHostController>();
            var mailingIds = reportHostController.ShowShowMailingListPickerWindow();

            if (string.IsNullOrEmpty(mailingIds))
                return;
            TaskScheduler taskscheduler = TaskScheduler.FromCurrentSynchronizationContext();
            
            var data = new contactdetailsDataTable();
            Task.Factory.StartNew(() =>
            {
                data = this.domainService.GetExportClientsBookedForCurrentMailing(mailingIds);                
            })
            .ContinueWith((p) =>
            {
                if (p.IsFaulted)
                {
                    MessageBox.Show("Unable to export report", "Report Export", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                this.SaveReportFile(data);
            }, taskscheduler);
        }

        /// <summary>
        /// Fetches the leads and clients for the current calendar year, read from DateTime.Today
        /// when the task runs, and saves them as LeadsAndClients.
        /// </summary>
        private void ExportLeadsAndClientsNotBookedThisYear()
        {
            TaskScheduler taskscheduler = TaskScheduler.FromCurrentSynchronizationContext();
            var data = new List<ContactDetailDto>();
            Task.Factory.StartNew(() =>
            {
                data = this.domainService.GetLeadsAndClientsNotBookedThisYear(DateTime.Today.Year).ToList();
            })
            .ContinueWith((p) =>
            {
                // If the fetch throws, data keeps its initial empty list, so SaveReportFile
                // reports that there is no record for exporting.
                this.SaveReportFile(data, "LeadsAndClients");
            }, taskscheduler);
        }

        /// <summary>
        /// Fetches every lead in the background and saves them as AllLeads. If the fetch throws,
        /// the empty initial list again leads to the no-record message.
        /// </summary>
        private void ExportAllLeads()
        {
            TaskScheduler taskscheduler = TaskScheduler.FromCurrentSynchronizationContext();
            var data = new List<LeadDto>();
            Task.Factory.StartNew(() =>
            {
                data = this.domainService.GetAllLeads().ToList();
            })
            .ContinueWith((p) =>
            {
                this.SaveReportFile(data, "AllLeads");
            }, taskscheduler);
        }

        /// <summary>
        /// Shows a modal save dialog that opens in the user's Documents folder with the csv filter
        /// preselected. It returns the confirmed path, or an empty string when the user cancels.
        /// </summary>
        public string GetFileName()
        {
            string filename = string.Empty;
            string myDocs = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            var save = new SaveFileDialog
            {
                InitialDirectory = myDocs + @"\",
                Filter = @"csv files (*.csv)|*.csv|All files (*.*)|*.*",
                FilterIndex = 1,
                Title = "Export File",
                RestoreDirectory = true
            };

            // FileOk fires only when the user confirms a file, so filename stays empty on cancel;
            // the value returned by ShowDialog is not read.
            save.FileOk += new CancelEventHandler((o, s) => { 
                filename = save.FileName; 
            });
            save.ShowDialog();
            return filename;
        }

        /// <summary>
        /// Releases the export service resolved in the constructor when the service is present.
        /// </summary>
        public override void Dispose()
        {
            if (this.exportService != null)
            {
                this.exportService.Dispose();
            }
        }
    }
}
