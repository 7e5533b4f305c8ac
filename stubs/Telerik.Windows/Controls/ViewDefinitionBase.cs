// Stand-in for Telerik's ScheduleView view definition base (Telerik UI for WPF, not served by any package registry):
// holds the orientation of a schedule view; CustomAppointmentStyleSelector (VELNOZO.CRM.Utils CRMScheduleManager.cs) asks GetOrientation().
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class ViewDefinitionBase
    {
        public Orientation Orientation { get; set; }

        public Orientation GetOrientation()
        {
            return Orientation;
        }
    }
}
