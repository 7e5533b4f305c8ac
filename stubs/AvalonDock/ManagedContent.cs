// Stand-in for the AvalonDock docking library: a document or dockable pane content, shown as a plain WPF tab
// (title and a close button in the header). Close() raises Closing (cancelable), takes the content out of its
// manager and raises Closed.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace AvalonDock
{
    public abstract class ManagedContent : TabItem
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(ManagedContent), new PropertyMetadata(null));

        public static readonly DependencyProperty IsCloseableProperty =
            DependencyProperty.Register("IsCloseable", typeof(bool), typeof(ManagedContent), new PropertyMetadata(true));

        public static readonly DependencyProperty IsLockedProperty =
            DependencyProperty.Register("IsLocked", typeof(bool), typeof(ManagedContent), new PropertyMetadata(false));

        protected ManagedContent()
        {
            var title = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
            title.SetBinding(TextBlock.TextProperty, new Binding("Title") { Source = this });
            var close = new Button
            {
                Content = "x",
                Margin = new Thickness(6, 0, 0, 0),
                Padding = new Thickness(3, 0, 3, 0),
                BorderThickness = new Thickness(0),
                Background = System.Windows.Media.Brushes.Transparent,
                ToolTip = "Close"
            };
            close.SetBinding(UIElement.VisibilityProperty,
                new Binding("IsCloseable") { Source = this, Converter = new BooleanToVisibilityConverter() });
            close.Click += (s, e) => Close();
            var header = new StackPanel { Orientation = Orientation.Horizontal };
            header.Children.Add(title);
            header.Children.Add(close);
            Header = header;
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public bool IsCloseable
        {
            get { return (bool)GetValue(IsCloseableProperty); }
            set { SetValue(IsCloseableProperty, value); }
        }

        // a locked content keeps its place (no moving in this stand-in: only kept as a flag)
        public bool IsLocked
        {
            get { return (bool)GetValue(IsLockedProperty); }
            set { SetValue(IsLockedProperty, value); }
        }

        internal DockingManager Manager { get; set; }

        public event EventHandler<CancelEventArgs> Closing;

        public event EventHandler Closed;

        public bool Close()
        {
            var args = new CancelEventArgs();
            Closing?.Invoke(this, args);
            if (args.Cancel)
                return false;
            if (Manager != null)
                Manager.RemoveContent(this);
            Closed?.Invoke(this, EventArgs.Empty);
            return true;
        }
    }

    public class DocumentContent : ManagedContent
    {
    }

    /// <summary>
    /// Only TopBorder is defined here; AvalonDock's DockableStyle is a flags enum with more values.
    /// </summary>
    public enum DockableStyle
    {
        TopBorder
    }

    public class DockableContent : ManagedContent
    {
        /// <summary>
        /// Only stored in this stub, where it changes no layout, unlike AvalonDock, which uses it
        /// to decide where the content may dock.
        /// </summary>
        public DockableStyle DockableStyle { get; set; }

        public void ShowAsDocument(DockingManager manager)
        {
            manager.ShowAsDocument(this);
        }
    }
}
