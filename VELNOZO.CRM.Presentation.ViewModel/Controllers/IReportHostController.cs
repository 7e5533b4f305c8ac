/*
 * Declares the report host controller that the picker models hold. It opens pickers, supplies the
 * lists they show (reps, teams, publications, tags, mailing years, mailings, areas, releases,
 * categories, pages), prints dockets, quotes, orders and reports, and checks the database
 * connection. The pickers hand their results back either through its Close methods or through the
 * three Selected…Str properties.
 */
using System.Collections.Generic;
using System.Data;
using VELNOZO.CRM.Domain;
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
        List<RepsDTO> GetActiveSalesmans();
        List<RepsDTO> GetREPTeam();
        List<publication> GetPublications();
        List<PublicationsDTO> GetPublDto(bool all);
        List<MagazinesTagsDto> GetMagTags();
        List<int> GetMailingYearList();
        /// <summary>
        /// publs is a comma-separated id list that the pickers build with string.Join. For example,
        /// publications 1, 2 and 5 give "1,2,5".
        /// </summary>
        List<MailingDto> GetMailingsByListPublsAndYear(string publs, int year, bool is_fr, string div);
        List<ReleaseDto> GetAreaInformation(int selectedYear);
        List<ReleaseDto> GetReleaseDataByPublAndAreaFilter(int year, int publ_id, string area_filter, string div);
        List<CategsDTO> GetCategsList();
        void CloseMailingListPickerViewNew();
        /// <summary>
        /// MailingListPickerModel calls this each time IsRepsAsCoords is set, whatever the new
        /// value.
        /// </summary>
        void FillCoords();
        /// <summary>
        /// CheckConnectionModel calls this once, in its constructor, and keeps the answer as 1 or
        /// 0.
        /// </summary>
        bool CheckConnection();
        void CloseCheckConnDlg();
        void PrintDocket(PrintDockDTO data);
        void PrintEnvOrderSummary(int order_num);
        void PrintQuote(string quote_id);
        void PrintNewQuote(string quote_id);
        void OrderEnvReport(string company_name, int order_id, string publ_name, string cl_status);
        void OrderEnvReport2(string company_name, List<EnvelopsOrder> l, string cl_status);
        void OrderEnvReportForSelectedSales(string publ_name, SalesListEnvDataDto salesListEnvDataDto);
        void PrintPrintOrder(EnvPrintOrderViewData order);
        void GeneratePrintOrderExcelFile(string folder, EnvPrintOrderViewData order, List<PrintOrderPrintData> items);
        void PrintInvoicesCompareReap(List<InvoicesCRMDTO> l_crm, List<InvoicesQBDTO> l_qb, string year, string selected_div, string qb_file, string date_par);
        int ShowCheckConnDlg();
        /// <summary>
        /// CompanyStatisticModel reaches the logged user's profile through this call.
        /// </summary>
        IProfileController GetProflle();
        List<PagesRequestDTO> GetPagesList();
        List<AreasDTO> GetAreasByMailings(string mailings, string selectedTagIds);
        /// <summary>
        /// ExclusiveRepPickerModel.Continue writes these three strings before its window closes, so
        /// the controller finds them already filled once the dialog returns.
        /// </summary>
        string SelectedMailingsStr { get; set; }
        string SelectedAreasStr { get; set; }
        string SelectedCategoriesStr { get; set; }
        void CloseCampaignContributionPicker();
    }
}
