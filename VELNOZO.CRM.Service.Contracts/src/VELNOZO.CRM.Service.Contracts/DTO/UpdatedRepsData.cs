/*
 * Holds one record's id, lead, categories, stage and its rep and coordinator ids. m_coord and
 * m_rep are nullable, so null stays distinct from any id, and m_coord_cleaned is a separate flag.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class UpdatedRepsData
    {
        public int m_categ_id { get; set; }
        public int? m_coord { get; set; }
        public bool m_coord_cleaned { get; set; }
        public int m_id { get; set; }
        public string m_industry_categ_id { get; set; }
        public int m_lead_id { get; set; }
        public int? m_rep { get; set; }
        public string m_stage { get; set; }
    }
}
