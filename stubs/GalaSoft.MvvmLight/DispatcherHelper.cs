// Stand-in for the MvvmLight library (GalaSoft.MvvmLight.Threading): runs actions on the UI thread's dispatcher.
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
            if (UIDispatcher != null && UIDispatcher.Thread.IsAlive) return;
            UIDispatcher = Application.Current != null ? Application.Current.Dispatcher : Dispatcher.CurrentDispatcher;
        }

        public static void Reset()
        {
            UIDispatcher = null;
        }

        public static void CheckBeginInvokeOnUI(Action action)
        {
            if (action == null) return;
            var dispatcher = UIDispatcher ?? (Application.Current != null ? Application.Current.Dispatcher : null);
            if (dispatcher == null || dispatcher.CheckAccess())
                action();
            else
                dispatcher.BeginInvoke(action);
        }

        public static DispatcherOperation RunAsync(Action action)
        {
            var dispatcher = UIDispatcher ?? Dispatcher.CurrentDispatcher;
            return dispatcher.BeginInvoke(action);
        }
    }
}
