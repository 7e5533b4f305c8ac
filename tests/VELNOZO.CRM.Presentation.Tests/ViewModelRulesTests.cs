/*
 * Checks view-model rules by giving each model a hand-written controller stub and asserting on the
 * model or the stub afterwards. The tools stub seeds one lead source. The production stub records
 * the arguments it receives and returns one row built from the key. Each test creates its own stub
 * and model, so no state carries between tests.
 */
using System.Collections.Generic;
using System.Linq;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Presentation.ViewModel;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Presentation.ViewModel.Model;
using VELNOZO.CRM.Service.Contracts.DTO;
using Xunit;

// Mono crashes when test classes load these assemblies' types on several threads at once: one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VELNOZO.CRM.Presentation.Tests
{
    public class ViewModelRulesTests
    {
        /// <summary>
        /// Only GetAllLS is overridden, so the model starts with exactly one lead source (ID 7,
        /// "Web", active "Y"), and every other member comes from FakeTools.
        /// </summary>
        private class Tools : FakeTools
        {
            public override List<ParentToolsDataDTO> GetAllLS() { return new List<ParentToolsDataDTO> { new ParentToolsDataDTO { ID = 7, Name = "Web", Active = "Y" } }; }
        }

        /// <summary>
        /// Every member returns null or does nothing except GetRsData, the one call the page-count
        /// test drives.
        /// </summary>
        private class Production : IProductionController
        {
            /// <summary>
            /// Holds the last GetRsData arguments joined with "/" so that one string comparison
            /// checks all five; it stays null until GetRsData runs.
            /// </summary>
            public string AskedType;
            public List<RSProductionsDTO> getRSProductionView() { return null; }
            public UserProfile GetCurrentUserProfile() { return null; }
            public ArtProductionData GetArtProductionData(int prod_id) { return null; }
            public List<FranchiseProductionDataDTO> GetWholeFranchiseData(string division) { return null; }
            public List<RSProductionsDTO> GetRsData(string type, int key_id, int parent_key_id, string division, bool is_fr)
            {
                // A bool concatenates as "True" or "False", so type "area", keys 12 and 3,
                // division "FR" and is_fr true give "area/12/3/FR/True".
                AskedType = type + "/" + key_id + "/" + parent_key_id + "/" + division + "/" + is_fr;
                // The single returned row carries key_id, so the test can tell that the model
                // stored exactly what the controller returned for that key.
                return new List<RSProductionsDTO> { new RSProductionsDTO { ReleaseID0 = key_id } };
            }
            public List<RSProductionMetaDTO> GetRSMetaData(int id) { return null; }
            public List<RSMetaHistory> GetMetaHistory(int prod_id) { return null; }
            public List<MailingGroupDto> GetMailingGroupsByMailingYear(int mailyear) { return null; }
            public List<ArtMethods> FillArtMethodsList() { return null; }
            public void CloseProductionUpdateViewNew() { }
            public void UpdateRSData(RSProductionsDTO item) { }
            public void UpdateMeta(List<RSProductionMetaDTO> l, int prod_id, int user_id) { }
            public List<int> GetRSHLList() { return null; }
            public void UpdateRSHL(List<int> whole_list, List<RSProductionsDTO> l) { }
            public List<RSApprDetailDTO> GetApprDetail(string area, int? releaseID) { return null; }
        }

        [Fact]
        public void LeadSourceSavedByTheToolsControllerShowsInTheDialog()
        {
            var model = new ToolsLSModel(new Tools());

            // Row 7 is edited and row 8 is added, so a count of 2 means the update changed the
            // seeded row in place instead of appending a copy.
            model.UpdateLeadSource(7, "Web site", "N");
            model.AddLeadSource(8, "Radio", "Y");

            var edited = model.LeadSources.Single(p => p.ID == 7);
            Assert.Equal("Web site", edited.Name);
            Assert.Equal("N", edited.Active);
            Assert.Equal(2, model.LeadSources.Count);
        }

        [Fact]
        public void PageCountViewReadsTheRowsOfItsKeyForTheExport()
        {
            var controller = new Production();
            // The constructor's "FR" and true become the division and is_fr parts of AskedType,
            // while Type, KeyID and ParentKeyID come from the initializer.
            var model = new RSProductionViewModel(controller, "FR", true) { Type = "area", KeyID = 12, ParentKeyID = 3 };

            // Refresh is expected to pass the model's key values to GetRsData and put the returned
            // rows in RSList.
            model.Refresh(0);

            Assert.Equal("area/12/3/FR/True", controller.AskedType);
            Assert.Equal(12, model.RSList.Single().ReleaseID0);
        }

        [Fact]
        public void SwitchingUserClearsTheProfile()
        {
            // PaymentType and ReportingUsers start at non-default values, and SetUser fills
            // UserDetails, so each assertion below can detect that the reset happened.
            var profile = new UserProfile { PaymentType = 2, ReportingUsers = new List<user> { new user() } };
            profile.SetUser(new user());

            profile.ResetToDefaultProfile();

            Assert.Null(profile.UserDetails);
            // Empty rather than Null: the reset is expected to leave an empty list, not to drop
            // the list.
            Assert.Empty(profile.ReportingUsers);
            Assert.Equal(0, profile.PaymentType);
        }
    }
}
