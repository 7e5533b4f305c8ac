using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using Unity;
using VELNOZO.CRM.Common;
using VELNOZO.CRM.Common.Base.Controllers;
using VELNOZO.CRM.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;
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
            // the production grid fits itself to the window
            SizeChanged += (s, e) => Messenger.Default.Send(Messages.WinResize);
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

        private void ShowUserTree(object sender, RoutedEventArgs e)
        {
            ControllerBase.Container.Resolve<ProfileController>().ShowUserMappingDialog(this);
        }

        /// <summary>
        ///     The personal notes of the user: edited in the grid, saved or deleted through the profile controller
        /// </summary>
        private void ShowNotes(object sender, RoutedEventArgs e)
        {
            var profile = ControllerBase.Container.Resolve<ProfileController>();
            int userId = profile.CurrentUserProfile.UserDetails.id;
            var notes = profile.GetAllNotes(userId).ToList();
            var grid = new DataGrid { ItemsSource = notes, AutoGenerateColumns = true, CanUserAddRows = true };
            var save = new Button { Content = "Save", Width = 75, Margin = new Thickness(4) };
            var delete = new Button { Content = "Delete selected", Width = 110, Margin = new Thickness(4) };
            save.Click += (s, a) =>
            {
                notes.ForEach(n => n.UserId = userId);
                profile.SaveNotes(notes);
            };
            delete.Click += (s, a) =>
            {
                List<NoteDto> selected = grid.SelectedItems.OfType<NoteDto>().ToList();
                profile.DeleteNotes(selected);
                selected.ForEach(n => notes.Remove(n));
                grid.Items.Refresh();
            };
            var buttons = new StackPanel { Orientation = Orientation.Horizontal };
            buttons.Children.Add(save);
            buttons.Children.Add(delete);
            var panel = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Bottom);
            panel.Children.Add(buttons);
            panel.Children.Add(grid);
            new Window { Title = "Personal notes", Owner = this, Width = 600, Height = 400, Content = panel }.ShowDialog();
        }
    }
}
