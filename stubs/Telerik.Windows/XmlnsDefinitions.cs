// Stand-in for the Telerik UI for WPF assemblies (not served by any package registry): maps the XAML namespace
// http://schemas.telerik.com/2008/xaml/presentation, used by the views' telerik: prefix, to the stand-in controls.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]
