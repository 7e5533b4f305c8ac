/*
 * Cover ID and Name with an IsChecked selection flag.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class EnvCoverDTO
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public bool IsChecked { get; set; }
    }
}
