/*
 * Starts the desktop program. It builds one Unity container and registers the services,
 * controllers and main controller in it, then shows the main window, checks the database
 * connection and sends the log-in message. Controllers reach the container through the static
 * ControllerBase.Container, so it is set before anything is registered or resolved. On exit the
 * main controller and then the container are disposed.
 */
using System.Configuration;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Unity;
using Unity.Lifetime;
using VELNOZO.CRM.Common;
using VELNOZO.CRM.Common.Base.Controllers;
using VELNOZO.CRM.Controllers;
using VELNOZO.CRM.Presentation.ViewModel;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Services;

namespace VELNOZO.CRM
{
    /// <summary>
    ///     The program's start: fills the container that the controllers read, shows the main window and asks for the log-in
    /// </summary>
    public partial class App : Application
    {
        private IUnityContainer container;
        private MainController mainController;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            container = new UnityContainer();
            ControllerBase.Container = container;

            // services
            container.RegisterInstance<IDomainModelService>(new DomainModelService());
            container.RegisterInstance<IQbService>(new QbService());
            container.RegisterInstance<ISettingsService>(new SettingsService());
            // If the config file has no connection string under this name, the indexer returns
            // null and startup fails here.
            container.RegisterInstance<IDataExportService>(new DataExportService(ConfigurationManager.ConnectionStrings["bratevia"].ConnectionString));
            container.RegisterSingleton<RibbonViewModel>();

            // controllers: one instance each, reached by its class and by its interface
            RegisterController<ProfileController, IProfileController>();
            RegisterController<ReportHostController, IReportHostController>();
            RegisterController<ProductionController, IProductionController>();
            RegisterController<ToolsController, IToolsController>();
            RegisterController<ClientListController, IClientListController>();
            RegisterController<TeleMarketingController, ITeleMarketingController>();
            RegisterController<MeetingsController, IMeetingsController>();
            RegisterController<AccountsController, IAccountsController>();
            container.RegisterSingleton<ExportController>();
            container.RegisterSingleton<HelpAndSupportController>();

            var window = new MainWindow();
            MainWindow = window;
            // The main controller takes the window's dock manager, so the window must exist first;
            // it is registered both by class and by interface.
            mainController = new MainController(window.DockManager);
            container.RegisterInstance(mainController);
            container.RegisterInstance<IMainController>(mainController);

            window.Show();
            // the connection check: when the CRM database does not answer, the dialog says so and the program ends
            IReportHostController reports = container.Resolve<IReportHostController>();
            // The program ends only when the connection fails and the dialog returns 0; any other
            // answer goes on to the log-in.
            if (!reports.CheckConnection() && reports.ShowCheckConnDlg() == 0)
            {
                Shutdown();
                // The return skips the log-in message once shutdown has started.
                return;
            }
            Messenger.Default.Send(Messages.LoginView);
        }

        private void RegisterController<TController, TInterface>() where TController : TInterface
        {
            container.RegisterSingleton<TController>();
            // The interface resolves through the class registration, so asking for either gives
            // the same single instance.
            container.RegisterFactory<TInterface>(c => c.Resolve<TController>(), new ContainerControlledLifetimeManager());
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // mainController is null when startup stopped before creating it.
            if (mainController != null)
                mainController.Dispose();
            container.Dispose();
            base.OnExit(e);
        }
    }
}
