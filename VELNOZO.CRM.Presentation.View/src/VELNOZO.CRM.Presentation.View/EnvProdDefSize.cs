/*
 * Holds two settable string properties, name and size, with no defaults, parsing or validation.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;


namespace VELNOZO.CRM.Presentation.View
{
    public class EnvProdDefSize
    {
        public string name
        { get; set; }
        public string size
        { get; set; }


    }
}
