/*
 * Handles the help-menu messages: it closes all documents after a confirmation, shows the About
 * dialog, and shows a support contact message.
 */
using System.Linq;
using VELNOZO.CRM.Common;
using System.Windows;
using AvalonDock;
using System;
using VELNOZO.CRM.Common.Base.Controllers;
using VELNOZO.CRM.Utils;
using System.Windows.Controls;

namespace VELNOZO.CRM.Controllers
{
    public class HelpAndSupportController : ControllerBase
    {
        public HelpAndSupportController()
        {
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<Messages>(this, Messagehandler);
        }

        private void Messagehandler(Messages message)
        {
            switch (message)
            {
                case Messages.CloseAllDocuments:
                    CloseAllDocuments();
                    break;
                case Messages.About:
                    var aboutView = new Presentation.View.AboutView(this.MainWindow.ActualHeight, this.MainWindow.ActualWidth)
                    {
                        Version = Utils.Config.VERSION,
                        Copyright = string.Format("© {0} Example Company Ltd.", DateTime.Now.Year),
                        Owner = this.MainWindow
                    };
                    aboutView.ShowDialog();
                    break;
                case Messages.Support:
                    // Support only shows a fixed warning box with contact details.
                    MessageBox.Show("Please contact helpdesk@company.example for assistance", "Help", MessageBoxButton.OK, MessageBoxImage.Warning);
                    break;
            }
        }

        private void CloseAllDocuments()
        {
            if (MessageBox.Show("Do you want to close all open windows?", "Close all windows", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
            {
                if (this.DocumentsList != null)
                {
                    // Every open document except the one titled Startup is closed. ToList takes a
                    // snapshot first, so closing documents, which can change DocumentsList, does
                    // not alter the sequence being enumerated.
                    this.DocumentsList.Where(window => window.Title != "Startup").ToList().ForEach(x => x.Close());
                }
            }
        }

        public override void Dispose()
        {
           
        }
    }
}
