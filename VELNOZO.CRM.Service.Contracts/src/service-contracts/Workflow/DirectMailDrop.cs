using VELNOZO.CRM.Service.Contracts.DTO;
using System.Collections.Generic;
using Stateless;
using Stateless.Graph;
using System.Windows.Media;
using System.Data;
using System;

namespace VELNOZO.CRM.Service.Contracts.Workflow {
    /// <summary>
    /// One instance per drop: the States dictionary and the machine are instance fields, so each
    /// drop builds its own state objects.
    /// </summary>
    public class DirectMailDrop {
        /// <summary>
        /// Inputs to the machine. Next follows the default forward edge of whichever state is
        /// current, so the same trigger leads to different places (Booked to ArtInProgress, Shipped
        /// to DeliveryVerified). Most other members are named after the state they lead to and let
        /// a step leave the default path.
        /// </summary>
        private enum Trigger {
            Next,
            Cancel,
            Hold,
            Recycle,
            Recycled,
            Unknown,
            BookedAndPaid,
            ApprovedToPrintMail,
            ReadyToShipPendingPayment,
            ReadyToShipPendingPT,
            ApprovedPendingPayment,
            SOMCreated,
            PrintandHoldAvailableInventory,
            PrintandHoldOutOfStock,
            DeliveryVerified
        }

        /// <summary>
        /// Configured once in the constructor. Its initial state and every Permit destination come
        /// from States, so its current state is always one of those instances.
        /// </summary>
        readonly StateMachine<DirectMailState, Trigger> _machine;
        /// <summary>
        /// Set by StateTransitioned to the source of the most recent transition. It holds Booked
        /// until the first transition fires.
        /// </summary>
        private DirectMailState _lastState;
        /// <summary>
        /// Optional and possibly null; it appears only in the exception messages raised for
        /// disallowed transitions.
        /// </summary>
        private readonly string _dropId;

        /// <summary>
        /// Per-instance table mapping the short keys used throughout this class to state objects.
        /// Every initial-state, Configure, Permit and IsInState call looks its state up here, so a
        /// key that is not present throws KeyNotFoundException. Each value takes a label, a color
        /// and, for most entries, a third text; the last eight entries omit it.
        /// </summary>
        private readonly Dictionary<string, DirectMailState> States = new Dictionary<string, DirectMailState>() {
            { "Booked", new DirectMailState("Booked", Colors.Aqua, "Client Service to initiate artwork & approval")},
            { "BookedAndPaid", new DirectMailState("Booked & Paid", Colors.Aqua, "Client Service to initiate artwork & approval")},
            { "ArtInProgress", new DirectMailState("Art In Progress", Colors.SkyBlue, "Client Service to get art approved")},
            {"ApprovedPendingPayment", new DirectMailState("Approved Pending Payment", Colors.PaleGoldenrod, "AR required to collect payment")},
            { "ApprovedToPrint", new DirectMailState("Approved to Print", Colors.LimeGreen, "Output to add to a print run")},
            { "ApprovedToPrintMail", new DirectMailState("Approved to Print & Mail", Colors.YellowGreen, "Output to add to a print run")},
            { "InPrintProduction", new DirectMailState("In Print Production", Colors.DeepSkyBlue, "Logistics to create ADS labels")},
            { "ReadyToShip", new DirectMailState("Ready To Ship", Colors.Lime, "Ship to distribution")},
            { "ReadyToShipPendingPayment", new DirectMailState("Ready To Ship Pending Payment", Colors.Bisque, "Collect payment and ship")},
            { "ReadyToShipPendingPT", new DirectMailState("Ready to Ship Pending PT", Colors.Bisque, "Create targeting and ship")},
            { "SOMCreated", new DirectMailState("SOM Created", Colors.OrangeRed, "Confirm shipping progress")},
            { "Shipped", new DirectMailState("Shipped", Colors.Orange, "Logistics to confirm delivery")},
            { "DeliveryVerified", new DirectMailState("Delivery Verified", Colors.Coral)},
            { "Cancelled", new DirectMailState("Cancelled", Colors.Red)},
            { "OnHold", new DirectMailState("On Hold", Colors.SandyBrown)},
            { "ToBeRecycled", new DirectMailState("To Be Recycled", Colors.LemonChiffon)},
            { "Recycled", new DirectMailState("Recycled", Colors.Tomato)},
            { "Unknown", new DirectMailState("Unknown", Colors.Red)},
            { "PrintandHoldAvailableInventory", new DirectMailState("Available Inventory", Colors.OrangeRed)},
            { "PrintandHoldOutOfStock", new DirectMailState("Out-Of-Stock", Colors.Lime)}
        };

        /// <summary>
        /// Builds the transition table for a new drop in Booked. DeliveryVerified, Cancelled,
        /// OnHold and Recycled are never configured, so no trigger leaves them, and ToBeRecycled
        /// permits only Recycled. Once the machine reaches one of these states, any other trigger
        /// throws.
        /// </summary>
        public DirectMailDrop(string dropId = null) {
            _dropId = dropId;

            // _lastState starts equal to the initial state, so it is never null before the first
            // transition.
            _machine = new StateMachine<DirectMailState, Trigger>(States["Booked"]);
            _lastState = States["Booked"];

            // Every completed transition passes through StateTransitioned, including one to
            // Unknown fired from the unhandled-trigger handler.
            _machine.OnTransitioned(t => StateTransitioned(t.Trigger, t.Source, t.Destination));

            // Booked can go straight to ApprovedPendingPayment and skip ArtInProgress. Initialize
            // takes that route when art is approved and HasJiraId is not set.
            _machine.Configure(States["Booked"])
                .Permit(Trigger.BookedAndPaid, States["BookedAndPaid"])
                .Permit(Trigger.Next, States["ArtInProgress"])
                .Permit(Trigger.ApprovedPendingPayment, States["ApprovedPendingPayment"])
                .Permit(Trigger.Cancel, States["Cancelled"])
                .Permit(Trigger.Hold, States["OnHold"])
                .Permit(Trigger.Unknown, States["Unknown"]);

            _machine.Configure(States["BookedAndPaid"])
                .Permit(Trigger.Next, States["ArtInProgress"])
                .Permit(Trigger.ApprovedPendingPayment, States["ApprovedPendingPayment"])
                .Permit(Trigger.Cancel, States["Cancelled"])
                .Permit(Trigger.Hold, States["OnHold"])
                .Permit(Trigger.Unknown, States["Unknown"]);

            // Next from ArtInProgress leads to ApprovedPendingPayment, the same state that Booked
            // reaches directly with Trigger.ApprovedPendingPayment.
            _machine.Configure(States["ArtInProgress"])
                .Permit(Trigger.Next, States["ApprovedPendingPayment"])
                .Permit(Trigger.Cancel, States["Cancelled"])
                .Permit(Trigger.Hold, States["OnHold"])
                .Permit(Trigger.Unknown, States["Unknown"]);
            _machine.Configure(States["ApprovedPendingPayment"])
                .Permit(Trigger.Next, States["ApprovedToPrint"])
                .Permit(Trigger.Cancel, States["Cancelled"])
                .Permit(Trigger.Hold, States["OnHold"])
                .Permit(Trigger.Unknown, States["Unknown"]);

            // Cancel is permitted only from Booked through ApprovedToPrintMail and from Unknown.
            // From InPrintProduction onward it is not configured, so
            // NextFromConditional(Trigger.Cancel) throws there.
            _machine.Configure(States["ApprovedToPrint"])
                .Permit(Trigger.ApprovedToPrintMail, States["ApprovedToPrintMail"])
                .Permit(Trigger.Next, States["InPrintProduction"])
                .Permit(Trigger.Cancel, States["Cancelled"])
                .Permit(Trigger.Hold, States["OnHold"])
                .Permit(Trigger.Unknown, States["Unknown"]);

            _machine.Configure(States["ApprovedToPrintMail"])
                .Permit(Trigger.Next, States["InPrintProduction"])
                .Permit(Trigger.Cancel, States["Cancelled"])
                .Permit(Trigger.Hold, States["OnHold"])
                .Permit(Trigger.Unknown, States["Unknown"]);

            
            // InPrintProduction fans out to five forward targets chosen by explicit triggers, and
            // Next is the plain ReadyToShip path. DeliveryVerified is permitted from here and from
            // every later shipping state, so a drop can be marked delivered without passing
            // through Shipped.
            _machine.Configure(States["InPrintProduction"])
                .Permit(Trigger.PrintandHoldAvailableInventory, States["PrintandHoldAvailableInventory"])
                .Permit(Trigger.PrintandHoldOutOfStock, States["PrintandHoldOutOfStock"])
                .Permit(Trigger.ReadyToShipPendingPayment, States["ReadyToShipPendingPayment"])
                .Permit(Trigger.ReadyToShipPendingPT, States["ReadyToShipPendingPT"])
                .Permit(Trigger.Next, States["ReadyToShip"])
                .Permit(Trigger.Hold, States["OnHold"])
                .Permit(Trigger.Recycle, States["ToBeRecycled"])
                .Permit(Trigger.Unknown, States["Unknown"])
                .Permit(Trigger.DeliveryVerified, States["DeliveryVerified"]);

            // Here Next and ReadyToShipPendingPT lead to the same state, and there is no edge to
            // ReadyToShip or SOMCreated. A drop in this state reaches SOMCreated only after moving
            // to ReadyToShipPendingPT.
            _machine.Configure(States["ReadyToShipPendingPayment"])
                .Permit(Trigger.PrintandHoldAvailableInventory, States["PrintandHoldAvailableInventory"])
                .Permit(Trigger.PrintandHoldOutOfStock, States["PrintandHoldOutOfStock"])
                .Permit(Trigger.ReadyToShipPendingPT, States["ReadyToShipPendingPT"])
                .Permit(Trigger.Next, States["ReadyToShipPendingPT"])
                .Permit(Trigger.Hold, States["OnHold"])
                .Permit(Trigger.Recycle, States["ToBeRecycled"])
                .Permit(Trigger.Unknown, States["Unknown"])
                .Permit(Trigger.DeliveryVerified, States["DeliveryVerified"]);

            // Next goes to ReadyToShip, while SOMCreated can also be fired directly from here.
            // ReadyToShipPendingPayment and ReadyToShipPendingPT each permit a move to the other.
            _machine.Configure(States["ReadyToShipPendingPT"])
                .Permit(Trigger.PrintandHoldAvailableInventory, States["PrintandHoldAvailableInventory"])
                .Permit(Trigger.PrintandHoldOutOfStock, States["PrintandHoldOutOfStock"])
                .Permit(Trigger.ReadyToShipPendingPayment, States["ReadyToShipPendingPayment"])
                .Permit(Trigger.Next, States["ReadyToShip"])
                .Permit(Trigger.SOMCreated, States["SOMCreated"])
                .Permit(Trigger.Hold, States["OnHold"])
                .Permit(Trigger.Recycle, States["ToBeRecycled"])
                .Permit(Trigger.Unknown, States["Unknown"])
                .Permit(Trigger.DeliveryVerified, States["DeliveryVerified"]);

            // Next and SOMCreated both reach SOMCreated, so either trigger works from ReadyToShip.
            _machine.Configure(States["ReadyToShip"])
                .Permit(Trigger.Next, States["SOMCreated"])
                .Permit(Trigger.SOMCreated, States["SOMCreated"])
                .Permit(Trigger.Hold, States["OnHold"])
                .Permit(Trigger.Recycle, States["ToBeRecycled"])
                .Permit(Trigger.Unknown, States["Unknown"])
                .Permit(Trigger.DeliveryVerified, States["DeliveryVerified"]);

            _machine.Configure(States["SOMCreated"])
                .Permit(Trigger.Next, States["Shipped"])
                .Permit(Trigger.Hold, States["OnHold"])
                .Permit(Trigger.Recycle, States["ToBeRecycled"])
                .Permit(Trigger.Unknown, States["Unknown"])
                .Permit(Trigger.DeliveryVerified, States["DeliveryVerified"]);

            // Shipped has no Hold, Cancel or Recycle exit. DeliveryVerified is reachable with
            // either Next or its own trigger.
            _machine.Configure(States["Shipped"])
                .Permit(Trigger.Next, States["DeliveryVerified"])
                .Permit(Trigger.Unknown, States["Unknown"])
                .Permit(Trigger.DeliveryVerified, States["DeliveryVerified"]);

            // ToBeRecycled has a single exit and no Unknown edge, so any other trigger here
            // reaches the unhandled-trigger handler and throws.
            _machine.Configure(States["ToBeRecycled"])
                .Permit(Trigger.Recycled, States["Recycled"]);

            // Unknown has exits only to Cancelled, ToBeRecycled, Recycled, OnHold and
            // DeliveryVerified. It has no forward edge, so the progression steps in Initialize
            // cannot leave it.
            _machine.Configure(States["Unknown"])
                .Permit(Trigger.Cancel, States["Cancelled"])
                .Permit(Trigger.Recycle, States["ToBeRecycled"])
                .Permit(Trigger.Recycled, States["Recycled"])
                .Permit(Trigger.Hold, States["OnHold"])
                .Permit(Trigger.DeliveryVerified, States["DeliveryVerified"]);

            // Available inventory can move to out-of-stock, but no edge leads back.
            _machine.Configure(States["PrintandHoldAvailableInventory"])
                .Permit(Trigger.PrintandHoldOutOfStock, States["PrintandHoldOutOfStock"])
                .Permit(Trigger.Hold, States["OnHold"])
                .Permit(Trigger.Recycle, States["ToBeRecycled"])
                .Permit(Trigger.Unknown, States["Unknown"]);

            // Out-of-stock has no edge to any shipping state; only Hold, Recycle or Unknown leave
            // it.
            _machine.Configure(States["PrintandHoldOutOfStock"])
                .Permit(Trigger.Hold, States["OnHold"])
                .Permit(Trigger.Recycle, States["ToBeRecycled"])
                .Permit(Trigger.Unknown, States["Unknown"]);

            // Runs when Fire is called with a trigger that the current state does not permit.
            _machine.OnUnhandledTrigger((state, trigger) => {
                // Redirects to Unknown when the current state allows it. CanFire(Trigger.Unknown)
                // is false in Unknown, in ToBeRecycled and in the four unconfigured states, so in
                // those the handler throws instead; the message holds the drop id, the current
                // state name and the rejected trigger.
                if (!_machine.IsInState(States["Unknown"]) && _machine.CanFire(Trigger.Unknown)) {
                    _machine.Fire(Trigger.Unknown);
                } else {
                    throw new Exception($"Unexpected workflow transition: {_dropId} {state.Name} -> {trigger}");
                }
            });
        }

        /// <summary>
        /// Replays a drop's flags onto an instance still in Booked, one step per milestone, in the
        /// order the milestones happen. Each NextFromState step fires only if the machine is in the
        /// state the earlier steps should have produced; otherwise it moves to Unknown, which no
        /// later progression step leaves. Example: with only HasJiraId set, Booked takes Next to
        /// ArtInProgress and every later step is skipped. With only DropOnRunChecked set, that step
        /// finds Booked instead of ApprovedToPrint, and the drop ends in Unknown.
        /// </summary>
        public void Initialize(DocketDropStatusSoloReqDatesDTO drop) {
            // A supplied-print drop is treated as having passed every step up to printing. These
            // five flags are written into the caller's object before any of them is read, so the
            // changes stay visible after the call. AdSize must not be null, since Trim is called
            // on it.
            if (drop.AdSize.Trim() == "Supplied Print") {
                drop.ArtApproved = true;
                drop.HasJiraId = true;
                drop.DropApprPrintApproved = true;
                drop.DropOnRunChecked = true;
                drop.DropPrinted = true;
            }

            // Either approval flag moves Booked to BookedAndPaid. If neither is set, the machine
            // stays in Booked, and the next steps accept either state.
            if (drop.DropApprPrintApproved || drop.DropAccApprMailChecked) {
                NextFromState("Booked", Trigger.BookedAndPaid);
            }

            // Next from either Booked or BookedAndPaid lands in ArtInProgress.
            if (drop.HasJiraId) {
                NextFromState(new List<string>() { "Booked", "BookedAndPaid" });
            }

            // Approved art without HasJiraId goes straight to ApprovedPendingPayment. The next
            // step requires HasJiraId, so exactly one of the two routes runs whenever ArtApproved
            // is set.
            if (!drop.HasJiraId && drop.ArtApproved) {
                NextFromState(new List<string>() { "Booked", "BookedAndPaid" }, Trigger.ApprovedPendingPayment);
            }

            // With both flags set, the HasJiraId step above has reached ArtInProgress, and this
            // step advances it to ApprovedPendingPayment.
            if (drop.HasJiraId && drop.ArtApproved) {
                NextFromState("ArtInProgress");
            }

            // Print approval moves ApprovedPendingPayment to ApprovedToPrint. Both routes above
            // end in ApprovedPendingPayment, so this step works for either.
            if (drop.ArtApproved && drop.DropApprPrintApproved) {
                NextFromState("ApprovedPendingPayment");
            }

            // Mail approval diverts the drop to ApprovedToPrintMail. Without it the machine stays
            // in ApprovedToPrint, and the next step accepts both states.
            if (drop.ArtApproved && drop.DropApprPrintApproved && drop.DropAccApprMailChecked) {
                NextFromState("ApprovedToPrint", Trigger.ApprovedToPrintMail);
            }

            // Being on a run moves either approved state to InPrintProduction with Next.
            if (drop.DropOnRunChecked) {
                NextFromState(new List<string>() { "ApprovedToPrint", "ApprovedToPrintMail" });
            }

            // At most one branch of this chain runs, and only for a printed drop. The first branch
            // takes drops without mail approval to ReadyToShipPendingPayment, so every later
            // branch runs only when mail approval is set.
            if (drop.DropPrinted && !drop.DropAccApprMailChecked) {
                NextFromState("InPrintProduction", Trigger.ReadyToShipPendingPayment);
            } else if (drop.DropPrinted && drop.SoloDropTypeId == 5 &&  drop.SoloDropQty > 0) {
                NextFromState(new List<string>() { "InPrintProduction", "ReadyToShipPendingPT", "ReadyToShipPendingPayment" }, Trigger.PrintandHoldAvailableInventory);
            } else if (drop.DropPrinted && drop.SoloDropTypeId == 5 && drop.SoloDropQty == 0) {
                NextFromState(new List<string>() { "InPrintProduction", "ReadyToShipPendingPT", "ReadyToShipPendingPayment", "PrintandHoldAvailableInventory" }, Trigger.PrintandHoldOutOfStock);
            } else if (drop.DropPrinted && drop.DropAccApprMailChecked && !(new List<int>() { 6, 3 }.Contains(drop.DistributionApprovalStatusId))) {
                NextFromState(new List<string>() { "InPrintProduction", "ReadyToShipPendingPayment" }, Trigger.ReadyToShipPendingPT);
            } else if (drop.DropPrinted) {
                NextFromState("InPrintProduction");
            }

            // SOMCreated is accepted only from ReadyToShipPendingPT or ReadyToShip. A drop left in
            // ReadyToShipPendingPayment or in either print-and-hold state moves to Unknown here.
            if (drop.DropSOMChecked) {
                NextFromState(new List<string>() { "ReadyToShipPendingPT", "ReadyToShip" }, Trigger.SOMCreated);
            }

            // Shipping advances SOMCreated to Shipped with Next.
            if (drop.DropShippedChecked) {
                NextFromState("SOMCreated");
            }

            // Delivery verification applies only when no cancel or recycle flag is set; the hold
            // flag is not checked. It uses NextFromConditional, so a drop whose state has no
            // DeliveryVerified edge, such as ArtInProgress, throws instead of moving to Unknown.
            if (drop.DelVerChecked && drop.DropCancelled == false && drop.DropTobeRecycled==false && drop.DropRecycled==false) {
                NextFromConditional(Trigger.DeliveryVerified);
            }

            // DeliveryVerified has no configured exits, so returning here stops a set DropOnHold
            // flag from firing Hold and throwing.
            if (_machine.IsInState(States["DeliveryVerified"])) return;

            // Cancel is permitted only up to ApprovedToPrintMail and from Unknown, so a cancelled
            // drop that reached InPrintProduction throws.
            if (drop.DropCancelled == true) {
                NextFromConditional(Trigger.Cancel);
            }

            // These closing steps run in sequence from whatever state the previous one left. After
            // Cancel the machine is in Cancelled, which permits nothing, so a drop flagged both
            // cancelled and on hold throws.
            if (drop.DropOnHold == true) {
                NextFromConditional(Trigger.Hold);
            }

            // Recycle followed by Recycled is the one pair that chains, because ToBeRecycled
            // permits only Recycled. Recycled on its own succeeds only from Unknown; from any
            // other state CanFire is false and it throws.
            if (drop.DropTobeRecycled == true) {
                NextFromConditional(Trigger.Recycle);
            }

            if (drop.DropRecycled == true) {
                NextFromConditional(Trigger.Recycled);
            }
        }

        /// <summary>
        /// Runs the same step sequence as the overload above, reading the flags under this DTO's
        /// property names (ArtApprovalChecked, DropAccApprPrintChecked, DropAcctApprMailChecked).
        /// The branches and their order match, so the overloads have to be kept in step.
        /// </summary>
        public void Initialize(SoloDropViewDataDTO drop) {
            if (drop.AdSize.Trim() == "Supplied Print") {
                drop.ArtApprovalChecked = true;
                drop.HasJiraId = true;
                drop.DropAccApprPrintChecked = true;
                drop.DropOnRunChecked = true;
                drop.DropPrinted = true;
            }

            if (drop.DropAccApprPrintChecked || drop.DropAcctApprMailChecked) {
                NextFromState("Booked", Trigger.BookedAndPaid);
            }

            if (drop.HasJiraId) {
                NextFromState(new List<string>() { "Booked", "BookedAndPaid" });
            }

            if (!drop.HasJiraId && drop.ArtApprovalChecked) {
                NextFromState(new List<string>() { "Booked", "BookedAndPaid" }, Trigger.ApprovedPendingPayment);
            }

            if (drop.HasJiraId && drop.ArtApprovalChecked) {
                NextFromState("ArtInProgress");
            }

            if (drop.ArtApprovalChecked && drop.DropAccApprPrintChecked) {
                NextFromState("ApprovedPendingPayment");
            }

            if (drop.ArtApprovalChecked && drop.DropAccApprPrintChecked && drop.DropAcctApprMailChecked) {
                NextFromState("ApprovedToPrint", Trigger.ApprovedToPrintMail);
            }

            if (drop.DropOnRunChecked) {
                NextFromState(new List<string>() { "ApprovedToPrint", "ApprovedToPrintMail" });
            }

            if (drop.DropPrinted && !drop.DropAcctApprMailChecked) {
                NextFromState("InPrintProduction", Trigger.ReadyToShipPendingPayment);
            } else if (drop.DropPrinted && drop.SoloDropTypeId == 5 && drop.SoloDropQty > 0) {
                NextFromState(new List<string>() { "InPrintProduction", "ReadyToShipPendingPT", "ReadyToShipPendingPayment" }, Trigger.PrintandHoldAvailableInventory);
            } else if (drop.DropPrinted && drop.SoloDropTypeId == 5 && drop.SoloDropQty == 0) {
                NextFromState(new List<string>() { "InPrintProduction", "ReadyToShipPendingPT", "ReadyToShipPendingPayment", "PrintandHoldAvailableInventory" }, Trigger.PrintandHoldOutOfStock);
            } else if (drop.DropPrinted && drop.DropAcctApprMailChecked && !(new List<int>() { 6, 3 }.Contains(drop.DistributionApprovalStatusId))) {
                NextFromState(new List<string>() { "InPrintProduction", "ReadyToShipPendingPayment" }, Trigger.ReadyToShipPendingPT);
            } else if (drop.DropPrinted) {
                NextFromState("InPrintProduction");
            }

            if (drop.DropSOMChecked) {
                NextFromState(new List<string>() { "ReadyToShipPendingPT", "ReadyToShip" }, Trigger.SOMCreated);
            }

            if (drop.DropShippedChecked) {
                NextFromState("SOMCreated");
            }

            if (drop.DelVerChecked && drop.DropCancelled == false && drop.DropTobeRecycled == false && drop.DropRecycled == false) {
                NextFromConditional(Trigger.DeliveryVerified);
            }

            if (_machine.IsInState(States["DeliveryVerified"])) return;

            if (drop.DropCancelled == true) {
                NextFromConditional(Trigger.Cancel);
            }

            if (drop.DropOnHold == true) {
                NextFromConditional(Trigger.Hold);
            }

            if (drop.DropTobeRecycled == true) {
                NextFromConditional(Trigger.Recycle);
            }

            if (drop.DropRecycled == true) {
                NextFromConditional(Trigger.Recycled);
            }
        }

        /// <summary>
        /// Runs the same sequence for DocketDropDTO, whose mail-approval flag is named
        /// DropAccApprMailChecked.
        /// </summary>
        public void Initialize(DocketDropDTO drop) {
            if (drop.AdSize.Trim() == "Supplied Print") {
                drop.ArtApprovalChecked = true;
                drop.HasJiraId = true;
                drop.DropAccApprPrintChecked = true;
                drop.DropOnRunChecked = true;
                drop.DropPrinted = true;
            }

            if (drop.DropAccApprPrintChecked || drop.DropAccApprMailChecked) {
                NextFromState("Booked", Trigger.BookedAndPaid);
            }

            if (drop.HasJiraId) {
                NextFromState(new List<string>() { "Booked", "BookedAndPaid" });
            }

            if (!drop.HasJiraId && drop.ArtApprovalChecked) {
                NextFromState(new List<string>() { "Booked", "BookedAndPaid" }, Trigger.ApprovedPendingPayment);
            }

            if (drop.HasJiraId && drop.ArtApprovalChecked) {
                NextFromState("ArtInProgress");
            }

            if (drop.ArtApprovalChecked && drop.DropAccApprPrintChecked) {
                NextFromState("ApprovedPendingPayment");
            }

            if (drop.ArtApprovalChecked && drop.DropAccApprPrintChecked && drop.DropAccApprMailChecked) {
                NextFromState("ApprovedToPrint", Trigger.ApprovedToPrintMail);
            }

            if (drop.DropOnRunChecked) {
                NextFromState(new List<string>() { "ApprovedToPrint", "ApprovedToPrintMail" });
            }

            if (drop.DropPrinted && !drop.DropAccApprMailChecked) {
                NextFromState("InPrintProduction", Trigger.ReadyToShipPendingPayment);
            } else if (drop.DropPrinted && drop.SoloDropTypeId == 5 && drop.SoloDropQty > 0) {
                NextFromState(new List<string>() { "InPrintProduction", "ReadyToShipPendingPT", "ReadyToShipPendingPayment" }, Trigger.PrintandHoldAvailableInventory);
            } else if (drop.DropPrinted && drop.SoloDropTypeId == 5 && drop.SoloDropQty == 0) {
                NextFromState(new List<string>() { "InPrintProduction", "ReadyToShipPendingPT", "ReadyToShipPendingPayment", "PrintandHoldAvailableInventory" }, Trigger.PrintandHoldOutOfStock);
            } else if (drop.DropPrinted && drop.DropAccApprMailChecked && !(new List<int>() { 6, 3 }.Contains(drop.DistributionApprovalStatusId))) {
                NextFromState(new List<string>() { "InPrintProduction", "ReadyToShipPendingPayment" }, Trigger.ReadyToShipPendingPT);
            } else if (drop.DropPrinted) {
                NextFromState("InPrintProduction");
            }

            if (drop.DropSOMChecked) {
                NextFromState(new List<string>() { "ReadyToShipPendingPT", "ReadyToShip" }, Trigger.SOMCreated);
            }

            if (drop.DropShippedChecked) {
                NextFromState("SOMCreated");
            }

            if (drop.DelVerChecked && drop.DropCancelled == false && drop.DropTobeRecycled == false && drop.DropRecycled == false) {
                NextFromConditional(Trigger.DeliveryVerified);
            }

            if (_machine.IsInState(States["DeliveryVerified"])) return;

            if (drop.DropCancelled == true) {
                NextFromConditional(Trigger.Cancel);
            }

            if (drop.DropOnHold == true) {
                NextFromConditional(Trigger.Hold);
            }

            if (drop.DropTobeRecycled == true) {
                NextFromConditional(Trigger.Recycle);
            }

            if (drop.DropRecycled == true) {
                NextFromConditional(Trigger.Recycled);
            }
        }

        /// <summary>
        /// DataRow version of the same sequence. Values are read with Field&lt;T&gt;, so each named
        /// column must exist, and a DBNull in a bool or int column throws when it is read. The
        /// supplied-print block writes back into the row, changing its stored values.
        /// </summary>
        public void Initialize(DataRow drop) {
            // Compared without Trim, so the ad size must match exactly. A null AdSize fails the
            // comparison instead of throwing.
            if (drop.Field<string>("AdSize") == "Supplied Print") {
                drop["ArtApprovalChecked"] = true;
                drop["HasJiraId"] = true;
                drop["DropAcctApprovalChecked"] = true;
                drop["DropOnRunChecked"] = true;
                drop["DropPrinted"] = true;
            }

            // The print-approval flag here is the DropAcctApprovalChecked column, the same column
            // the supplied-print block sets.
            if (drop.Field<bool>("DropAcctApprovalChecked") || drop.Field<bool>("DropAcctApprMailChecked")) {
                NextFromState("Booked", Trigger.BookedAndPaid);
            }

            if (drop.Field<bool>("HasJiraId")) {
                NextFromState(new List<string>() { "Booked", "BookedAndPaid" });
            }

            if (!drop.Field<bool>("HasJiraId") && drop.Field<bool>("ArtApprovalChecked")) {
                NextFromState(new List<string>() { "Booked", "BookedAndPaid" }, Trigger.ApprovedPendingPayment);
            }

            if (drop.Field<bool>("HasJiraId") && drop.Field<bool>("ArtApprovalChecked")) {
                NextFromState("ArtInProgress");
            }

            if (drop.Field<bool>("ArtApprovalChecked") && drop.Field<bool>("DropAcctApprovalChecked")) {
                NextFromState("ApprovedPendingPayment");
            }

            if (drop.Field<bool>("ArtApprovalChecked") && drop.Field<bool>("DropAcctApprovalChecked") && drop.Field<bool>("DropAcctApprMailChecked")) {
                NextFromState("ApprovedToPrint", Trigger.ApprovedToPrintMail);
            }

            if (drop.Field<bool>("DropOnRunChecked")) {
                NextFromState(new List<string>() { "ApprovedToPrint", "ApprovedToPrintMail" });
            }

            if (drop.Field<bool>("DropPrinted") && !(drop.Field<bool>("DropAcctApprMailChecked"))) {
                NextFromState("InPrintProduction", Trigger.ReadyToShipPendingPayment);
            } else if (drop.Field<bool>("DropPrinted") && drop.Field<string>("SoloDropType") == "Print + Hold" && drop.Field<int>("SoloDropQty") > 0) {
                NextFromState(new List<string>() { "InPrintProduction", "ReadyToShipPendingPT", "ReadyToShipPendingPayment" }, Trigger.PrintandHoldAvailableInventory);
            } else if (drop.Field<bool>("DropPrinted") && drop.Field<string>("SoloDropType") == "Print + Hold" && drop.Field<int>("SoloDropQty") == 0) {
                NextFromState(new List<string>() { "InPrintProduction", "ReadyToShipPendingPT", "ReadyToShipPendingPayment", "PrintandHoldAvailableInventory" }, Trigger.PrintandHoldOutOfStock);
            } else if (drop.Field<bool>("DropPrinted") && drop.Field<bool>("DropAcctApprMailChecked") && !(new List<int>() { 6, 3 }.Contains(drop.Field<int>("DistributionApprovalStatusId")))) {
                NextFromState(new List<string>() { "InPrintProduction", "ReadyToShipPendingPayment" }, Trigger.ReadyToShipPendingPT);
            } else if (drop.Field<bool>("DropPrinted")) {
                NextFromState("InPrintProduction");
            }

            if (drop.Field<bool>("DropSOMChecked")) {
                NextFromState(new List<string>() { "ReadyToShipPendingPT", "ReadyToShip" }, Trigger.SOMCreated);
            }

            if (drop.Field<bool>("DropShippedChecked")) {
                NextFromState("SOMCreated");
            }

            if (drop.Field<bool>("DelVerChecked") && !(drop.Field<bool>("DropCancelled")) && !(drop.Field<bool>("DropTobeRecycled")) && !(drop.Field<bool>("DropRecycled"))) {
                NextFromConditional(Trigger.DeliveryVerified);
            }

            if (_machine.IsInState(States["DeliveryVerified"])) return;

            if (drop.Field<bool>("DropCancelled")) {
                NextFromConditional(Trigger.Cancel);
            }

            if (drop.Field<bool>("DropOnHold")) {
                NextFromConditional(Trigger.Hold);
            }

            if (drop.Field<bool>("DropTobeRecycled")) {
                NextFromConditional(Trigger.Recycle);
            }

            if (drop.Field<bool>("DropRecycled")) {
                NextFromConditional(Trigger.Recycled);
            }
        }

        /// <summary>
        /// Transition callback registered in the constructor; it records only the state being left.
        /// </summary>
        private void StateTransitioned(Trigger trigger, DirectMailState source, DirectMailState destination) {
            _lastState = source;
        }

        /// <summary>
        /// Used for the closing flags. It checks CanFire before firing, so a disallowed trigger
        /// throws here with the drop id, the current state name and the trigger. It never reaches
        /// the handler's Unknown redirect.
        /// </summary>
        private void NextFromConditional(Trigger trigger) {
            if (_machine.CanFire(trigger)) {
                _machine.Fire(trigger);
            } else {
                throw new Exception($"Unexpected workflow transition: {_dropId} {_machine.State.Name} -> {trigger}");
            }
        }

        /// <summary>
        /// Fires the trigger only from the named state. From any other state it fires Unknown,
        /// which reaches Unknown when permitted and otherwise hits the unhandled-trigger handler
        /// and throws. If the machine is already in Unknown it does nothing, which is why Unknown
        /// absorbs every later step.
        /// </summary>
        private void NextFromState(string state, Trigger trigger = Trigger.Next) {
            if (_machine.IsInState(States[state])) {
                _machine.Fire(trigger);
            } else if (!_machine.IsInState(States["Unknown"])) {
                _machine.Fire(Trigger.Unknown);
            }
        }

        /// <summary>
        /// Fires once if the current state is any of the listed ones. The return stops the loop
        /// after the first match, so the trigger cannot fire a second time from the new state.
        /// </summary>
        private void NextFromState(List<string> states, Trigger trigger = Trigger.Next) {
            foreach (string state in states) {
                if (_machine.IsInState(States[state])) {
                    _machine.Fire(trigger);
                    return;
                }
            }

            // No candidate matched, so the same Unknown fallback as in the single-state overload
            // applies.
            if (!_machine.IsInState(States["Unknown"])) {
                _machine.Fire(Trigger.Unknown);
            }
        }

        /// <summary>
        /// Returns the current state object, which is one of the instances held in this drop's
        /// States dictionary.
        /// </summary>
        public DirectMailState getState() {
            return _machine.State;
        }

        /// <summary>
        /// Returns the Name of the current state, the same value that appears in this class's
        /// exception messages.
        /// </summary>
        public string getStateName() {
            return _machine.State.Name;
        }

        /// <summary>
        /// Renders the configured states and permitted triggers as DOT text, using Stateless's
        /// UmlDotGraph on the machine's introspection info.
        /// </summary>
        public string ToDotGraph() {
            return UmlDotGraph.Format(_machine.GetInfo());
        }

        /// <summary>
        /// Returns the dictionary itself, not a copy. Its values are the objects the machine was
        /// configured with, so a caller can match getState() against them.
        /// </summary>
        public Dictionary<string, DirectMailState> getStates() {
            return States;
        }
    }
}
