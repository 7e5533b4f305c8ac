using System.Collections.Generic;
using System.Data;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel.Controllers
{
    /// <summary>
    /// Report pickers and printing.
    /// </summary>
    public interface IReportHostController
    {
        int ShowRepSelectionWindow(bool show_rep_part);
        string ShowShowMailingListPickerWindow();
        void PrintCoverDocket(DataTable dt, CoversDocketData item);
        IProfileController GetProflle();
        List<PagesRequestDTO> GetPagesList();
        List<CategsDTO> GetCategsList();
        List<AreasDTO> GetAreasByMailings(string mailings, string selectedTagIds);
        string SelectedMailingsStr { get; set; }
        string SelectedAreasStr { get; set; }
        string SelectedCategoriesStr { get; set; }
    }
}
