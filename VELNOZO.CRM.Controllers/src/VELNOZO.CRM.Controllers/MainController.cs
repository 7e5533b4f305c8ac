/*
 * Sets up the main window's docking area and the screen controllers behind it. The constructor
 * binds a new document collection to the DockingManager, resolves each screen controller from the
 * container and gives most of them that same manager and collection, so documents opened by any of
 * them land in one shared list. It then listens for ApplicationClose and shuts the application
 * down.
 */
using System.Collections.ObjectModel;
using AvalonDock;
using VELNOZO.CRM.Common;
using VELNOZO.CRM.Common.Base.Controllers;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using GalaSoft.MvvmLight.Messaging;
using System.Windows;
using VELNOZO.CRM.Service.Contracts;

namespace VELNOZO.CRM.Controllers
{
    public class MainController : ControllerBase, IMainController
    {
        /// <summary>
        /// These fields keep each resolved controller referenced for this controller's lifetime.
        /// ExportController and HelpAndSupportController subscribe to Messages in their own
        /// constructors.
        /// </summary>
        private ProductionController productionController;
        private ReportHostController reportHostController;
        private ExportController exportController;
        private ToolsController toolsController;
        private ClientListController clientListController;
        private TeleMarketingController teleMarketingController;
        private HelpAndSupportController helpAndSupportController;
        private IProfileController profileController;
        private MeetingsController meetingsController;
        private readonly IDomainModelService domainService;
        private AccountsController accountsController;


        public MainController(DockingManager dockManager)
        {
            this.DockManager = dockManager;
            // DocumentsList must exist before InitilizeScreenControllers runs, because every
            // SetDocManager call receives it.
            this.DocumentsList = new ObservableCollection<DocumentContent>();
            this.DockManager.DocumentsSource = this.DocumentsList;

            InitilizeScreenControllers();

            domainService = this.Unity.ResolveFor<IDomainModelService>();
            RegisterMessages();
        }

        private void InitilizeScreenControllers()
        {
            profileController = this.Unity.ResolveFor<IProfileController>();
            this.profileController.SetDocManager(this.DockManager, this.DocumentsList);

            productionController = this.Unity.ResolveFor<ProductionController>();
            this.productionController.SetDocManager(this.DockManager, this.DocumentsList);

            reportHostController = this.Unity.ResolveFor<ReportHostController>();
            this.reportHostController.SetDocManager(this.DockManager, this.DocumentsList);

            // ExportController gets no dock manager; it opens no documents, only dialogs and
            // message boxes.
            exportController = this.Unity.ResolveFor<ExportController>();

            toolsController = this.Unity.ResolveFor<ToolsController>();
            this.toolsController.SetDocManager(this.DockManager, this.DocumentsList);

            clientListController = this.Unity.ResolveFor<ClientListController>();
            this.clientListController.SetDocManager(this.DockManager, this.DocumentsList);

            teleMarketingController = this.Unity.ResolveFor<TeleMarketingController>();
            this.teleMarketingController.SetDocManager(this.DockManager, this.DocumentsList);

            helpAndSupportController = this.Unity.ResolveFor<HelpAndSupportController>();
            this.helpAndSupportController.SetDocManager(this.DockManager, this.DocumentsList);

            meetingsController = this.Unity.ResolveFor<MeetingsController>();
            this.meetingsController.SetDocManager(this.DockManager, this.DocumentsList);

            this.accountsController = this.Unity.ResolveFor<AccountsController>();
            this.accountsController.SetDocManager(this.DockManager, this.DocumentsList);
        }
        private void RegisterMessages()
        {
            // Only ApplicationClose is handled here; all other Messages values are ignored by this
            // controller.
            Messenger.Default.Register<Messages>(this, Messagehandler);
        }

        private void Messagehandler(Messages message)
        {
            switch (message)
            {
                case Messages.ApplicationClose:
                    Application.Current.Shutdown();
                    break;
            }
        }

        public override void Dispose()
        {
          
        }
    }
}
