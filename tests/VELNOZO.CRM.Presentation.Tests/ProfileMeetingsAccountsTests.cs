/*
 * Checks what the dashboard, user management, team mapping, user tree, settings, notes, meetings
 * and company-file view models hand to their controllers when their commands run. Each test builds
 * a view model over one of three hand-written fakes, Profile, Meetings or Accounts. These fakes
 * answer with fixed data and write every call they get into a list or a field. The assertions read
 * those records, so the exact text each fake writes, its order and the fixed ids it returns are
 * what the tests rest on. TeamMappingModel is the exception: it is filled straight from two
 * DataTables built in its test.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Presentation.ViewModel;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using Xunit;

namespace VELNOZO.CRM.Presentation.Tests
{
    // the profile, meetings and accounts screens: what their commands hand to the controller
    public class ProfileMeetingsAccountsTests
    {
        /// <summary>
        /// Fake profile controller: it answers with fixed lists and records calls as short strings
        /// in Calls. It keeps the last user handed to any of its three save methods in Saved, and
        /// each SaveNotes batch in NoteSaves.
        /// </summary>
        private class Profile : IProfileScreens
        {
            /// <summary>
            /// Entries are appended in call order; tests compare whole sequences or the last entry,
            /// so changing the text of any entry breaks them.
            /// </summary>
            public List<string> Calls = new List<string>();
            /// <summary>
            /// Overwritten by UpdateUser, AddNewUser and UpdateUsermanagementData alike, so it
            /// holds only the most recent save and stays null if none happens.
            /// </summary>
            public user Saved;
            /// <summary>
            /// One active ("Y") and one inactive ("N") user; the user tree test expects only id 1
            /// to be listed.
            /// </summary>
            public List<user> Users = new List<user> { new user { id = 1, fname = "Ann", active = "Y" }, new user { id = 2, fname = "Bob", active = "N" } };
            /// <summary>
            /// One inner list per SaveNotes call, so the notes test can see how the rows were split
            /// across calls.
            /// </summary>
            public List<List<NoteDto>> NoteSaves = new List<List<NoteDto>>();
            public void UpdateUser(user userToUpdate) { Saved = userToUpdate; }
            public List<DashMyLeadsDTO> PopulateLeadsDashList() => new List<DashMyLeadsDTO>();
            public List<DashMyClientDTO> PopulateClientDashList() => new List<DashMyClientDTO>();
            public DashNewClientSum PopulateDashNewCliet() => null;
            /// <summary>
            /// Recorded so the dashboard test can see the quote list being read again after the
            /// quote dialog.
            /// </summary>
            public List<DashQuotes> PopulateDashQoutes() { Calls.Add("quotes"); return new List<DashQuotes>(); }
            public List<DashTotal> PopulateDashTotal() => new List<DashTotal>();
            public DashPipe PopulateDashPipe(List<DashQuotes> q_l, List<DashTotal> t_l) => null;
            public List<DashCallIn2> GetdashCallIn2() => new List<DashCallIn2>();
            public void ShowSelectedClient(int leadId, int stat) { Calls.Add("client " + leadId); }
            /// <summary>
            /// One detail row, which shows up as the count 1 in the recorded quote call.
            /// </summary>
            public List<QuotesDetails> GetQuotesDetailsByQuote(int quoute_id, string p, string d) => new List<QuotesDetails> { new QuotesDetails() };
            public bool ShowEditQuotesDlg(int quote_id, int user_id, QuoutesHeader h_item, List<QuotesDetails> l, bool restrict_user)
            {
                // Records quote id, user id, quote name, detail count and the restrict flag;
                // returning true is the case in which the dashboard is expected to reload its
                // quotes.
                Calls.Add("quote " + quote_id + "/" + user_id + "/" + h_item.QuoteName + "/" + l.Count + "/" + restrict_user);
                return true;
            }
            public ObservableCollection<user> GetAllUsers() => new ObservableCollection<user>(Users);
            public List<usergroup> GetAllUserGroups() => new List<usergroup>();
            public List<mdiVersion> GetAllMdiVersions() => new List<mdiVersion>();
            public void AddNewUser(user newUser) { Saved = newUser; }
            /// <summary>
            /// Only "ann" counts as taken, which is how the user management test makes the first
            /// add fail.
            /// </summary>
            public bool IsUserNameexists(string user_name) => user_name == "ann";
            public void SetExistedSpec(int? oper_id) { Calls.Add("oper " + oper_id); }
            public void SetExistedSpec1(string list_operations) { Calls.Add("opers " + list_operations); }
            /// <summary>
            /// Becomes operid_str of a newly added user.
            /// </summary>
            public string GetSelectedSpecOperations() => "4,5";
            /// <summary>
            /// Becomes operid of the user saved from the grid.
            /// </summary>
            public int GetSpecId() => 3;
            /// <summary>
            /// Two MDIs with IDs 1 and 4; checking the second one yields "4" in the search string.
            /// </summary>
            public List<MDIDTO> GetMDIList(bool flag) => new List<MDIDTO> { new MDIDTO { ID = 1 }, new MDIDTO { ID = 4 } };
            public List<CompaniesDTO> GetDivisionsList(bool flag = false) => new List<CompaniesDTO> { new CompaniesDTO { ShortName = "GTA" } };
            public List<UsersDTO> GetusersManagementData(bool active_only, string mdis, string filter, bool donot, bool fronly, string div_filter)
            {
                // Records active_only, the joined MDI ids, the filter and the division filter,
                // separated by "/".
                Calls.Add("search " + active_only + "/" + mdis + "/" + filter + "/" + div_filter);
                return new List<UsersDTO> { new UsersDTO { ID = 9 } };
            }
            /// <summary>
            /// The detail carries operid_str "7" and supervisorId 2, which the dialog test expects
            /// to see pre-checked and saved back.
            /// </summary>
            public UsersDetailsDTO GetUserDetail(int id) => new UsersDetailsDTO { id = id, fname = "Ann", username = "ann", password = "pw", active = "Y", mdiversion = 4, supervisorId = 2, operid_str = "7" };
            public List<SpecOperationsDTO> GetSpecOpersManagement() => new List<SpecOperationsDTO> { new SpecOperationsDTO { ID = 7 }, new SpecOperationsDTO { ID = 8 } };
            public void UpdateUsermanagementData(user usr) { Saved = usr; }
            public void AutoScrollUsers(UsersDTO item) { Calls.Add("scroll " + item.ID); }
            public void SaveUserMapping() { Calls.Add("mapping"); }
            public void SaveJiraLoginData(string user_name, string password) { Calls.Add("login " + user_name + "/" + password); }
            /// <summary>
            /// The reads record only the URL and the saves only the list size, which is all the
            /// settings test checks.
            /// </summary>
            public List<JiraDrop> RetriveJiraSettingOfPublication(string url, string u, string p) { Calls.Add("publ " + url); return new List<JiraDrop> { new JiraDrop() }; }
            public int UpdateJiraSettingOfPublication(List<JiraDrop> l) { Calls.Add("save publ " + l.Count); return 1; }
            public List<JiraUser> RetriveUserJiraSetting(string url, string u, string p) { Calls.Add("users " + url); return new List<JiraUser> { new JiraUser() }; }
            public int UpdateJiraSettingOfUser(List<JiraUser> l) { Calls.Add("save users " + l.Count); return 1; }
            /// <summary>
            /// One stored note with Id 1 and a fixed timestamp; it stands for the rows already
            /// saved.
            /// </summary>
            public IEnumerable<NoteDto> GetAllNotes(int userId) => new List<NoteDto> { new NoteDto { Id = 1, Note = "old", TimeStamp = new DateTime(2020, 5, 1) } };
            /// <summary>
            /// ToList copies the batch, so later changes to the model's collection don't alter what
            /// was recorded.
            /// </summary>
            public void SaveNotes(IEnumerable<NoteDto> noteDtos) { NoteSaves.Add(noteDtos.ToList()); }
            public void DeleteNotes(IEnumerable<NoteDto> noteDtos) { }
        }

        [Fact]
        public void DashboardRowsOpenTheClientAndTheQuoteWhichReloadsWhenSaved()
        {
            var profile = new Profile();
            // REPID 12 is what turns up as the user id of the quote call.
            var model = new SalesDashModel(profile) { REPID = 12 };

            model.SelectedLead = new DashMyLeadsDTO { lead_id = 40 };
            // Opening a lead shows the client by its lead_id, 40 here.
            model.OpenLeadCommand.Execute(null);
            model.SelectedQuote = new DashQuotes { ID = 5, quote_name = "Spring" };
            // The quote dialog gets id 5, user 12, the quote name, one detail row and restrict
            // false; because it returns true, the quote list is read again afterwards.
            model.OpenQuoteCommand.Execute(null);

            Assert.Equal(new[] { "client 40", "quote 5/12/Spring/1/False", "quotes" }, profile.Calls);
        }

        [Fact]
        public void UserManagementTabAddsANewUserNameAndSavesTheOperationsOfTheSelectedUser()
        {
            var profile = new Profile();
            var model = new UserManagementViewModel(profile);

            // "ann" is reported as existing, so no user may be saved.
            model.NewUser.username = "ann";
            model.AddCommand.Execute(null);
            Assert.Null(profile.Saved);

            // A free name passes, and the new user is saved with operid_str taken from
            // GetSelectedSpecOperations.
            model.NewUser.username = "carl";
            model.AddCommand.Execute(null);
            Assert.Equal("carl", profile.Saved.username);
            Assert.Equal("4,5", profile.Saved.operid_str);

            // Saving a grid row hands that same object to UpdateUsermanagementData (Assert.Same),
            // with operid set from GetSpecId.
            model.SelectedUser = model.DataGridList[0];
            model.SaveCommand.Execute(null);
            Assert.Same(model.DataGridList[0], profile.Saved);
            Assert.Equal(3, profile.Saved.operid);
        }

        [Fact]
        public void UserManagementDialogSearchesByTheCheckedMdisAndSavesTheDetailWithItsOperations()
        {
            var profile = new Profile();
            var model = new UserManagementModelNew(profile);
            // MDIs follow the order of GetMDIList, so index 1 is the MDI with ID 4.
            model.MDIs[1].IsChecked = true;
            model.Filter = "an";
            model.SelectedDivision = model.Divisions[0];

            // Expected search: active users only, MDI ids "4", filter "an" and the division's
            // ShortName.
            model.SearchCommand.Execute(null);
            // Selecting a row loads its detail, and its operid_str "7" checks spec operation 7.
            model.SelectedUser = model.Users[0];
            Assert.True(model.SpecOperations.Single(p => p.ID == 7).IsChecked);
            model.SpecOperations.Single(p => p.ID == 8).IsChecked = true;
            // The saved user joins both sides: id 9 from the search row, username and supervisorId
            // from the detail, and operid_str rebuilt from the checked operations as "7,8". After
            // saving, the grid scrolls to that user, which the test expects as the last call.
            model.SaveCommand.Execute(null);

            Assert.Contains("search True/4/an/GTA", profile.Calls);
            Assert.Equal(9, profile.Saved.id);
            Assert.Equal("ann", profile.Saved.username);
            Assert.Equal(2, profile.Saved.supervisorId);
            Assert.Equal("7,8", profile.Saved.operid_str);
            Assert.Equal("scroll 9", profile.Calls.Last());
        }

        [Fact]
        public void TeamMappingKeepsTheLastChangeOfARepAndFranchiseSeesItsTeamsOnly()
        {
            // Team rows with SID and RepID as int columns; a team appears once per rep row.
            var teams = new DataTable();
            foreach (string c in new[] { "sendmsg", "SID", "Team", "RepID", "REP" })
                teams.Columns.Add(c, c == "SID" || c == "RepID" ? typeof(int) : typeof(string));
            teams.Rows.Add("Y", 1, "East", 10, "Al");
            teams.Rows.Add("Y", 1, "East", 11, "Bea");
            // West's RepID and REP are DBNull, so it has no rep, yet it still counts as one of the
            // two teams.
            teams.Rows.Add("N", 2, "West", DBNull.Value, DBNull.Value);
            // Candidate reps: a single row with id 12.
            var reps = new DataTable();
            reps.Columns.Add("id", typeof(int));
            reps.Columns.Add("fname");
            reps.Columns.Add("lname");
            reps.Rows.Add(12, "Cy", "Doe");

            var all = new TeamMappingModel(new SQLUtils(""), false);
            all.Fill(teams, reps);
            // With the second argument true, only East is expected to remain; East's rows carry
            // "Y" in sendmsg, West's "N".
            var fr = new TeamMappingModel(new SQLUtils(""), true);
            fr.Fill(teams, reps);
            Assert.Equal(2, all.Teams.Count);
            Assert.Equal("East", fr.Teams.Single().FullName);

            all.SelectedTeam = all.Teams[0];
            // East's reps come from its two rows, 10 and 11.
            Assert.Equal(new[] { 10, 11 }, all.TeamReps.Select(r => r.ID));
            all.SelectedCandidate = all.Candidates[0];
            // Adds rep 12, the only candidate, to East; removing it again and then removing rep 10
            // follows.
            all.AddCommand.Execute(null);
            all.SelectedTeamRep = all.TeamReps.Single(r => r.ID == 12);
            all.RemoveCommand.Execute(null);
            all.SelectedTeamRep = all.TeamReps.Single(r => r.ID == 10);
            all.RemoveCommand.Execute(null);

            // Changes keeps one entry per rep holding its last change: rep 12 was added and then
            // removed, so it is left as removed, like rep 10.
            Assert.Equal(new[] { "12:Y", "10:Y" }, all.Changes.Select(c => c.ID + ":" + c.Removed));
            Assert.Equal(new[] { 11 }, all.TeamReps.Select(r => r.ID));
        }

        [Fact]
        public void UserTreeListsActiveUsersAndSavesTheMapping()
        {
            var profile = new Profile();
            var model = new UserTreeViewModel(profile);

            // Saving writes the mapping once through SaveUserMapping.
            model.SaveCommand.Execute(null);

            Assert.Equal(1, model.Users.Single().id);
            Assert.Equal("mapping", profile.Calls.Single());
        }

        [Fact]
        public void JiraSettingsAreReadWithTheTypedLogInAndSaved()
        {
            var profile = new Profile();
            // All four values are set before any command runs; the login save and the reads use
            // them as typed.
            var model = new JiraSetingModel(profile) { UserName = "u", Password = "p", UsersUrl = "U", PublicationUrl = "P" };

            model.SaveCommand.Execute(null);
            model.LoadCommand.Execute(null);
            model.SaveCommand.Execute(null);

            // Expected: one login save, the users and publication reads with their URLs, then one
            // save of each read list, users first.
            Assert.Equal(new[] { "login u/p", "users U", "publ P", "save users 1", "save publ 1" }, profile.Calls);
        }

        [Fact]
        public void NotesSaveEachNewRowOnItsOwnWithItsTimeThenTheOthersAndReadTheStoredRowsAgain()
        {
            var profile = new Profile();
            // 3 is the user id every saved note must carry.
            var model = new PersonalNotesModel(profile, 3);
            // New rows have no Id.
            model.Notes.Add(new NoteDto { Note = "call back" });
            model.Notes.Add(new NoteDto { Note = "send proof" });

            // Each new row is expected to be saved in its own call with its TimeStamp set to now.
            // The stored rows follow together with their TimeStamp kept. Afterwards Notes is read
            // again from GetAllNotes, which leaves only the stored row with Id 1.
            model.SaveCommand.Execute(null);

            Assert.Equal(new[] { "call back", "send proof", "old" }, profile.NoteSaves.Select(l => string.Join(",", l.Select(n => n.Note))));
            Assert.True(DateTime.Now - profile.NoteSaves[0][0].TimeStamp < TimeSpan.FromMinutes(1));
            Assert.Equal(new DateTime(2020, 5, 1), profile.NoteSaves[2][0].TimeStamp);
            Assert.All(profile.NoteSaves.SelectMany(l => l), n => Assert.Equal(3, n.UserId));
            Assert.Equal(new[] { 1 }, model.Notes.Select(n => n.Id));
        }

        /// <summary>
        /// Fake meetings controller: records each requested range formatted down to the second and
        /// each opened meeting's id, and returns meeting 6 every time.
        /// </summary>
        private class Meetings : IMeetingsController
        {
            public List<string> Calls = new List<string>();
            public IEnumerable<MeetingDto> GetMeetings(DateTime startDate, DateTime endDate)
            {
                // Formatting with seconds lets the test check that a range runs from 00:00:00 of
                // its first day to 23:59:59 of its last.
                Calls.Add(startDate.ToString("yyyy-MM-dd HH:mm:ss") + " - " + endDate.ToString("yyyy-MM-dd HH:mm:ss"));
                return new List<MeetingDto> { new MeetingDto { MeetingId = 6 } };
            }
            public bool ShowMeetingDetails(MeetingDto item) { Calls.Add("details " + item.MeetingId); return true; }
        }

        [Fact]
        public void MeetingsListTheWholeDaysOfThePeriodAndReloadAfterTheDetailsAreSaved()
        {
            var controller = new Meetings();
            var model = new MeetingsViewModel(controller);
            // The model is expected to open on the current month: the first read, made on
            // construction, runs from the first of this month to AddMonths(1).AddDays(-1), the
            // month's last day.
            DateTime first = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);

            model.StartDate = new DateTime(2024, 2, 1);
            model.EndDate = new DateTime(2024, 2, 29);
            // The picked dates carry no time; the read is expected to stretch the end to 23:59:59
            // so that meetings on the last day are included.
            model.ShowCommand.Execute(null);
            model.SelectedMeeting = model.Meetings[0];
            // Opening a meeting shows its details, and because that returns true the same range is
            // read again.
            model.OpenCommand.Execute(null);

            Assert.Equal(first.ToString("yyyy-MM-dd") + " 00:00:00 - " + first.AddMonths(1).AddDays(-1).ToString("yyyy-MM-dd") + " 23:59:59", controller.Calls[0]);
            Assert.Equal(new[] { "2024-02-01 00:00:00 - 2024-02-29 23:59:59", "details 6", "2024-02-01 00:00:00 - 2024-02-29 23:59:59" }, controller.Calls.Skip(1));
        }

        /// <summary>
        /// Fake accounts controller: one stored company file, an empty customer list, and null for
        /// vendors, invoices and bills.
        /// </summary>
        private class Accounts : IAccountsController
        {
            public List<QBFileDto> Saved;
            public bool ValidateQuickBookFiles() => true;
            public List<CustomerDto> GetCustomers() => new List<CustomerDto>();
            /// <summary>
            /// The customer list is empty while the others are null; the test expects the no-data
            /// message in both cases.
            /// </summary>
            public List<VendorDto> GetVendors() => null;
            public IEnumerable<InvoiceDto> GetAllInvoices() => null;
            public IEnumerable<BillDto> GetAllBills() => null;
            public List<QBFileDto> GetQuickBookFileList() => new List<QBFileDto> { new QBFileDto { File = "a.qbw" } };
            /// <summary>
            /// Keeps the list it is handed so the test can read the saved file names.
            /// </summary>
            public bool SaveQuickBookFileList(List<QBFileDto> files) { Saved = files; return true; }
            public QBHelper GetQBHelper() => null;
        }

        [Fact]
        public void CompanyFilesAreSavedWithTheAddedOneAndAnEmptyReadSaysSo()
        {
            var accounts = new Accounts();
            // The padded name is expected to be trimmed before it is added.
            var files = new QuickBookBrowserViewModel(accounts) { NewFile = " b.qbw " };

            files.AddCommand.Execute(null);
            // The save gets the stored file followed by the added one.
            files.SaveCommand.Execute(null);

            Assert.Equal(new[] { "a.qbw", "b.qbw" }, accounts.Saved.Select(f => f.File));
            // Message is checked straight after construction, so the read and the no-data check
            // are expected to happen when each model is built.
            Assert.StartsWith("No customers were read", new QuickBookCustomersViewModel(accounts).Message);
            Assert.StartsWith("No vendors were read", new QuickBookVendorsViewModel(accounts).Message);
            Assert.StartsWith("No invoices and bills were read", new QuickBookInvoicesViewModel(accounts).Message);
        }
    }
}
