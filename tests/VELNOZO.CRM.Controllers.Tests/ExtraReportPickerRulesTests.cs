using System.Collections.Generic;
using VELNOZO.CRM.Presentation.ViewModel.Reports;
using VELNOZO.CRM.Service.Contracts.DTO;
using Xunit;

namespace VELNOZO.CRM.Controllers.Tests
{
    // the rules the ExtraMessages pickers hand their data calls by
    public class ExtraReportPickerRulesTests
    {
        // mailings / payment types: nothing checked means all of them, never an empty in ()
        [Fact]
        public void NoneCheckedGivesEveryIdAndCheckedOnesGiveThemselves()
        {
            // With nothing checked, every id is given in list order.
            var mailings = new List<EnvelopsMailing> { new EnvelopsMailing { Id = 3 }, new EnvelopsMailing { Id = 5 } };
            Assert.Equal("3,5", ReportPickerModel.CheckedOrAll(mailings, p => p.IsChecked, p => p.Id));

            // Once one is checked, only that one is given.
            mailings[1].IsChecked = true;
            Assert.Equal("5", ReportPickerModel.CheckedOrAll(mailings, p => p.IsChecked, p => p.Id));
        }

        // the flyers-required pickers continue with a mailing, and a campaign / rep where "All" is unticked
        [Fact]
        public void FlyersPickerNeedsAMailingAndTheCampaignOrRepOfAnUntickedAll()
        {
            // A mailing count of 0 fails even with both All ticked.
            Assert.False(ReportPickerModel.HasPicks(0, true, "", true, ""));
            Assert.False(ReportPickerModel.HasPicks(1, false, "", true, ""));
            Assert.False(ReportPickerModel.HasPicks(1, true, "", false, ""));
            Assert.True(ReportPickerModel.HasPicks(1, true, "", true, ""));
            // Both All are unticked, but a campaign and a rep are given, so it passes.
            Assert.True(ReportPickerModel.HasPicks(2, false, "'North'", false, "7"));
        }

        // campaigns go to "campaign in (...)" quoted
        [Fact]
        public void CampaignsAreQuotedForTheInList()
        {
            // An apostrophe is doubled inside the quotes.
            Assert.Equal("'North','O''Hara'", ReportPickerModel.QuotedList(new[] { "North", "O'Hara" }));
            // An empty array gives an empty string.
            Assert.Equal("", ReportPickerModel.QuotedList(new string[0]));
        }

        // -99: every payment method (envelope / solo sales per mailing) and every rep (envelope not in by mailing)
        [Fact]
        public void AllIsMinus99()
        {
            Assert.Equal(-99, ReportPickerModel.MethodOrAll(null));
            Assert.Equal(4, ReportPickerModel.MethodOrAll(new PaymentMethodsDTO { PaymentMethodID = 4 }));
            // An empty rep string means every rep.
            Assert.Equal(-99, NotInMailingEnvPickerModel.RepOrAll(""));
            Assert.NotEqual(-99, NotInMailingEnvPickerModel.RepOrAll("3,5"));
        }
    }
}
