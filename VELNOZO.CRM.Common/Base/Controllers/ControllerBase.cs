using System;
using System.Collections.ObjectModel;
using System.Windows;
using AvalonDock;
using Unity;

namespace VELNOZO.CRM.Common.Base.Controllers
{
    /// <summary>
    /// Base of the screen controllers: the Unity container that the program's start fills, the main window,
    /// and the docking manager with the list of open documents (tabs) that all controllers share.
    /// </summary>
    public abstract class ControllerBase : IDisposable
    {
        /// <summary>
        /// The container of the program: the start sets it once, after registering the services and controllers.
        /// </summary>
        public static IUnityContainer Container { get; set; }

        protected IUnityContainer Unity
        {
            get { return Container; }
        }

        public Window MainWindow
        {
            get { return Application.Current.MainWindow; }
        }

        // kept in untyped fields so that the class loads where no WPF runtime is (the tests run under Mono)
        private object dockManager;
        private object documentsList;

        public DockingManager DockManager
        {
            get { return (DockingManager)this.dockManager; }
            set { this.dockManager = value; }
        }

        public ObservableCollection<DocumentContent> DocumentsList
        {
            get { return (ObservableCollection<DocumentContent>)this.documentsList; }
            set { this.documentsList = value; }
        }

        public void SetDocManager(DockingManager dockManager, ObservableCollection<DocumentContent> documentsList)
        {
            this.DockManager = dockManager;
            this.DocumentsList = documentsList;
        }

        /// <summary>
        /// Closed handler of a document opened by the controller: takes it out of the open documents.
        /// </summary>
        protected void NewDocumentClosed(object sender, EventArgs e)
        {
            var document = sender as DocumentContent;
            if (document != null && this.DocumentsList != null)
            {
                this.DocumentsList.Remove(document);
            }
        }

        public virtual void Dispose()
        {
        }
    }
}
