using System;
using System.Windows;
using GalaSoft.MvvmLight;

namespace VELNOZO.CRM.Presentation.ViewModel.Base
{
    /// <summary>
    /// What the screens' view models share: the tab title, the main window (owner of their dialogs), and Dispose.
    /// </summary>
    public abstract class ScreenViewModelBase : ViewModelBase, IDisposable
    {
        private string title;

        public string Title
        {
            get { return this.title; }
            set
            {
                this.title = value;
                this.RaisePropertyChanged("Title");
            }
        }

        public Window MainWindow
        {
            get { return Application.Current != null ? Application.Current.MainWindow : null; }
        }

        public virtual void Dispose()
        {
            this.Cleanup();
        }
    }
}
