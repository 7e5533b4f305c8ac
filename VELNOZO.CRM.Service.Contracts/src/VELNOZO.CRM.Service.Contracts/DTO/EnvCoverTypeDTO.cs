/*
 * Cover type ID, Name and IsChecked flag, plus a Def text value.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class EnvCoverTypeDTO
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public bool IsChecked { get; set; }
        public string Def { get; set; }
    }
}
