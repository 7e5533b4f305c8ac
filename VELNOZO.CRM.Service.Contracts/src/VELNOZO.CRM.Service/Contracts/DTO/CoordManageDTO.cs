/*
 * Defines four small name-and-ID pair classes for combo boxes: reps with a supervisor ID, coords,
 * and a second pair class each for reps and coords. Each class sets every property in its single
 * constructor. None has a parameterless constructor, so every instance must be built with all of
 * its values.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{   
    /// <summary>
    /// Добавить выпадающий список для менеджера
    /// </summary>
    public class ComboBoxRepsPairs
    {
        public string m_full_name { get; set; }
        public int m_rep_id { get; set; }
        public int m_super_id { get; set; }

        /// <summary>
        /// Copies the three arguments unchanged; it does not check for a null name or a zero ID.
        /// </summary>
        public ComboBoxRepsPairs(string full_name, int rep_id, int super_id)
        {
            m_full_name = full_name;
            m_rep_id = rep_id;
            m_super_id = super_id;
        }       
    }
        
    public class ComboBoxCoordPairs
    {
        public string m_full_name_c { get; set; }
        public int m_coord_id { get; set; }
        /// <summary>
        /// The second parameter is named rep_id but is stored in m_coord_id.
        /// </summary>
        public ComboBoxCoordPairs(string full_name, int rep_id)
        {
            m_full_name_c = full_name;
            m_coord_id = rep_id;
        }
    }

    /// <summary>
    /// Восстановить выпадающий список для менеджера
    /// </summary>
    public class ComboBoxRepsRPairs
    {
        public string m_full_name_R { get; set; }
        public int m_rep_id_R { get; set; }
        /// <summary>
        /// Stores the name and ID as given, with the same shape as ComboBoxCoordPairs but with _R
        /// property names.
        /// </summary>
        public ComboBoxRepsRPairs(string full_name, int rep_id)
        {
            m_full_name_R = full_name;
            m_rep_id_R = rep_id;
        }
    }

    public class ComboBoxCoordRPairs
    {
        public string m_full_name_R { get; set; }
        public int m_coord_id_R { get; set; }
        /// <summary>
        /// As in ComboBoxCoordPairs, the rep_id argument fills the coord ID property.
        /// </summary>
        public ComboBoxCoordRPairs(string full_name, int rep_id)
        {
            m_full_name_R = full_name;
            m_coord_id_R = rep_id;
        }
    }
}
