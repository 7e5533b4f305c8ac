// Stand-in for the AvalonDock docking library: a plain WPF host that shows its documents as tabs. Its Content is a
// ResizingPanel holding the main DocumentPane (a TabControl), or the layout that XAML gives it; DocumentsSource feeds
// the tabs and follows the source collection's changes; ActiveDocument / ActiveContent select a tab.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace AvalonDock
{
    public class DockingManager : ContentControl
    {
        private IEnumerable _documentsSource;
        private readonly List<ManagedContent> _shownAsDocument = new List<ManagedContent>();
        private DocumentPane _mainDocumentPane;

        public DockingManager()
        {
            var panel = new ResizingPanel();
            panel.Children.Add(new DocumentPane());
            Content = panel;
            Loaded += (s, e) => SyncDocuments();
        }

        // the DocumentPane inside Content (XAML may set its own ResizingPanel / DocumentPane layout)
        private DocumentPane MainDocumentPane
        {
            get
            {
                var pane = FindDocumentPane(Content as DependencyObject);
                if (pane == null)
                {
                    pane = new DocumentPane();
                    if (Content is Panel panel)
                        panel.Children.Add(pane);
                    else if (Content == null)
                        Content = new ResizingPanel { Children = { pane } };
                    else
                        return null;
                }
                if (!ReferenceEquals(pane, _mainDocumentPane))
                {
                    if (_mainDocumentPane != null)
                    {
                        _mainDocumentPane.SelectionChanged -= OnPaneSelectionChanged;
                        _mainDocumentPane.Items.Clear();
                    }
                    _mainDocumentPane = pane;
                    _mainDocumentPane.SelectionChanged += OnPaneSelectionChanged;
                }
                return _mainDocumentPane;
            }
        }

        public event EventHandler ActiveDocumentChanged;

        private static DocumentPane FindDocumentPane(DependencyObject root)
        {
            if (root == null) return null;
            if (root is DocumentPane pane) return pane;
            foreach (var child in LogicalTreeHelper.GetChildren(root).OfType<DependencyObject>())
            {
                var found = FindDocumentPane(child);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>
        /// A plain property here, not a dependency property as in AvalonDock, so a XAML binding
        /// cannot target it and it must be set from code.
        /// </summary>
        public IEnumerable DocumentsSource
        {
            get { return _documentsSource; }
            set
            {
                if (_documentsSource is INotifyCollectionChanged oldNotify)
                    oldNotify.CollectionChanged -= OnDocumentsSourceChanged;
                _documentsSource = value;
                if (_documentsSource is INotifyCollectionChanged newNotify)
                    newNotify.CollectionChanged += OnDocumentsSourceChanged;
                SyncDocuments();
            }
        }

        public ManagedContent ActiveDocument
        {
            get
            {
                var pane = MainDocumentPane;
                return pane == null ? null : pane.SelectedItem as ManagedContent;
            }
            set { ActiveContent = value; }
        }

        public ManagedContent ActiveContent
        {
            get { return ActiveDocument; }
            set
            {
                var pane = MainDocumentPane;
                if (value == null || pane == null)
                    return;
                if (!pane.Items.Contains(value))
                    SyncDocuments();
                if (pane.Items.Contains(value))
                    pane.SelectedItem = value;
            }
        }

        internal void ShowAsDocument(ManagedContent content)
        {
            if (!_shownAsDocument.Contains(content))
                _shownAsDocument.Add(content);
            SyncDocuments();
            ActiveContent = content;
        }

        internal void RemoveContent(ManagedContent content)
        {
            _shownAsDocument.Remove(content);
            if (_documentsSource is IList list && !list.IsReadOnly && list.Contains(content))
                list.Remove(content);   // the source's change event syncs the tabs
            else
                SyncDocuments();
            content.Manager = null;
        }

        private void OnDocumentsSourceChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SyncDocuments();
        }

        // the tabs = the source's documents, then the contents shown as documents; the selection is kept if it stays
        private void SyncDocuments()
        {
            var pane = MainDocumentPane;
            if (pane == null)
                return;
            var wanted = new List<ManagedContent>();
            if (_documentsSource != null)
                wanted.AddRange(_documentsSource.OfType<ManagedContent>());
            wanted.AddRange(_shownAsDocument.Where(c => !wanted.Contains(c)));

            var selected = pane.SelectedItem;
            var items = pane.Items;
            foreach (var old in items.OfType<ManagedContent>().Where(c => !wanted.Contains(c)).ToList())
            {
                items.Remove(old);
                if (old.Manager == this) old.Manager = null;
            }
            for (int i = 0; i < wanted.Count; i++)
            {
                var content = wanted[i];
                int at = items.IndexOf(content);
                if (at != i)
                {
                    if (at >= 0) items.RemoveAt(at);
                    items.Insert(i, content);
                }
                content.Manager = this;
            }
            if (selected != null && items.Contains(selected))
                pane.SelectedItem = selected;
            else if (items.Count > 0 && pane.SelectedIndex < 0)
                pane.SelectedIndex = items.Count - 1;
        }

        private void OnPaneSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // selection changes of lists inside the documents bubble up here too: only the tabs' own count
            if (!ReferenceEquals(e.OriginalSource, _mainDocumentPane))
                return;
            ActiveDocumentChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    // The tabs that hold the documents.
    internal class DocumentPane : TabControl
    {
    }

    // A pane for dockable contents; hidden while it holds none.
    public class DockablePane : TabControl
    {
        public DockablePane()
        {
            Visibility = Visibility.Collapsed;
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            Visibility = Items.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
        }
    }

    // Lays its panes side by side in equal columns (collapsed panes take no room).
    public class ResizingPanel : UniformGrid
    {
        /// <summary>
        /// One row of equal cells with no splitters, unlike AvalonDock's ResizingPanel, where the
        /// user drags splitters between panes to size them.
        /// </summary>
        public ResizingPanel()
        {
            Rows = 1;
        }
    }
}
