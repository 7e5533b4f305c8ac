// Stand-in for the MvvmLight library (GalaSoft.MvvmLight): ViewModelBase, property-change notification for view
// models, and Cleanup, which takes the view model off the messenger.
using System.ComponentModel;
using GalaSoft.MvvmLight.Messaging;

namespace GalaSoft.MvvmLight
{
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public virtual void Cleanup()
        {
            Messenger.Default.Unregister(this);
        }
    }
}
