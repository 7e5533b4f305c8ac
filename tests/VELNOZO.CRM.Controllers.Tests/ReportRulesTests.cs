using System.Collections.Generic;
using VELNOZO.CRM.Controllers;
using VELNOZO.CRM.Presentation.ViewModel.Reports;
using VELNOZO.CRM.Service.Contracts.DTO;
using Xunit;

namespace VELNOZO.CRM.Controllers.Tests
{
    public class ReportRulesTests
    {
        [Fact]
        public void Each_report_type_opens_the_rdlc_its_code_names()
        {
            Assert.Equal("Callin.rdlc", ReportFiles.For(ReportTypes.TelemarketingCallin1));
            Assert.Equal("Callin2.rdlc", ReportFiles.For(ReportTypes.TelemarketingCallin2));
            Assert.Equal("ComparisonReportByRep.rdlc", ReportFiles.For(ReportTypes.ComparisonReportByPubl));
            Assert.Equal("OpenOrders.rdlc", ReportFiles.For(ReportTypes.OpenOrders));
        }

        [Fact]
        public void Id_lists_hold_the_checked_items_only_comma_separated()
        {
            var reps = new List<RepsDTO> { new RepsDTO { ID = 3, IsChecked = true }, new RepsDTO { ID = 5 }, new RepsDTO { ID = 8, IsChecked = true } };
            Assert.Equal("3,8", ReportPickerModel.IdList(reps, p => p.IsChecked, p => p.ID));
        }
    }
}
