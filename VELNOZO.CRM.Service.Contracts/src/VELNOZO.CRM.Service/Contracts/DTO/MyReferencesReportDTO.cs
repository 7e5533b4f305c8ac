namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// My list of Coords
    /// </summary>
    public class Coords
    {
        /// <summary>
        /// IsChecked defaults to false, so every coordinator starts unselected.
        /// </summary>
        public int ID { get; set; }
        public string FullName { get; set; }            
        public bool IsChecked { get; set; }
    }

    /// <summary>
    /// List of Statuses
    /// </summary>
    public class CoordEnvStatus
    {
        /// <summary>
        /// IsChecked defaults to false, so every status starts unselected.
        /// </summary>
        public int ID { get; set; }
        public string Status { get; set; }
        public bool IsChecked { get; set; }
    }

    /// <summary>
    /// List of Type Tab
    /// </summary>
    public class CoordTadaType
    {
        /// <summary>
        /// There is no numeric id, so the two name strings are the only way to tell entries apart.
        /// </summary>
        public string TypeName { get; set; }
        public string TypeShName { get; set; }
        public bool IsChecked { get; set; }
    }
}
