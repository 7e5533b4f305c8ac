using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    ///     The plainest form of a picker or screen: one input per public property of its model (DataContext):
    ///     check lists for lists of items with IsChecked, a drop-down for a list with a matching Selected... property,
    ///     date pickers, check boxes and text boxes; Visibility properties hide nothing and are not shown.
    /// </summary>
    public static class ModelForm
    {
        private static readonly string[] DisplayNames = { "FullName", "DisplayName", "Name", "MName", "Campaign", "Code", "Year", "companyname", "fname" };

        public static UIElement Build(object model)
        {
            var panel = new StackPanel { Margin = new Thickness(8) };
            if (model == null)
                return panel;
            PropertyInfo[] props = model.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && p.DeclaringType.Namespace != "GalaSoft.MvvmLight"
                            && p.Name != "MainWindow" && p.Name != "DialogResult" && p.PropertyType != typeof(Visibility)).ToArray();
            var shownAsSelection = new HashSet<string>();
            foreach (PropertyInfo p in props)
            {
                Type item = ItemType(p.PropertyType);
                if (item == null)
                    continue;
                PropertyInfo selected = props.FirstOrDefault(q => q.CanWrite && q.Name.StartsWith("Selected") && q.PropertyType == item);
                if (selected != null)
                {
                    shownAsSelection.Add(selected.Name);
                    var combo = new ComboBox { MinWidth = 200, DisplayMemberPath = DisplayPath(item) };
                    combo.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(p.Name) { Source = model });
                    combo.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty, new Binding(selected.Name) { Source = model, Mode = BindingMode.TwoWay });
                    panel.Children.Add(Labeled(p.Name, combo));
                }
                if (item.GetProperty("IsChecked") != null)
                    panel.Children.Add(Labeled(p.Name, CheckList(model, p, item)));
                else if (selected == null)
                {
                    var grid = new DataGrid { MaxHeight = 400, IsReadOnly = true, AutoGenerateColumns = true, Tag = p.Name };
                    grid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(p.Name) { Source = model });
                    panel.Children.Add(Labeled(p.Name, grid));
                }
            }
            foreach (PropertyInfo p in props.Where(q => q.CanWrite && q.GetSetMethod() != null && !shownAsSelection.Contains(q.Name)))
            {
                Type t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                var binding = new Binding(p.Name) { Source = model, Mode = BindingMode.TwoWay };
                if (t == typeof(DateTime))
                {
                    var date = new DatePicker();
                    date.SetBinding(DatePicker.SelectedDateProperty, binding);
                    panel.Children.Add(Labeled(p.Name, date));
                }
                else if (t == typeof(bool))
                {
                    var box = new CheckBox { Content = p.Name, Margin = new Thickness(0, 2, 0, 2) };
                    box.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, binding);
                    panel.Children.Add(box);
                }
                else if (t == typeof(string) || t == typeof(int) || t == typeof(decimal))
                {
                    var text = new TextBox { MinWidth = 200 };
                    text.SetBinding(TextBox.TextProperty, binding);
                    panel.Children.Add(Labeled(p.Name, text));
                }
            }
            // the model's commands as buttons
            var commands = new WrapPanel();
            foreach (PropertyInfo p in props.Where(q => typeof(System.Windows.Input.ICommand).IsAssignableFrom(q.PropertyType)))
            {
                var button = new Button { Content = p.Name.EndsWith("Command") ? p.Name.Substring(0, p.Name.Length - 7) : p.Name, Margin = new Thickness(4), MinWidth = 75 };
                button.SetBinding(System.Windows.Controls.Primitives.ButtonBase.CommandProperty, new Binding(p.Name) { Source = model });
                commands.Children.Add(button);
            }
            if (commands.Children.Count > 0)
                panel.Children.Add(commands);
            return new ScrollViewer { Content = panel, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        }

        private static Type ItemType(Type t)
        {
            if (t == typeof(string) || !typeof(IEnumerable).IsAssignableFrom(t))
                return null;
            Type list = t.IsGenericType ? t : t.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return list == null ? typeof(object) : list.GetGenericArguments()[0];
        }

        private static string DisplayPath(Type item)
        {
            return DisplayNames.FirstOrDefault(n => item.GetProperty(n) != null) ?? "";
        }

        private static UIElement CheckList(object model, PropertyInfo p, Type item)
        {
            var check = new FrameworkElementFactory(typeof(CheckBox));
            check.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, new Binding("IsChecked") { Mode = BindingMode.TwoWay });
            string display = DisplayPath(item);
            check.SetBinding(ContentControl.ContentProperty, display.Length > 0 ? new Binding(display) : new Binding());
            var list = new ListBox { MaxHeight = 250, MinWidth = 200, ItemTemplate = new DataTemplate { VisualTree = check } };
            list.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(p.Name) { Source = model });
            return list;
        }

        private static UIElement Labeled(string name, UIElement input)
        {
            var panel = new StackPanel { Margin = new Thickness(0, 2, 0, 2) };
            panel.Children.Add(new TextBlock { Text = name });
            panel.Children.Add(input);
            return panel;
        }

        /// <summary>
        ///     Records on the model how the dialog closed: DialogResult (OK / Cancel) and the button code properties (1 / 0)
        /// </summary>
        public static void SetResult(object model, bool ok)
        {
            if (model == null)
                return;
            PropertyInfo result = model.GetType().GetProperty("DialogResult");
            if (result != null && result.CanWrite && result.PropertyType.IsEnum)
            {
                // System.Windows.Forms.DialogResult or the view models' own DialogResults (Ok / Cancel)
                string name = Enum.GetNames(result.PropertyType).FirstOrDefault(n => string.Equals(n, ok ? "OK" : "Cancel", StringComparison.OrdinalIgnoreCase));
                if (name != null)
                    result.SetValue(model, Enum.Parse(result.PropertyType, name), null);
            }
            foreach (string name in new[] { "ButtonCode", "ButtonKey" })
            {
                PropertyInfo code = model.GetType().GetProperty(name);
                if (code != null && code.CanWrite && code.PropertyType == typeof(int))
                    code.SetValue(model, ok ? 1 : 0, null);
            }
        }
    }

    /// <summary>
    ///     Base of the report pickers and the plain dialogs: the model form over OK / Cancel
    /// </summary>
    public class ReportPickerWindow : Window
    {
        private readonly ContentControl m_form = new ContentControl();

        public ReportPickerWindow()
        {
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            SizeToContent = SizeToContent.WidthAndHeight;
            MaxHeight = 800;
            var ok = new Button { Content = "OK", IsDefault = true, Width = 75, Margin = new Thickness(4) };
            var cancel = new Button { Content = "Cancel", IsCancel = true, Width = 75, Margin = new Thickness(4) };
            ok.Click += (s, e) => Finish(true);
            cancel.Click += (s, e) => Finish(false);
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            var root = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Bottom);
            root.Children.Add(buttons);
            root.Children.Add(m_form);
            Content = root;
            DataContextChanged += (s, e) => m_form.Content = ModelForm.Build(DataContext);
            Closing += (s, e) =>
            {
                if (!Finished)
                    ModelForm.SetResult(DataContext, false);
            };
        }

        protected bool Finished { get; private set; }

        protected virtual void Finish(bool ok)
        {
            Finished = true;
            ModelForm.SetResult(DataContext, ok);
            if (ok)
                OnAccepted();
            Close();
        }

        /// <summary>
        ///     OK was pressed (the model holds the choices)
        /// </summary>
        protected virtual void OnAccepted()
        {
        }
    }

    /// <summary>
    ///     Base of the plain screens shown in a tab or a dialog's content: the model form of its DataContext
    /// </summary>
    public class ReportPickerControl : UserControl
    {
        public ReportPickerControl()
        {
            DataContextChanged += (s, e) => Content = ModelForm.Build(DataContext);
        }
    }
}
