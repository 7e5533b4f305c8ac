/*
 * Small data shapes for coordination approval types, art methods, art production dates and a
 * docket's progress flags. They only hold values and do no work.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
   public class CoordApprTypeDTO
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }
     public class ArtMethods
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }

     public class ArtProductionData
    {
        /// <summary>
        /// Each date is nullable, so it can stay unset independently of the others.
        /// </summary>
        public DateTime? ProofDate { get; set; }
        public DateTime? ArtInDate { get; set; }
        public DateTime? SignOffDate { get; set; }
        public string ArtMethod { get; set; }
        public string FileName { get; set; }

        public int OperCode { get; set; }

    }
     public class DocketStatusDTO
     {

         public string UserName { get; set; }
         /// <summary>
         /// Nullable, so a status can exist without a docket number, while the bool flags default
         /// to false.
         /// </summary>
         public int? Docket { get; set; }
         public bool CRReceived { get; set; }
         public bool CRRevisioned { get; set; }
         public bool OnProofed { get; set; }
         public bool ArtApproved { get; set; }
         public bool ApprovalToPrint { get; set; }

     }
    

}
