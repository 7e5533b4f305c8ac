/*
 * Maps an original mailing to its new one, with three keys: KeyID and KeyID3 are ints and KeyID2
 * is a string.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class ReplacedMailings
    {
        public int Origmailing { get; set; }
        public int Newmailing { get; set; }
        public int KeyID { get; set; }
        public string KeyID2 { get; set; }
        public int KeyID3 { get; set; }

    }
}
