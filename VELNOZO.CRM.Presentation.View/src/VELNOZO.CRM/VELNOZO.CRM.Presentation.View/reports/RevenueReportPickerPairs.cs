/*
 * Data holders for the revenue report picker's check lists: each class pairs an id or a year with
 * a display name where it has one and an m_is_checked flag. All values are set in the constructor
 * and exposed as public get/set properties, so bound controls can read and toggle them.
 */
namespace VELNOZO.CRM.Presentation.View.Reports
{
    // The other rows of the revenue report picker, in the form of ComboBoxPairsUserRevenue (RevenueReportPicker.xaml.cs):
    // a mailing (circulation) of the grid, and the publication / ad size / year check lists.

    public class CirculationsRevenue
    {
        public int m_id { get; set; }
        public double m_circ { get; set; }
        public string m_name { get; set; }
        public bool m_is_checked { get; set; }

        public CirculationsRevenue(int id, double circ, string name, bool is_checked)
        {
            this.m_id = id;
            this.m_circ = circ;
            this.m_name = name;
            this.m_is_checked = is_checked;
        }
    }

    public class ComboBoxPairsPublRevenue
    {
        public int m_id { get; set; }
        public string m_name { get; set; }
        public bool m_is_checked { get; set; }

        /// <summary>
        /// The full_name argument is stored as m_name.
        /// </summary>
        public ComboBoxPairsPublRevenue(int id, string full_name, bool is_checked)
        {
            this.m_id = id;
            this.m_name = full_name;
            this.m_is_checked = is_checked;
        }
    }

    public class ComboBoxAdSizePairsRevenue
    {
        /// <summary>
        /// This id is a double, unlike the integer ids of the other classes here.
        /// </summary>
        public double m_id { get; set; }
        public string m_name { get; set; }
        public bool m_is_checked { get; set; }

        public ComboBoxAdSizePairsRevenue(double id, string full_name, bool is_checked)
        {
            this.m_id = id;
            this.m_name = full_name;
            this.m_is_checked = is_checked;
        }
    }

    public class ComboBoxYearsPairsRevenue
    {
        /// <summary>
        /// The year itself serves as the key; this class has no separate id or name.
        /// </summary>
        public int m_year { get; set; }
        public bool m_is_checked { get; set; }

        public ComboBoxYearsPairsRevenue(int year, bool is_checked)
        {
            this.m_year = year;
            this.m_is_checked = is_checked;
        }
    }
}
