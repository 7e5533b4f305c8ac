/*
 * Collects the dockets chosen for one envelope print order, with their zones, solos and solo
 * drops, and keeps the order's totals in step with them. AddDocket and DropOverPrintChanged set
 * each item's print quantity to its own quantity plus its over-print, then call Recalculate.
 * Recalculate sums the checked items per docket, writes the total into the order and works out the
 * sheet count. DocketData turns the current dockets, and the mailing codes of their checked zones
 * and solos, into an XML string. It uses each docket's NumUp and QtyPerDocket as the last
 * Recalculate left them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// A new envelope print order (AddPrintOrderView tab): its details, the dockets added and their zones, solo / print-only
    /// quantities and solo drops to print (checked) with their over-prints; the quantities follow each change of the tab.
    /// </summary>
    public class AddPrintOrderModel : ScreenViewModelBase
    {
        /// <summary>
        /// Starts at 1 so the sheet count is defined before the user types a value; Recalculate
        /// still treats anything below 1 as 1.
        /// </summary>
        private int numUp = 1;

        public AddPrintOrderModel(EnvPrintOrderDetailsDTO order)
        {
            // The order is held by reference: Recalculate writes Quantity and SheetCount straight
            // onto this object and raises "Order" so bindings read it again.
            this.Order = order;
            this.Dockets = new ObservableCollection<EnvPrintOrderViewData>();
            this.Zones = new ObservableCollection<PODocketZone>();
            this.Solos = new ObservableCollection<PODocketSolo>();
            this.Drops = new ObservableCollection<PODocketSoloDrop>();
        }

        public EnvPrintOrderDetailsDTO Order { get; private set; }

        /// <summary>Pieces a sheet (textBoxNumUp).</summary>
        public int NumUp
        {
            get { return this.numUp; }
            set
            {
                // Storing NumUp only notifies the view; the dockets' NumUp and the order's sheet
                // count change at the next Recalculate call.
                this.numUp = value;
                this.RaisePropertyChanged("NumUp");
            }
        }

        public List<KeyValuePair<int, string>> Suppliers { get; set; }

        public List<KeyValuePair<int, string>> PrintStocks { get; set; }

        public ObservableCollection<EnvPrintOrderViewData> Dockets { get; private set; }

        public ObservableCollection<PODocketZone> Zones { get; private set; }

        public ObservableCollection<PODocketSolo> Solos { get; private set; }

        public ObservableCollection<PODocketSoloDrop> Drops { get; private set; }

        /// <summary>A docket and what it prints, all checked, print quantities without over-print.</summary>
        public void AddDocket(EnvPrintOrderViewData docket, List<PODocketZone> zones, List<PODocketSolo> solos, List<PODocketSoloDrop> drops)
        {
            // A docket number that is already present makes the whole call do nothing: none of its
            // zones, solos or drops are added, and nothing is recalculated.
            if (this.Dockets.Any(p => p.DocketNum == docket.DocketNum))
                return;
            this.Dockets.Add(docket);
            foreach (PODocketZone zone in zones)
            {
                zone.IsChecked = true;
                // Every item starts checked, and its print quantity is its base quantity plus
                // over-print; for example, circulation 5000 with over-print 200 gives 5200.
                zone.ZonePrintQty = zone.ZoneCirculation + zone.OverPrint;
                this.Zones.Add(zone);
            }
            foreach (PODocketSolo solo in solos)
            {
                solo.IsChecked = true;
                solo.SoloPrintQty = solo.SoloQty + solo.OverPrint;
                this.Solos.Add(solo);
            }
            foreach (PODocketSoloDrop drop in drops)
            {
                drop.IsChecked = true;
                drop.DropPrintQty = drop.DropQty + drop.OverPrint;
                this.Drops.Add(drop);
            }
            this.Recalculate();
        }

        /// <summary>A drop's print quantity after its over-print changed.</summary>
        public void DropOverPrintChanged(string drop_id)
        {
            // Every drop with that id is updated, not only the first one; when nothing matches,
            // only Recalculate runs.
            foreach (PODocketSoloDrop drop in this.Drops.Where(p => p.DropId == drop_id))
                drop.DropPrintQty = drop.DropQty + drop.OverPrint;
            this.Recalculate();
        }

        /// <summary>
        /// Each docket's quantity (its checked zones, solos and drops), the order's quantity and sheets at NumUp a sheet.
        /// </summary>
        public void Recalculate()
        {
            // Clamped to at least 1 so the division below never divides by zero.
            int num_up = Math.Max(this.NumUp, 1);
            foreach (EnvPrintOrderViewData docket in this.Dockets)
            {
                // DocketNum is a string, and Convert.ToInt32 throws FormatException for text that
                // is not numeric; the number is matched against the Docket field of the zones,
                // solos and drops.
                int num = Convert.ToInt32(docket.DocketNum);
                docket.NumUp = num_up;
                // Unchecked items add nothing, so unchecking a zone lowers the docket's quantity
                // at the next recalculation.
                docket.QtyPerDocket = this.Zones.Where(p => p.Docket == num && p.IsChecked).Sum(p => p.ZonePrintQty)
                                      + this.Solos.Where(p => p.Docket == num && p.IsChecked).Sum(p => p.SoloPrintQty)
                                      + this.Drops.Where(p => p.Docket == num && p.IsChecked).Sum(p => p.DropPrintQty);
                // The ordered quantity is always reset to the computed one, so any earlier value
                // is overwritten.
                docket.QtyPerDocketOrdered = docket.QtyPerDocket;
            }
            this.Order.Quantity = this.Dockets.Sum(p => p.QtyPerDocket);
            // This is integer ceiling division: 1001 pieces at 4 up give (1001 + 3) / 4 = 251
            // sheets, so a part sheet counts as a whole one.
            this.Order.SheetCount = (this.Order.Quantity + num_up - 1) / num_up;
            this.RaisePropertyChanged("Order");
        }

        /// <summary>The dockets as the print order's docket data holds them (PO_Order / Docket / Mailing).</summary>
        public string DocketData()
        {
            var doc = new XmlDocument();
            XmlElement root = doc.CreateElement("PO_Order");
            doc.AppendChild(root);
            foreach (EnvPrintOrderViewData docket in this.Dockets)
            {
                int num = Convert.ToInt32(docket.DocketNum);
                XmlElement el = doc.CreateElement("Docket");
                el.SetAttribute("DocketNum", docket.DocketNum);
                el.SetAttribute("NumUp", docket.NumUp.ToString());
                el.SetAttribute("QtyPerDocket", docket.QtyPerDocket.ToString());
                // Drops add no Mailing elements; Distinct keeps one element per mailing code, even
                // when a zone and a solo share it.
                IEnumerable<string> mailings = this.Zones.Where(p => p.Docket == num && p.IsChecked).Select(p => p.MailingCode)
                    .Concat(this.Solos.Where(p => p.Docket == num && p.IsChecked).Select(p => p.MailingCode)).Distinct();
                foreach (string mailing in mailings)
                {
                    XmlElement m = doc.CreateElement("Mailing");
                    m.SetAttribute("Mailing_Name", mailing);
                    el.AppendChild(m);
                }
                root.AppendChild(el);
            }
            // No XML declaration is added, so the string starts with the PO_Order element.
            return doc.OuterXml;
        }
    }
}
