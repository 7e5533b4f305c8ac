using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Presentation.ViewModel.Reports;
using VELNOZO.CRM.Service.Contracts.DTO;
using System.Xml.Linq;
using Xunit;
using DialogResult = System.Windows.Forms.DialogResult;

namespace VELNOZO.CRM.Presentation.Tests
{
    public class ReportPickerViewsTests
    {
        // a controller that answers the reps / years lists and records the calls (the date and rep pickers' models hold
        // Visibility properties, which need PresentationCore: they can't be loaded here)
        private class Fake : RealProxy
        {
            public readonly List<string> Calls = new List<string>();

            public Fake(Type type) : base(type) { }

            /// <summary>
            /// GetTransparentProxy gives an object typed as T whose every call goes to Invoke.
            /// </summary>
            public T As<T>() { return (T)this.GetTransparentProxy(); }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                this.Calls.Add(call.MethodName);
                object result = null;
                if (call.MethodName == "GetActiveSalesmans")
                    result = new List<RepsDTO>();
                else if (call.MethodName == "GetYears")
                    result = new List<EnvelopsYears> { new EnvelopsYears { Year = "2024" }, new EnvelopsYears { Year = "2025" } };
                // Passes no out arguments; ReturnMessage ties the result to the call it answers.
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        // each Visibility / enabling flag the controllers set on a picker's model is bound on the picker's element it names
        [Fact]
        public void Pickers_bind_the_flags_their_controllers_set()
        {
            // Bound returns its matches sorted, so each expected array is in alphabetical order.
            Assert.Equal(new[] { "DataParameters", "IsPaymentTypeVisible", "IsTeam", "NoticeVisible" },
                Bound("VELNOZO.CRM/VELNOZO.CRM.Presentation.View/reports/MailingListPickerView.xaml", "Visibility", "IsTeam", "NoticeVisible", "DataParameters", "IsPaymentTypeVisible"));
            Assert.Equal(new[] { "IsMultipleVisible", "IsPaymentTypeVisible" },
                Bound("VELNOZO.CRM/VELNOZO.CRM.Presentation.View/reports/DatePickerView.xaml", "Visibility", "IsMultipleVisible", "IsPaymentTypeVisible"));
            Assert.Equal(new[] { "IsPanelVisible" }, Bound("ViewLibrary/reports/FlyersRequiredPicker.xaml", "Visibility", "IsPanelVisible"));
            // a rep (SwitchReps false) can't tick "All reps"
            Assert.Equal(new[] { "SwitchReps" }, Bound("ViewLibrary/reports/FlyersRequiredPicker.xaml", "IsEnabled", "SwitchReps"));
        }

        // the flags of the list that the view binds to the attribute
        private static string[] Bound(string view, string attribute, params string[] flags)
        {
            // The path climbs two folders up from this file's folder to reach the view project.
            XDocument doc = XDocument.Load(Path.Combine(Here(), "..", "..", "VELNOZO.CRM.Presentation.View", "src", view));
            // Takes every element's value for that attribute, wherever the element sits in the
            // tree.
            var bound = doc.Descendants().Select(e => (string)e.Attribute(attribute)).Where(v => v != null).ToList();
            // Only an exact "{Binding Name}" counts; a binding written with further settings would
            // not match.
            return flags.Where(f => bound.Contains("{Binding " + f + "}")).OrderBy(f => f).ToArray();
        }

        /// <summary>
        /// CallerFilePath fills in this source file's path at compile time, so the lookup doesn't
        /// depend on the folder the tests run from.
        /// </summary>
        private static string Here([CallerFilePath] string path = "")
        {
            return Path.GetDirectoryName(path);
        }

        [Fact]
        public void Campaign_contribution_and_new_clients_pickers_give_the_controller_their_ok()
        {
            var reports = new Fake(typeof(IReportHostController));
            var model = new CampaignContributionPickerModel(reports.As<IReportHostController>(), new Fake(typeof(IClientListController)).As<IClientListController>());

            // OK sets ButtonCode 1 and closes the picker through the host controller.
            model.OkCommand.Execute(null);
            Assert.Equal(1, model.ButtonCode);
            Assert.Equal("CloseCampaignContributionPicker", reports.Calls.Last());
            // Cancel sets 0 and closes it too, hence two close calls.
            model.CancelCommand.Execute(null);
            Assert.Equal(0, model.ButtonCode);
            Assert.Equal(2, reports.Calls.Count(p => p == "CloseCampaignContributionPicker"));

            var clients = new NewClientPickerModel(reports.As<IReportHostController>(), 9, 4);
            // The new clients picker starts on Cancel until OK is run.
            Assert.Equal(DialogResult.Cancel, clients.DialogResult);
            clients.OkCommand.Execute(null);
            Assert.Equal(DialogResult.OK, clients.DialogResult);
        }
    }
}
