using System;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Service.Contracts.Workflow;
using Xunit;

namespace VELNOZO.CRM.Service.Contracts.Tests
{
    /// <summary>The workflow states carry WPF colours (PresentationCore), which Mono does not have: skipped there.</summary>
    public sealed class WpfFactAttribute : FactAttribute
    {
        public WpfFactAttribute()
        {
            if (Type.GetType("System.Windows.Media.Colors, PresentationCore, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35") == null)
                Skip = "needs WPF (PresentationCore)";
        }
    }

    public class WorkflowTests
    {
        [WpfFact]
        public void A_supplied_print_drop_not_approved_for_mail_waits_for_payment_before_shipping()
        {
            var workflow = new DirectMailDrop("D1");
            workflow.Initialize(new DocketDropDTO { AdSize = "Supplied Print " });

            Assert.Equal("Ready To Ship Pending Payment", workflow.getStateName());
        }

        [WpfFact]
        public void A_drop_whose_SOM_is_checked_before_it_was_printed_is_flagged_unknown()
        {
            var workflow = new DirectMailDrop("D2");
            workflow.Initialize(new DocketDropDTO { AdSize = "Full", DropSOMChecked = true });

            Assert.Equal("Unknown", workflow.getStateName());
        }

        [WpfFact]
        public void A_docket_is_approved_to_print_and_mail_only_when_every_drop_is_paid_for_print_and_mail()
        {
            var paid = new DocketDropDTO { HasJiraId = true, ArtApprovalChecked = true, DropAccApprPrintChecked = true, DropAccApprMailChecked = true };
            var printOnly = new DocketDropDTO { HasJiraId = true, ArtApprovalChecked = true, DropAccApprPrintChecked = true };

            var allPaid = new DirectMailDocket("100");
            allPaid.Initialize(new[] { paid, paid });
            var partly = new DirectMailDocket("101");
            partly.Initialize(new[] { paid, printOnly });

            Assert.Equal("Approved To Print & Mail", allPaid.getStateName());
            Assert.Equal("Approved To Print", partly.getStateName());
        }
    }
}
