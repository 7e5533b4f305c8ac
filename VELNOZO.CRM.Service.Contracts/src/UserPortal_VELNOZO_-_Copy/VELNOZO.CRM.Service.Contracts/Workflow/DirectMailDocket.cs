/*
 * Models the status workflow of one direct-mail docket as a Stateless state machine that starts in
 * Booked and gets a fixed transition table in the constructor. Either Initialize overload turns
 * the docket's drop records into yes/no flags and then fires triggers in a fixed order, so the
 * final state is wherever the last accepted trigger leaves it. The replay assumes the machine is
 * still in Booked, as it is right after construction. A trigger the current state does not permit
 * is redirected to Unknown when that state allows it and is otherwise ignored, except for Cancel,
 * Hold and Recycle, which throw when neither works. The getters expose the current state, its
 * name, the state table and a DOT graph of the transitions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Stateless;
using Stateless.Graph;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Service.Contracts.Workflow
{
    public class DirectMailDocket
    {
        /// <summary>
        /// The machine is keyed by DirectMailState objects rather than an enum, and every Permit
        /// call looks its target up in States, so the machine and the table refer to the same
        /// instances.
        /// </summary>
        private readonly StateMachine<DirectMailState, Trigger> _machine;

        private readonly string _docketNum;

        /// <summary>
        /// Maps an identifier key to a state object carrying a display name, a WPF colour and an
        /// optional description. It is an instance field, so each docket builds its own state
        /// objects, and a key missing from the table makes States[...] throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<string, DirectMailState> States = new Dictionary<string, DirectMailState>() {
            {"Booked", new DirectMailState("Booked", Colors.Aqua, "Client Service actions booked status prior to artwork deadline")},
            {"BookedAndPaid", new DirectMailState("Booked & Paid", Colors.Aqua, "Client Service actions booked status prior to artwork deadline")},
            {"ArtInProgress" , new DirectMailState("Art In Progress", Colors.SkyBlue, "Client Service to get art approved")},
            {"ApprovedPendingPayment" , new DirectMailState("Approved Pending Payment", Colors.PaleGoldenrod)},
            {"ApprovedPartialPayment" , new DirectMailState("Approved Partial Payment", Colors.PaleGoldenrod)},
            {"ApprovedToPrint" , new DirectMailState("Approved To Print", Colors.LimeGreen)},
            {"ApprovedToPrintMail" , new DirectMailState("Approved To Print & Mail", Colors.YellowGreen)},
            {"PartiallyComplete" , new DirectMailState("Partially Complete", Colors.Bisque)},
            {"InPrintProduction" , new DirectMailState("In Print Production", Colors.DeepSkyBlue)},
            {"ReadyToShip" , new DirectMailState("Ready to Ship", Colors.Lime)},
            {"ReadyToShipPendingPayment" , new DirectMailState("Ready to Ship Pending Payment", Colors.Bisque)},
            {"Shipped" , new DirectMailState("Shipped", Colors.Orange)},
            {"Complete" , new DirectMailState("Complete", Colors.Coral)},
            {"Cancelled", new DirectMailState("Cancelled", Colors.Red)},
            {"OnHold", new DirectMailState("On Hold", Colors.SandyBrown)},
            {"Expired" , new DirectMailState("Expired", Colors.Red)},
            {"TobeRecycled" , new DirectMailState("TobeRecycled", Colors.Tomato)},
            {"Recycled" , new DirectMailState("Recycled", Colors.Tomato)},
            {"Unknown" , new DirectMailState("Unknown", Colors.Red)}
        };

        public DirectMailDocket(string docketNum)
        {
            // Every docket starts in Booked. In the table below, every configured state except
            // Expired and Unknown permits Cancel, Hold, Recycle and Unknown, and all of them
            // except Shipped also permit ToBeRecycle. Expired permits only ToBeRecycle and
            // Recycle, and Unknown permits only Hold and Expire. Cancelled, OnHold, TobeRecycled,
            // Recycled and Complete have no Configure call, so they permit nothing and end the
            // replay. Next moves Booked and BookedAndPaid to ArtInProgress, and moves
            // ArtInProgress to ApprovedPendingPayment.
            _machine = new StateMachine<DirectMailState, Trigger>(States["Booked"]);
            _docketNum = docketNum;

            #region GraphBuilder
            // Booked
            _machine.Configure(States["Booked"])
                .Permit(Trigger.BookedAndPaid, States["BookedAndPaid"])
                .Permit(Trigger.ApprovedPartialPayment, States["ApprovedPartialPayment"])
                .Permit(Trigger.ApprovedPendingPayment, States["ApprovedPendingPayment"])
                .Permit(Trigger.ApprovedToPrint, States["ApprovedToPrint"])
                .Permit(Trigger.ApprovedToPrintMail, States["ApprovedToPrintMail"])
                .Permit(Trigger.Next, States["ArtInProgress"])
                .Permit(Trigger.Cancel, States["Cancelled"])
                .Permit(Trigger.Hold, States["OnHold"])
                .Permit(Trigger.ToBeRecycle, States["TobeRecycled"])
                .Permit(Trigger.Recycle, States["Recycled"])
                .Permit(Trigger.Unknown, States["Unknown"]);

            // Booked & Paid
            _machine.Configure(States["BookedAndPaid"])
                .Permit(Trigger.ApprovedPartialPayment, States["ApprovedPartialPayment"])
                .Permit(Trigger.ApprovedPendingPayment, States["ApprovedPendingPayment"])
                .Permit(Trigger.ApprovedToPrint, States["ApprovedToPrint"])
                .Permit(Trigger.ApprovedToPrintMail, States["ApprovedToPrintMail"])
                .Permit(Trigger.Next, States["ArtInProgress"])
                .Permit(Trigger.Cancel, States["Cancelled"])
                .Permit(Trigger.Hold, States["OnHold"])
                .Permit(Trigger.ToBeRecycle, States["TobeRecycled"])
                .Permit(Trigger.Recycle, States["Recycled"])
                .Permit(Trigger.Unknown, States["Unknown"]);

            // Art In Progress
            _machine.Configure(States["ArtInProgress"])
                .Permit(Trigger.ApprovedPartialPayment, States["ApprovedPartialPayment"])
                .Permit(Trigger.ApprovedPendingPayment, States["ApprovedPendingPayment"])
                .Permit(Trigger.ApprovedToPrint, States["ApprovedToPrint"])
                .Permit(Trigger.ApprovedToPrintMail, States["ApprovedToPrintMail"])
                .Permit(Trigger.Next, States["ApprovedPendingPayment"])
                .Permit(Trigger.Cancel, States["Cancelled"])
                .Permit(Trigger.Hold, States["OnHold"])
                .Permit(Trigger.ToBeRecycle, States["TobeRecycled"])
                .Permit(Trigger.Recycle, States["Recycled"])
                .Permit(Trigger.Unknown, States["Unknown"]);

            // Approved Pending Payment
            _machine.Configure(States["ApprovedPendingPayment"])
                .Permit(Trigger.ApprovedPartialPayment, States["ApprovedPartialPayment"])
                .Permit(Trigger.ApprovedToPrint, States["ApprovedToPrint"])
                .Permit(Trigger.Cancel, States["Cancelled"])
                .Permit(Trigger.Hold, States["OnHold"])
                .Permit(Trigger.Expire, States["Expired"])
                .Permit(Trigger.ToBeRecycle, States["TobeRecycled"])
                .Permit(Trigger.Recycle, States["Recycled"])
                .Permit(Trigger.Unknown, States["Unknown"]);

            // Approved Partial Payment
            _machine.Configure(States["ApprovedPartialPayment"])
                .Permit(Trigger.ApprovedToPrint, States["ApprovedToPrint"])
                .Permit(Trigger.ApprovedToPrintMail, States["ApprovedToPrintMail"])
                .Permit(Trigger.PartiallyComplete, States["PartiallyComplete"])
                .Permit(Trigger.InPrintProduction, States["InPrintProduction"])
                .Permit(Trigger.Cancel, States["Cancelled"])
                .Permit(Trigger.Hold, States["OnHold"])
                .Permit(Trigger.Expire, States["Expired"])
                .Permit(Trigger.ToBeRecycle, States["TobeRecycled"])
                .Permit(Trigger.Recycle, States["Recycled"])
                .Permit(Trigger.Unknown, States["Unknown"]);

            // Approved To Print
            _machine.Configure(States["ApprovedToPrint"])
                .Permit(Trigger.ApprovedPartialPayment, States["ApprovedPartialPayment"])
                .Permit(Trigger.ApprovedToPrintMail, States["ApprovedToPrintMail"])
                .Permit(Trigger.PartiallyComplete, States["PartiallyComplete"])
                .Permit(Trigger.InPrintProduction, States["InPrintProduction"])
                .Permit(Trigger.Cancel, States["Cancelled"])
                .Permit(Trigger.Hold, States["OnHold"])
                .Permit(Trigger.Expire, States["Expired"])
                .Permit(Trigger.ToBeRecycle, States["TobeRecycled"])
                .Permit(Trigger.Recycle, States["Recycled"])
                .Permit(Trigger.Unknown, States["Unknown"]);

            // Approved To Print & Mail
            _machine.Configure(States["ApprovedToPrintMail"])
                .Permit(Trigger.ApprovedPartialPayment, States["ApprovedPartialPayment"])
                .Permit(Trigger.PartiallyComplete, States["PartiallyComplete"])
                .Permit(Trigger.InPrintProduction, States["InPrintProduction"])
                .Permit(Trigger.Cancel, States["Cancelled"])
                .Permit(Trigger.Hold, States["OnHold"])
                .Permit(Trigger.Expire, States["Expired"])
                .Permit(Trigger.ToBeRecycle, States["TobeRecycled"])
                .Permit(Trigger.Recycle, States["Recycled"])
                .Permit(Trigger.Unknown, States["Unknown"]);

            // Partially Complete
            _machine.Configure(States["PartiallyComplete"])
                .Permit(Trigger.InPrintProduction, States["InPrintProduction"])
                .Permit(Trigger.ReadyToShip, States["ReadyToShip"])
                .Permit(Trigger.ReadyToShipPendingPayment, States["ReadyToShipPendingPayment"])
                .Permit(Trigger.Shipped, States["Shipped"])
                .Permit(Trigger.Complete, States["Complete"])
                .Permit(Trigger.Cancel, States["Cancelled"])
                .Permit(Trigger.Hold, States["OnHold"])
                .Permit(Trigger.Expire, States["Expired"])
                .Permit(Trigger.ToBeRecycle, States["TobeRecycled"])
                .Permit(Trigger.Recycle, States["Recycled"])
                .Permit(Trigger.Unknown, States["Unknown"]);

            // In Print Production
            _machine.Configure(States["InPrintProduction"])
                .Permit(Trigger.PartiallyComplete, States["PartiallyComplete"])
                .Permit(Trigger.ReadyToShip, States["ReadyToShip"])
                .Permit(Trigger.ReadyToShipPendingPayment, States["ReadyToShipPendingPayment"])
                .Permit(Trigger.Cancel, States["Cancelled"])
                .Permit(Trigger.Hold, States["OnHold"])
                .Permit(Trigger.Expire, States["Expired"])
                .Permit(Trigger.ToBeRecycle, States["TobeRecycled"])
                .Permit(Trigger.Recycle, States["Recycled"])
                .Permit(Trigger.Unknown, States["Unknown"]);

            // Ready To Ship
            _machine.Configure(States["ReadyToShip"])
                .Permit(Trigger.PartiallyComplete, States["PartiallyComplete"])
                .Permit(Trigger.Shipped, States["Shipped"])
                .Permit(Trigger.ReadyToShipPendingPayment, States["ReadyToShipPendingPayment"])
                .Permit(Trigger.Cancel, States["Cancelled"])
                .Permit(Trigger.Hold, States["OnHold"])
                .Permit(Trigger.Expire, States["Expired"])
                .Permit(Trigger.ToBeRecycle, States["TobeRecycled"])
                .Permit(Trigger.Recycle, States["Recycled"])
                .Permit(Trigger.Unknown, States["Unknown"]);

            // Ready to Ship Pending Payment
            _machine.Configure(States["ReadyToShipPendingPayment"])
                .Permit(Trigger.PartiallyComplete, States["PartiallyComplete"])
                .Permit(Trigger.Shipped, States["Shipped"])
                .Permit(Trigger.Cancel, States["Cancelled"])
                .Permit(Trigger.Hold, States["OnHold"])
                .Permit(Trigger.Expire, States["Expired"])
                .Permit(Trigger.ToBeRecycle, States["TobeRecycled"])
                .Permit(Trigger.Recycle, States["Recycled"])
                .Permit(Trigger.Unknown, States["Unknown"]);

            // Shipped
            _machine.Configure(States["Shipped"])
                .Permit(Trigger.PartiallyComplete, States["PartiallyComplete"])
                .Permit(Trigger.Complete, States["Complete"])
                .Permit(Trigger.Cancel, States["Cancelled"])
                .Permit(Trigger.Hold, States["OnHold"])
                .Permit(Trigger.Expire, States["Expired"])
                .Permit(Trigger.Recycle, States["Recycled"])
                .Permit(Trigger.Unknown, States["Unknown"]);

            // Expired
            _machine.Configure(States["Expired"])
              .Permit(Trigger.ToBeRecycle, States["TobeRecycled"])
              .Permit(Trigger.Recycle, States["Recycled"]);
            
            // Unknown
            _machine.Configure(States["Unknown"])
                .Permit(Trigger.Hold, States["OnHold"])
                .Permit(Trigger.Expire, States["Expired"]);
            #endregion

            //Action to Execute if the Trigger fails
            _machine.OnUnhandledTrigger(
                (state, trigger) =>
                {
                    // Runs in place of Stateless's default exception whenever Fire gets a trigger
                    // that the current state does not permit. The trigger is turned into Unknown
                    // when the state allows it. In Unknown itself, or in a state without that
                    // permit such as Expired or Complete, the call does nothing and the state
                    // stays put. Example: PartiallyComplete fired from ApprovedPendingPayment is
                    // not in that state's table, so the docket lands in Unknown.
                    if (!_machine.IsInState(States["Unknown"]) && _machine.CanFire(Trigger.Unknown)) 
                    {
                        _machine.Fire(Trigger.Unknown);
                    }
                });
        }

        /// <summary>
        /// Replays the docket's history from drop records that carry status checks plus requested
        /// and expiry dates. All flags are computed first. Triggers then fire in this order:
        /// booking, art, approval, production, shipping, completion, expiry, and finally the
        /// terminal states that apply to all drops. With an empty sequence, Any gives false and All
        /// gives true, so only the expiry step and the early return run and the docket stays in
        /// Booked.
        /// </summary>
        public void Initialize(IEnumerable<DocketDropStatusSoloReqDatesDTO> drops) 
        {
            // anyBooked needs one drop with either box ticked, while allBooked needs both boxes on
            // every drop. Example: drops (print yes, mail no) and (print yes, mail yes) give
            // anyBooked true and allBooked false.
            bool anyBooked = drops.Any(x => (x.DropApprPrintApproved || x.DropAccApprMailChecked));
            bool allBooked = drops.All(x => (x.DropApprPrintApproved && x.DropAccApprMailChecked));
            bool artApproved = drops.Any(x => x.ArtApproved);
            bool anyHasJiraId = drops.Any(x => x.HasJiraId);
            // partiallyComplete needs one drop on run, while allInPrintProduction needs every drop
            // on run.
            bool partiallyComplete = drops.Any(x => x.DropOnRunChecked);
            bool allInPrintProduction = drops.All(x => x.DropOnRunChecked);
            bool allPrinted = drops.All(x => x.DropPrinted);
            bool shipCleanVerify = false;
            // Shipping counts as verified in either of two ways. In the first, every drop whose
            // type id is not 5 is shipped and every type-5 drop has quantity 0; with no type-5
            // drops the second part holds by default. In the second, every active drop is shipped.
            // Example: a shipped type-1 drop plus an unshipped type-5 drop with quantity 100 fails
            // both tests.
            bool shippedVerify = drops.Where(x => x.SoloDropTypeId != 5).All(d => d.DropShippedChecked);
            bool shippedZeroVerify = drops.Where(x => x.SoloDropTypeId == 5).All(d => d.SoloDropQty == 0);
            // The guard matters because All over an empty set is true. Without it, a docket whose
            // drops are all cancelled or recycled would pass the active-drops shipping test.
            bool atLeastOneDrop = drops.Where(x => x.DropCancelled == false && x.DropTobeRecycled == false && x.DropRecycled == false).Count() > 0;
            bool mergedShipVerify = false;
            if(atLeastOneDrop == true) 
            {
                mergedShipVerify = drops.Where(x => x.DropCancelled == false && x.DropTobeRecycled == false && x.DropRecycled == false).All(d => d.DropShippedChecked);
            }
            if (shippedVerify && shippedZeroVerify)
            {
                shipCleanVerify = true;
            }
            else if (mergedShipVerify)
            {
                shipCleanVerify = true;
            }
            bool delVerAllDrops = drops.All(x => x.DelVerChecked);
            // Each terminal flag needs that status on every drop, so a single drop without it
            // leaves the flag false.
            bool terminalCancelVerify = drops.All(x => x.DropCancelled == true);
            bool terminalHoldVerify = drops.All(x => x.DropOnHold == true);
            bool terminalRecycleVerify = drops.All(x => x.DropRecycled == true);
            bool terminalToBeRecycleVerify = drops.All(x => x.DropTobeRecycled == true);

            if (anyBooked)
            {
                // From Booked this moves to BookedAndPaid.
                _machine.Fire(Trigger.BookedAndPaid);
            }

            if (anyHasJiraId)
            {
                _machine.Fire(Trigger.Next);
            }

            // Picks one approval trigger. Art approved with both boxes ticked on every drop gives
            // ApprovedToPrintMail. Otherwise, print approval on every drop gives ApprovedToPrint,
            // any booking box gives ApprovedPartialPayment, and none gives ApprovedPendingPayment.
            // Example: two drops, both print-approved and only one mail-checked, lead to
            // ApprovedToPrint. Without art approval, no approval trigger fires.
            if (artApproved && allBooked)
            {
                _machine.Fire(Trigger.ApprovedToPrintMail);
            }
            else if (artApproved)
            {
                if (drops.All(x => x.DropApprPrintApproved == true))
                {
                    _machine.Fire(Trigger.ApprovedToPrint);
                }
                else if (artApproved && anyBooked)
                {
                    _machine.Fire(Trigger.ApprovedPartialPayment);
                }
                else if (artApproved)
                {
                    _machine.Fire(Trigger.ApprovedPendingPayment);
                }
            }

            // Production steps run only when some drop is on run. PartiallyComplete is permitted
            // from ApprovedPartialPayment, ApprovedToPrint and ApprovedToPrintMail. From Booked,
            // BookedAndPaid, ArtInProgress or ApprovedPendingPayment it is unhandled and sends the
            // docket to Unknown, where the later production triggers are ignored.
            if (partiallyComplete)
            {
                _machine.Fire(Trigger.PartiallyComplete);

                if (allInPrintProduction)
                {
                    _machine.Fire(Trigger.InPrintProduction);
                }

                // Both ReadyToShip and ReadyToShipPendingPayment are permitted from
                // PartiallyComplete and from InPrintProduction.
                if (allPrinted && allBooked)
                {
                    _machine.Fire(Trigger.ReadyToShip);
                }
                else if (allPrinted)
                {
                    _machine.Fire(Trigger.ReadyToShipPendingPayment);
                }

                // Shipped is permitted from PartiallyComplete, ReadyToShip and
                // ReadyToShipPendingPayment, but not from InPrintProduction, where it leads to
                // Unknown. So when every drop is on run, shipping is accepted only after one of
                // the ready-to-ship triggers has fired.
                if (shipCleanVerify)
                {
                    _machine.Fire(Trigger.Shipped);
                }

                // Complete is permitted only from PartiallyComplete and Shipped.
                if (delVerAllDrops)
                {
                    _machine.Fire(Trigger.Complete);
                }
            }

            
            // Groups drops by docket and keeps the entry with the latest SoloReqDate from each
            // group. SingleOrDefault yields null for no drops and throws InvalidOperationException
            // when the drops span more than one docket value, so every drop must share one docket.
            var jobModel = drops.GroupBy(x => x.Docket).Select(group => group.OrderByDescending(entry => entry.SoloReqDate).First()).SingleOrDefault();
            var docket = jobModel?.Docket;
            var dateReq = jobModel?.SoloReqDate;
            var noExpiryDate = jobModel?.NoExpiryDate.Value;
            var expiryDate = jobModel?.ExpiryDate;
            bool expiryDateSet = false;
            if (expiryDate!= null)
            {
                // Expiry needs all of the following: a date, at least one drop not
                // delivery-verified, the no-expiry flag false, and the date on or before
                // DateTime.Today. Today is midnight, so a date later today does not count yet.
                // Example: an expiry date of yesterday with one unverified drop gives true.
                expiryDateSet = ((delVerAllDrops == false && noExpiryDate == false) && expiryDate <= DateTime.Today ? true : false);
            }
            // Expire is permitted from every approval, production, ready and shipped state and
            // from Unknown. Because art approval has already fired an approval trigger, the docket
            // is normally in one of those states here.
            if (artApproved && expiryDateSet)
            {
                _machine.Fire(Trigger.Expire);
            }

            // When every drop is delivery-verified, the terminal checks are skipped and the state
            // stays where the replay left it.
            if (delVerAllDrops) 
            {
                return;
            }
            // Cancel, Hold and Recycle go through NextFromConditional, which throws when the
            // current state allows neither the trigger nor Unknown. The checks are independent of
            // each other. For example, drops that are all both cancelled and on hold reach
            // Cancelled first and then throw on Hold, because Cancelled permits nothing.
            if (terminalCancelVerify)
            {
                NextFromConditional(Trigger.Cancel);
            }
            if (terminalHoldVerify)
            {
                NextFromConditional(Trigger.Hold);
            }
            if (terminalRecycleVerify)
            {
                NextFromConditional(Trigger.Recycle);
            }
            if (terminalToBeRecycleVerify)
            {
                // ToBeRecycle is fired directly, so a refusal goes through the unhandled-trigger
                // handler instead of throwing. From Shipped, for example, it leads to Unknown.
                _machine.Fire(Trigger.ToBeRecycle);
            }
        }

        /// <summary>
        /// Runs the same replay for DocketDropDTO records, reading the print box from
        /// DropAccApprPrintChecked and art approval from ArtApprovalChecked. Expiry comes from
        /// per-drop flags instead of dates, and no grouping by docket happens, so drops from
        /// several dockets do not throw here.
        /// </summary>
        public void Initialize(IEnumerable<DocketDropDTO> drops)
        {
            bool anyBooked = drops.Any(x => (x.DropAccApprPrintChecked || x.DropAccApprMailChecked));
            bool allBooked = drops.All(x => (x.DropAccApprPrintChecked && x.DropAccApprMailChecked));
            bool artApproved = drops.Any(x => x.ArtApprovalChecked);
            bool anyHasJiraId = drops.Any(x => x.HasJiraId);
            bool partiallyComplete = drops.Any(x => x.DropOnRunChecked);
            bool allInPrintProduction = drops.All(x => x.DropOnRunChecked);
            bool allPrinted = drops.All(x => x.DropPrinted);
            bool shipCleanVerify = false;
            bool shippedVerify = drops.Where(x => x.SoloDropTypeId != 5).All(d => d.DropShippedChecked);
            bool shippedZeroVerify = drops.Where(x => x.SoloDropTypeId == 5).All(d => d.SoloDropQty == 0);
            bool atLeastOneDrop = drops.Where(x => x.DropCancelled == false && x.DropTobeRecycled == false && x.DropRecycled == false).Count() > 0;
            bool mergedShipVerify = false;
            if (atLeastOneDrop == true)
            {
                mergedShipVerify = drops.Where(x => x.DropCancelled == false && x.DropTobeRecycled == false && x.DropRecycled == false).All(d => d.DropShippedChecked);
            }
            if (shippedVerify && shippedZeroVerify)
            {
                shipCleanVerify = true;
            }
            else if (mergedShipVerify)
            {
                shipCleanVerify = true;
            }
            bool delVerAllDrops = drops.All(x => x.DelVerChecked);
            bool terminalCancelVerify = drops.All(x => x.DropCancelled == true);
            bool terminalHoldVerify = drops.All(x => x.DropOnHold == true);
            bool terminalRecycleVerify = drops.All(x => x.DropRecycled == true);
            bool terminalToBeRecycleVerify = drops.All(x => x.DropTobeRecycled == true);
            bool expiredStatus = drops.All(x => x.DropExpired == true); 
            // Expiry needs every drop flagged expired and at least one drop not delivery-verified.
            // With no drops, both All checks are true, so the result is false.
            bool expiredStatusCheck = delVerAllDrops == false && expiredStatus == true;

            if (anyBooked)
            {
                _machine.Fire(Trigger.BookedAndPaid);
            }

            if (anyHasJiraId)
            {
                _machine.Fire(Trigger.Next);
            }

            if (artApproved && allBooked)
            {
                _machine.Fire(Trigger.ApprovedToPrintMail);
            }
            else if(artApproved)
            {
                if (drops.All(x => x.DropAccApprPrintChecked == true))
                {
                    _machine.Fire(Trigger.ApprovedToPrint);
                }
                else if (artApproved && anyBooked)
                {
                    _machine.Fire(Trigger.ApprovedPartialPayment);
                }
                else if (artApproved)
                {
                    _machine.Fire(Trigger.ApprovedPendingPayment);
                }
            }

            if (partiallyComplete)
            {
                _machine.Fire(Trigger.PartiallyComplete);

                if (allInPrintProduction)
                {
                    _machine.Fire(Trigger.InPrintProduction);
                }
                
                if (allPrinted && allBooked)
                {
                    _machine.Fire(Trigger.ReadyToShip);
                }
                else if (allPrinted)
                {
                    _machine.Fire(Trigger.ReadyToShipPendingPayment);
                }

                if (shipCleanVerify)
                {
                    _machine.Fire(Trigger.Shipped);
                }

                if (delVerAllDrops)
                {
                    _machine.Fire(Trigger.Complete);
                }
            }

            // Accepted from the same states as in the other overload: every approval, production,
            // ready and shipped state, plus Unknown.
            if (artApproved && expiredStatusCheck)
            {
                _machine.Fire(Trigger.Expire);
            }

            if (delVerAllDrops)
            {
                return;
            }
            if (terminalCancelVerify)
            {
                NextFromConditional(Trigger.Cancel);
            }
            if (terminalHoldVerify)
            {
                NextFromConditional(Trigger.Hold);
            }
            if (terminalRecycleVerify)
            {
                NextFromConditional(Trigger.Recycle);
            }
            if (terminalToBeRecycleVerify)
            {
                _machine.Fire(Trigger.ToBeRecycle);
            }
        }

        /// <summary>
        /// Checking CanFire first keeps Fire from reaching the unhandled-trigger handler. When the
        /// trigger is refused, this falls back to Unknown in the same way as that handler. When
        /// neither is possible, it throws a plain Exception naming the current state and the
        /// trigger, for example for Cancel from Expired, from Unknown or from any unconfigured
        /// state such as Complete.
        /// </summary>
        void NextFromConditional(Trigger trigger)
        {
            if (_machine.CanFire(trigger))
            {
                _machine.Fire(trigger);
                return;
            }

            if (!_machine.IsInState(States["Unknown"]) && _machine.CanFire(Trigger.Unknown))
            {
                _machine.Fire(Trigger.Unknown);
                return;
            }

            throw new Exception($"Unexpected workflow transition: {_machine.State.Name} -> {trigger}");
        }

        /// <summary>
        /// Returns the current state object together with its colour and description.
        /// </summary>
        public DirectMailState getState()
        {
            return _machine.State;
        }

        public string getStateName()
        {
            return _machine.State.Name;
        }

        public string ToDotGraph()
        {
            // Renders the configured states and transitions as DOT graph text using the Stateless
            // UmlDotGraph formatter.
            return UmlDotGraph.Format(_machine.GetInfo());
        }

        public Dictionary<string, DirectMailState> getStates() 
        {
            // Returns this docket's own dictionary object rather than a copy, so changes made by a
            // caller affect later States lookups.
            return States;
        }

        /// <summary>
        /// Only the triggers named in the constructor's Permit calls can move the machine. Firing
        /// any other trigger goes to the unhandled-trigger handler.
        /// </summary>
        enum Trigger
        {
            Next,
            ApprovedPartialPayment,
            ApprovedPendingPayment,
            ApprovedToPrint,
            ApprovedToPrintMail,
            BookedAndPaid,
            InPrintProduction,
            PartiallyComplete,
            ReadyToShip,
            ReadyToShipPendingPayment,
            Shipped,
            Complete,
            Cancel,
            Hold,
            Clear,
            Expire,
            ToBeRecycle,
            Recycle,
            Unknown
        }
    }
}
