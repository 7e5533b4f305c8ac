using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    // a release of the magazine schedule and whether it is active (rows of UpdateMagazineActivationByListOfMailing's @ListMailing)
    public class MagReleaseActivationDTO
    {
        public int ID { get; set; }
        public bool Activated { get; set; }
    }
}
