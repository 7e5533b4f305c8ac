// Stand-in for Telerik's OrientedAppointmentItemStyleSelector (Telerik UI for WPF, not served by any package registry):
// a WPF StyleSelector whose SelectStyle also gets the active view definition; CustomAppointmentStyleSelector
// (VELNOZO.CRM.Utils CRMScheduleManager.cs) overrides it and falls back to the base.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class OrientedAppointmentItemStyleSelector : StyleSelector
    {
        public virtual Style SelectStyle(object item, DependencyObject container, ViewDefinitionBase activeViewDefinition)
        {
            return base.SelectStyle(item, container);
        }
    }
}
