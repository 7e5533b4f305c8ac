using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using Unity;
using VELNOZO.CRM.Common;
using VELNOZO.CRM.Common.Base.Controllers;
using VELNOZO.CRM.Presentation.ViewModel;

namespace VELNOZO.CRM
{
    /// <summary>
    ///     The main window: the menu (each item sends its message to the controllers) and the docking manager of the tabs
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void SendMessage(object sender, RoutedEventArgs e)
        {
            object tag = ((MenuItem)sender).Tag;
            if (tag is Messages)
            {
                ControllerBase.Container.Resolve<RibbonViewModel>().CommandList.Add((Messages)tag);
                Messenger.Default.Send((Messages)tag);
            }
            else if (tag is ExtraMessages)
            {
                Messenger.Default.Send((ExtraMessages)tag);
            }
        }
    }
}
