/*
 * Keeps an editable list of QuickBooks company file paths and saves it through the accounts
 * controller. The list starts from the controller's stored files, or is empty if the controller
 * returns null. Add and Remove change only the in-memory collection, and nothing is stored until
 * Save. On success Save closes the view by message; on failure it sets Message. ReadMessage is
 * shared by the other QuickBooks screens to report how many rows they read.
 */
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using VELNOZO.CRM.Common;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// QuickBooks company files: the files the QuickBooks screens read, added, removed and saved in the user's settings.
    /// </summary>
    public class QuickBookBrowserViewModel : ScreenViewModelBase
    {
        private readonly IAccountsController controller;
        private string m_newFile;
        private string m_message;

        public QuickBookBrowserViewModel(IAccountsController controller)
        {
            this.controller = controller;
            this.Files = new ObservableCollection<QBFileDto>(this.controller.GetQuickBookFileList() ?? Enumerable.Empty<QBFileDto>());
            this.AddCommand = new RelayCommand(this.Add);
            // This removes the selected entry. With nothing selected, nothing matches and the list
            // stays as it is.
            this.RemoveCommand = new RelayCommand(() => this.Files.Remove(this.SelectedFile));
            this.SaveCommand = new RelayCommand(this.Save);
            this.CloseCommand = new RelayCommand(() => Messenger.Default.Send(Messages.CloseQuickBookBrowserView));
        }

        public ObservableCollection<QBFileDto> Files { get; private set; }

        public QBFileDto SelectedFile { get; set; }

        /// <summary>The path of a company file to add.</summary>
        public string NewFile
        {
            get { return this.m_newFile; }
            set { this.m_newFile = value; this.RaisePropertyChanged("NewFile"); }
        }

        public string Message
        {
            get { return this.m_message; }
            private set { this.m_message = value; this.RaisePropertyChanged("Message"); }
        }

        public RelayCommand AddCommand { get; private set; }

        public RelayCommand RemoveCommand { get; private set; }

        public RelayCommand SaveCommand { get; private set; }

        public RelayCommand CloseCommand { get; private set; }

        /// <summary>What a QuickBooks screen says after reading count rows of what.</summary>
        public static string ReadMessage(int count, string what)
        {
            // Example: ReadMessage(0, "vendors") gives the no-rows text, and ReadMessage(12,
            // "vendors") gives "12 vendors.".
            return count == 0
                ? "No " + what + " were read: QuickBooks could not open the company file(s) (is QuickBooks installed on this machine?), or they hold none."
                : count + " " + what + ".";
        }

        private void Add()
        {
            // A blank path adds nothing. A path is trimmed before it is added, duplicates are not
            // checked, and the input box is cleared afterwards.
            if (!string.IsNullOrWhiteSpace(this.NewFile))
            {
                this.Files.Add(new QBFileDto { File = this.NewFile.Trim() });
                this.NewFile = string.Empty;
            }
        }

        private void Save()
        {
            // The close message is sent only when the controller reports that the list was saved.
            if (this.controller.SaveQuickBookFileList(this.Files.ToList()))
            {
                Messenger.Default.Send(Messages.CloseQuickBookBrowserView);
            }
            else
            {
                this.Message = "The company files were not saved.";
            }
        }
    }
}
