/*
 * Reads and saves the UserSettingDto that IQbService exposes as Settings.
 */
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Service.Contracts
{
    public interface ISettingsService
    {
        UserSettingDto Read();

        void Save(UserSettingDto settings);
    }
}
