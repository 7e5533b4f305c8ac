using Telerik.Windows.Controls;
using System.Windows;

namespace VELNOZO.CRM.Utils
{
    using VELNOZO.CRM.Domain;
    using Telerik.Windows.Controls;
    

    /// <summary>
    /// Custom Selector for Appointment Styling.
    /// </summary>
    internal class CustomAppointmentStyleSelector : OrientedAppointmentItemStyleSelector
    {
        /// <summary>
        /// Gets or sets the style for appointments when the view is in horizontal orientation.
        /// </summary>
        public Style CustomHorizontalStyle { get; set; }

        /// <summary>
        /// Gets or sets the style for appointments when the view is in vertical orientation.
        /// </summary>
        public Style CustomVerticalStyle { get; set; }

        /// <summary>
        /// Override SelectStyle to return the active style depending on the view orientation.
        /// </summary>
        public override Style SelectStyle(object item, DependencyObject container, ViewDefinitionBase activeViewDefinition)
        {
            // The base selector is used only when the orientation is neither horizontal nor
            // vertical. If the matching Custom style is unset, null is returned instead of falling
            // back to the base style.
            if (activeViewDefinition.GetOrientation() == System.Windows.Controls.Orientation.Horizontal)
            {
                return this.CustomHorizontalStyle;
            }
            if (activeViewDefinition.GetOrientation() == System.Windows.Controls.Orientation.Vertical)
            {
                return this.CustomVerticalStyle;
            }

            return base.SelectStyle(item, container, activeViewDefinition);
        }
    }
}
