// Stand-in for the MvvmLight library (GalaSoft.MvvmLight): ObservableObject / ViewModelBase with property-change
// notification and ICleanup.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using GalaSoft.MvvmLight.Messaging;

namespace GalaSoft.MvvmLight
{
    public interface ICleanup
    {
        void Cleanup();
    }

    public class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public virtual void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            RaisePropertyChanged(GetPropertyName(propertyExpression));
        }

        protected static string GetPropertyName<T>(Expression<Func<T>> propertyExpression)
        {
            if (propertyExpression == null) throw new ArgumentNullException(nameof(propertyExpression));
            var body = propertyExpression.Body as MemberExpression;
            if (body == null) throw new ArgumentException("Invalid argument", nameof(propertyExpression));
            return body.Member.Name;
        }

        protected bool Set<T>(ref T field, T newValue, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, newValue)) return false;
            field = newValue;
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected bool Set<T>(Expression<Func<T>> propertyExpression, ref T field, T newValue)
        {
            return Set(ref field, newValue, GetPropertyName(propertyExpression));
        }

        protected bool Set<T>(string propertyName, ref T field, T newValue)
        {
            return Set(ref field, newValue, propertyName);
        }
    }

    public abstract class ViewModelBase : ObservableObject, ICleanup
    {
        private IMessenger _messengerInstance;

        protected ViewModelBase() : this(null) { }

        protected ViewModelBase(IMessenger messenger)
        {
            _messengerInstance = messenger;
        }

        public bool IsInDesignMode
        {
            get { return IsInDesignModeStatic; }
        }

        public static bool IsInDesignModeStatic
        {
            get { return DesignerProperties.GetIsInDesignMode(new System.Windows.DependencyObject()); }
        }

        protected IMessenger MessengerInstance
        {
            get { return _messengerInstance ?? Messenger.Default; }
            set { _messengerInstance = value; }
        }

        public virtual void Cleanup()
        {
            MessengerInstance.Unregister(this);
        }
    }
}
