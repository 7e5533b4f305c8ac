// Stand-in for the Spaxsys controls library, Spaxsys.Controls.DialogWindow: a plain WPF window that hosts a view as
// a dialog (sized to its content, centred on the main window).
using System.Windows;

namespace Spaxsys.Controls
{
    public class DialogWindow : Window
    {
        public DialogWindow()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            ShowInTaskbar = false;
            var main = Application.Current != null ? Application.Current.MainWindow : null;
            if (main != null && main != this && main.IsVisible)
            {
                Owner = main;
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
        }
    }
}
