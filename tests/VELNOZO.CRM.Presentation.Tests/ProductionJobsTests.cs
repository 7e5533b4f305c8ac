/*
 * Checks the production view models against a recorded controller, asserting which controller
 * methods they call and with which arguments once the user's input is set. Recorder<T> implements
 * any controller interface, keeps each call's input arguments in order, and answers from a table
 * of results keyed by method name. The tests cover the production grid and its update dialog with
 * their messenger notices, the art status dialog for several rows, the page count screen's loading
 * and saving, and saving the booking type and design for magazine sales.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using GalaSoft.MvvmLight.Messaging;
using VELNOZO.CRM.Common;
using VELNOZO.CRM.Presentation.ViewModel;
using VELNOZO.CRM.Presentation.ViewModel.Common;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;
using Xunit;

namespace VELNOZO.CRM.Presentation.Tests
{
    // Production jobs: the data calls their view models make with the user's input
    public class ProductionJobsTests
    {
        // a controller interface whose calls are recorded (method, arguments); Returns gives a method's result
        private class Recorder<T> : RealProxy
        {
            /// <summary>
            /// Method name and input arguments of each call, in call order.
            /// </summary>
            public readonly List<Tuple<string, object[]>> Calls = new List<Tuple<string, object[]>>();
            /// <summary>
            /// Results keyed by method name; a method with no entry returns null.
            /// </summary>
            public readonly Dictionary<string, object> Returns = new Dictionary<string, object>();

            public Recorder() : base(typeof(T)) { }

            public T Object { get { return (T)GetTransparentProxy(); } }

            public List<object[]> Args(string method)
            {
                // Returns one argument array per call of that method, oldest first, or an empty
                // list if it was never called.
                return Calls.Where(c => c.Item1 == method).Select(c => c.Item2).ToList();
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                // InArgs holds only the input arguments, so indexes count the method's
                // in-parameters.
                Calls.Add(Tuple.Create(call.MethodName, call.InArgs));
                object ret;
                Returns.TryGetValue(call.MethodName, out ret);
                // ret keeps its default null when Returns has no entry for the name.
                return new ReturnMessage(ret, null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void ProductionGridRowAndYearDriveTheUpdateAndTheGroupList()
        {
            var production = new Recorder<IProductionController>();
            // The group list the view model should show once a year is picked.
            production.Returns["GetMailingGroupsByMailingYear"] = new List<MailingGroupDto> { new MailingGroupDto { MailingGroupId = 9 } };
            var model = new ProductionViewModel(production.Object);
            var table = new DataTable();
            table.Columns.Add("prodid", typeof(int));
            table.Rows.Add(42);
            var sent = new List<Messages>();
            // Messenger.Default is shared across the process, so the test registers its own list
            // as recipient and unregisters it below, which keeps messages from other tests out of
            // the list afterwards.
            Messenger.Default.Register<Messages>(sent, m => sent.Add(m));

            // A row view of a one-column table; the view model is expected to read the prodid 42
            // from it.
            model.SelectedRow = table.DefaultView[0];
            model.SelectedYear = 2026;
            model.UpdateCommand.Execute(null);
            // The update dialog is built with the id that the grid selection produced.
            var update = new ProductionUpdateViewModel(model.ProductionIdSelected);
            update.SubmitCommand.Execute(null);
            Messenger.Default.Unregister(sent);

            Assert.Equal(42, model.ProductionIdSelected);
            Assert.Equal(2026, production.Args("GetMailingGroupsByMailingYear").Single()[0]);
            Assert.Equal(9, model.Groups.Single().MailingGroupId);
            // The update command and the dialog's submit each send one notice, in that order.
            Assert.Equal(new[] { Messages.ProductionUpdate, Messages.ProductionUpdateSubmit }, sent.ToArray());
            Assert.Equal(new[] { UpdateTypes.ArtIn, UpdateTypes.Proof, UpdateTypes.SignOff, UpdateTypes.All }, update.UpdateTypesList.ToArray());
        }

        [Fact]
        public void ArtStatusOfSeveralRowsWritesOnlyWhatTheUserSet()
        {
            var production = new Recorder<IProductionController>();
            // The defaults that PrepareDefaultData loads through the controller.
            production.Returns["GetArtProductionData"] = new ArtProductionData { FileName = "", ArtMethod = "NA" };
            var model = new ProductionUpdateNewViewModel(production.Object);
            model.PrepareDefaultData(-1);
            var proof = new DateTime(2026, 3, 2);
            // Values already stored for a row; every field the user did not set must keep its
            // stored value.
            var stored = new ArtProductionData { ArtInDate = new DateTime(2026, 1, 5), SignOffDate = new DateTime(2026, 2, 1), ArtMethod = "Email", FileName = "ad.pdf" };

            model.ProofDate = proof;
            model.IsThisArea = true;
            model.OkCommand.Execute(null);
            // Applies the dialog's result to the stored data, and only ProofDate, the one value
            // set, may change.
            ArtProductionData result = model.GetArtResult(stored);

            Assert.Equal(new DateTime(2026, 1, 5), result.ArtInDate);
            Assert.Equal(proof, result.ProofDate);
            Assert.Equal(new DateTime(2026, 2, 1), result.SignOffDate);
            Assert.Equal("Email", result.ArtMethod);
            Assert.Equal("ad.pdf", result.FileName);
            Assert.Equal(1, result.OperCode);
            Assert.Equal(1, model.ButtonCode);
            // OK is expected to close the dialog through the controller exactly once.
            Assert.Single(production.Args("CloseProductionUpdateViewNew"));
        }

        [Fact]
        public void PageCountShowsTheSelectedReleaseAndSavesWhatWasEdited()
        {
            var production = new Recorder<IProductionController>();
            var hl = new List<int> { 7 };
            // The same list instance must come back as the first argument of UpdateRSHL.
            production.Returns["GetRSHLList"] = hl;
            // UserID 5 is expected as text on each saved row and as the last argument of
            // UpdateMeta.
            var model = new RSProductionViewModel(production.Object, "FR", true) { UserID = 5 };
            // IsChanged marks what Save must write; the second row and the second meta entry are
            // unchanged and must not be saved.
            var edited = new RSProductionsDTO { ReleaseID0 = 7, Area = "North", PageCount = 24, IsChanged = true };
            model.RSList = new List<RSProductionsDTO> { edited, new RSProductionsDTO { ReleaseID0 = 8 } };
            model.SelectedItem = edited;
            // Loading details for the selected row: its release 7 drives GetRSMetaData and,
            // together with its area, GetApprDetail.
            model.InitDetails();
            var meta = new RSProductionMetaDTO { ID = 3, BinValue = true, IsChanged = true };
            model.MetaData = new List<RSProductionMetaDTO> { meta, new RSProductionMetaDTO { ID = 4 } };

            model.SaveCommand.Execute(null);

            Assert.Equal(7, production.Args("GetRSMetaData").Single()[0]);
            Assert.Equal(new object[] { "North", 7 }, production.Args("GetApprDetail").Single());
            Assert.Same(edited, production.Args("UpdateRSData").Single()[0]);
            Assert.Equal("5", edited.RSPUserID);
            object[] rshl = production.Args("UpdateRSHL").Single();
            Assert.Same(hl, rshl[0]);
            Assert.Same(edited, ((List<RSProductionsDTO>)rshl[1]).Single());
            object[] saved = production.Args("UpdateMeta").Single();
            Assert.Same(meta, ((List<RSProductionMetaDTO>)saved[0]).Single());
            // After the changed meta list come the release 7 and the user 5.
            Assert.Equal(new object[] { 7, 5 }, saved.Skip(1));
        }

        [Fact]
        public void EditMagazineOrdersSavesThePickedBookingTypeAndDesignOfEverySale()
        {
            var clients = new Recorder<IClientListController>();
            var sales = new List<SalesDetailDto> { new SalesDetailDto { Id = 3 }, new SalesDetailDto { Id = 4 } };
            // Two sales plus two parallel int lists; the test expects one call per sale for each
            // of the two updates.
            var model = new EditMagOrdersViewModel(clients.Object, sales, 2026, new List<int> { 11, 12 }, new List<int> { 1, 1 });
            bool closed = false;
            model.Saved += () => closed = true;

            model.SelectedBookingType = new BookingTypeDTO { ID = 2, Name = "Renewal" };
            model.SelectedDesign = new DesignOptionDTO { ID = 5, Name = "Full" };
            model.SaveCommand.Execute(null);

            // Each call takes the picked id, then the sale id: booking type 2 for sales 3 and 4.
            Assert.Equal(new[] { "2/3", "2/4" }, clients.Args("UpdateSalesDetailBookingType").Select(a => a[0] + "/" + a[1]));
            Assert.Equal(new[] { "5/3", "5/4" }, clients.Args("UpdateSalesDetailDesignOption").Select(a => a[0] + "/" + a[1]));
            Assert.True(closed);
        }
    }
}
