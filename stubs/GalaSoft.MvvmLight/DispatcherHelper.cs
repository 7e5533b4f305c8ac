// Stand-in for the MvvmLight library (GalaSoft.MvvmLight.Threading): runs an action on the UI thread's dispatcher.
using System;
using System.Windows;
using System.Windows.Threading;

namespace GalaSoft.MvvmLight.Threading
{
    public static class DispatcherHelper
    {
        public static Dispatcher UIDispatcher { get; private set; }

        public static void Initialize()
        {
            UIDispatcher = Application.Current != null ? Application.Current.Dispatcher : Dispatcher.CurrentDispatcher;
        }

        public static void CheckBeginInvokeOnUI(Action action)
        {
            if (action == null) return;
            // Before Initialize, this stub runs the action at once; MvvmLight throws
            // InvalidOperationException.
            if (UIDispatcher == null || UIDispatcher.CheckAccess())
                action();
            else
                UIDispatcher.BeginInvoke(action);
        }
    }
}
