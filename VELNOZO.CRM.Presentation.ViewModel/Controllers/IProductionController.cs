/*
 * Declares what the production screens and the page-count export call. These are reads of the
 * release-schedule production rows, their meta data and history, art data, mailing groups and art
 * methods, and the writes that update rows, meta data and the highlighted list.
 * GetCurrentUserProfile gives the logged user's profile, so the production screens need no profile
 * controller of their own.
 */
using VELNOZO.CRM.Presentation.ViewModel.Model;
using System.Collections.Generic;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel.Controllers
{
    /// <summary>
    /// Production grid and release schedule; the export reads the page-count view through it.
    /// </summary>
    public interface IProductionController
    {
        List<RSProductionsDTO> getRSProductionView();
        UserProfile GetCurrentUserProfile();
        ArtProductionData GetArtProductionData(int prod_id);
        List<FranchiseProductionDataDTO> GetWholeFranchiseData(string division);
        List<RSProductionsDTO> GetRsData(string type, int key_id, int parent_key_id, string division, bool is_fr);
        List<RSProductionMetaDTO> GetRSMetaData(int id);
        List<RSMetaHistory> GetMetaHistory(int prod_id);
        List<MailingGroupDto> GetMailingGroupsByMailingYear(int mailyear);
        List<ArtMethods> FillArtMethodsList();
        void CloseProductionUpdateViewNew();
        void UpdateRSData(RSProductionsDTO item);
        void UpdateMeta(List<RSProductionMetaDTO> l, int prod_id, int user_id);
        List<int> GetRSHLList();
        void UpdateRSHL(List<int> whole_list, List<RSProductionsDTO> l);
        List<RSApprDetailDTO> GetApprDetail(string area, int? releaseID);
    }
}
