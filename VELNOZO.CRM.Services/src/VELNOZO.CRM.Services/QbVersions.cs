/*
 * Groups a country string with short major and minor version numbers.
 */
namespace VELNOZO.CRM.Services
{
    public struct QbVersion
    {
        public string country;
        public short majorVersion;
        public short minorVersion;
    }
}
