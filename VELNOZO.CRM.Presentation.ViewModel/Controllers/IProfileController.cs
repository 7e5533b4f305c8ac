/*
 * Splits the profile controller into two interfaces. IProfileScreens carries the calls of the
 * profile screens: dashboard lists, quote editing, users and groups, user management, Jira
 * settings and notes. IProfileController adds only the members that name docking or XML types,
 * plus the shared profile. Code that needs just the screen calls can therefore depend on
 * IProfileScreens alone. Because IProfileController extends IProfileScreens, one controller object
 * implements both.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using AvalonDock;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Presentation.ViewModel.Model;

namespace VELNOZO.CRM.Presentation.ViewModel.Controllers
{
    /// <summary>
    /// Log in, users and the profile of the logged user; the other controllers read the profile through it.
    /// </summary>
    public interface IProfileController : IProfileScreens
    {
        /// <summary>
        /// The logged user's profile that other code reads through this controller. For example,
        /// CompanyStatisticModel gets the user id as
        /// GetProflle().CurrentUserProfile.UserDetails.id, which needs a user to be set.
        /// </summary>
        UserProfile CurrentUserProfile { get; }
        XmlDocument GridViewsData { get; set; }
        /// <summary>
        /// Has the same signature as ControllerBase.SetDocManager. A controller that derives from
        /// ControllerBase therefore meets this member with the inherited method.
        /// </summary>
        void SetDocManager(DockingManager dockManager, ObservableCollection<DocumentContent> documentsList);
        void RefrAnn();
    }

    /// <summary>
    /// What the profile screens (dashboard, users, Jira, notes) call; apart, as it names no docking (WPF) type.
    /// </summary>
    public interface IProfileScreens
    {
        void UpdateUser(user userToUpdate);
        List<DashMyLeadsDTO> PopulateLeadsDashList();
        List<DashMyClientDTO> PopulateClientDashList();
        DashNewClientSum PopulateDashNewCliet();
        List<DashQuotes> PopulateDashQoutes();
        List<DashTotal> PopulateDashTotal();
        DashPipe PopulateDashPipe(List<DashQuotes> q_l, List<DashTotal> t_l);
        List<DashCallIn2> GetdashCallIn2();
        void ShowSelectedClient(int leadId, int stat);
        List<QuotesDetails> GetQuotesDetailsByQuote(int quoute_id, string selected_product, string selected_pr_details);
        /// <summary>
        /// Returns a bool rather than a dialog result. The quote being edited arrives as its header
        /// and its detail rows together.
        /// </summary>
        bool ShowEditQuotesDlg(int quote_id, int user_id, QuoutesHeader h_item, List<QuotesDetails> quoteDetailsList, bool restrict_user);
        ObservableCollection<user> GetAllUsers();
        List<usergroup> GetAllUserGroups();
        List<mdiVersion> GetAllMdiVersions();
        void AddNewUser(user newUser);
        bool IsUserNameexists(string user_name);
        void SetExistedSpec(int? oper_id);
        void SetExistedSpec1(string list_operations);
        string GetSelectedSpecOperations();
        int GetSpecId();
        List<MDIDTO> GetMDIList(bool flag);
        /// <summary>
        /// flag defaults to false, so callers may leave it out.
        /// </summary>
        List<CompaniesDTO> GetDivisionsList(bool flag = false);
        /// <summary>
        /// Takes every filter of the user-management grid in one call: active only, a string of
        /// mdis, a text filter, the donot and fronly switches, and a division filter.
        /// </summary>
        List<UsersDTO> GetusersManagementData(bool active_only, string mdis, string filter, bool donot, bool fronly, string div_filter);
        UsersDetailsDTO GetUserDetail(int id);
        List<SpecOperationsDTO> GetSpecOpersManagement();
        void UpdateUsermanagementData(user usr);
        void AutoScrollUsers(UsersDTO item);
        void SaveUserMapping();
        void SaveJiraLoginData(string user_name, string password);
        List<JiraDrop> RetriveJiraSettingOfPublication(string url, string userName, string password);
        int UpdateJiraSettingOfPublication(List<JiraDrop> listOfJiras);
        List<JiraUser> RetriveUserJiraSetting(string url, string userName, string password);
        int UpdateJiraSettingOfUser(List<JiraUser> listOfJiraUsers);
        IEnumerable<NoteDto> GetAllNotes(int userId);
        void SaveNotes(IEnumerable<NoteDto> noteDtos);
        void DeleteNotes(IEnumerable<NoteDto> noteDtos);
    }
}
