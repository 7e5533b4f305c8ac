using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Controllers
{
    /// <summary>
    ///     The rows that ClientListController gives the order and docket dialogs, from the tables of the SQLUtils queries
    /// </summary>
    public static class OrderRows
    {
        /// <summary>
        ///     The rows of the coordinator view (SQLUtils.GetCoordView: Docket, TypeData) of the dockets given (1,2,3), one a
        ///     docket, each with the statuses of its docket's last status row (SQLUtils.GetDockStatusByDocket)
        /// </summary>
        public static List<CoordViewDataDTO> CoordRows(DataTable view, string dockets, Func<int, DataTable> statusOf)
        {
            // " 1, 2,,3" gives 1, 2 and 3. Blanks between commas are dropped, so an empty dockets
            // string matches no row.
            List<string> nums = dockets.Split(',').Select(d => d.Trim()).Where(d => d != "").ToList();
            var l = new List<CoordViewDataDTO>();
            for (int i = 0; i < view.Rows.Count; i++)
            {
                string docket = view.Rows[i]["Docket"].ToString().Trim();
                // Only the first view row of each listed docket is kept, giving one item per
                // docket in view order.
                if (!nums.Contains(docket) || l.Any(p => p.Docket.ToString() == docket))
                    continue;
                // The Docket cell must hold integer text, or Convert.ToInt32 throws.
                var item = new CoordViewDataDTO { Docket = Convert.ToInt32(docket), TypeData = view.Rows[i]["TypeData"].ToString() };
                DataTable st = statusOf(item.Docket.Value);
                // With no status row every flag stays false. Otherwise only the first row is read,
                // and a flag is true only for the text "True", so a null cell counts as false.
                if (st.Rows.Count > 0)
                {
                    DataRow s = st.Rows[0];
                    item.CRReceived = s["CreativeReceived"].ToString() == "True";
                    item.CRRevisioned = s["CreativeRevision"].ToString() == "True";
                    item.CreativeComplete = s["CreativeCompleted"].ToString() == "True";
                    item.OnProofed = s["OnProof"].ToString() == "True";
                    item.ArtApproved = s["Approved"].ToString() == "True";
                    item.ApprovalToPrint = s["ApprToPrint"].ToString() == "True";
                    item.Printing = s["Printing"].ToString() == "True";
                    item.Bindery = s["Bindery"].ToString() == "True";
                    item.SToPrint = s["SToPrint"].ToString() == "True";
                }
                l.Add(item);
            }
            return l;
        }

        /// <summary>
        ///     The modification reasons (SQLUtils.GetModReasons: the id, then the reason)
        /// </summary>
        public static List<OrderModificationReason> ModReasons(DataTable dt)
        {
            var l = new List<OrderModificationReason>();
            // Columns are read by position: column 0 must hold the integer id and column 1 the
            // reason.
            for (int i = 0; i < dt.Rows.Count; i++)
                l.Add(new OrderModificationReason { ID = Convert.ToInt32(dt.Rows[i][0].ToString()), Name = dt.Rows[i][1].ToString() });
            return l;
        }

        /// <summary>
        ///     The cover zones (SQLUtils.GetCoverZones: Circ, zone, tag, campaign), active, each with the ids of its areas
        /// </summary>
        public static List<EnvZonesCoverDTO> CoverZones(DataTable dt, Func<string, string> zoneIds)
        {
            var l = new List<EnvZonesCoverDTO>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                var z = new EnvZonesCoverDTO();
                // ID is the 1-based row position, not a key from the table.
                z.ID = i + 1;
                z.Name = dt.Rows[i]["zone"].ToString();
                z.Zone = z.Name;
                z.TAG = dt.Rows[i]["tag"].ToString();
                z.Camp = dt.Rows[i]["campaign"].ToString();
                z.Circ = Convert.ToInt32(dt.Rows[i]["Circ"].ToString());
                z.Active = "Y";
                // zoneIds is called once per row with the zone name, and its answer is kept as the
                // zone's area ids.
                z.ZonesID = zoneIds(z.Name);
                l.Add(z);
            }
            return l;
        }

        /// <summary>
        ///     The zone picker's answer: the circulation flag it listed with and, to the edit view (mode 2), the chosen zones'
        ///     circulation; the add view's pending flag (mode 1) and, on cancel, the flag stay as they were
        /// </summary>
        public static void ZonesPicked(List<EnvZonesCoverDTO> selected, int context, int mode, ref int flag, ref int area_total)
        {
            // An empty selection is the cancel case and leaves both values as they were.
            if (selected.Count == 0)
                return;
            flag = context;
            // Only the edit view takes the circulation. Zones of Circ 1200 and 800 set area_total
            // to 2000.
            if (mode == 2)
                area_total = selected.Sum(p => p.Circ);
        }

        /// <summary>
        ///     The covers of a cover docket (SQLUtils.LoadCoversDocketData) with their approval (SQLUtils.GetCoversAppr, N
        ///     when none), as the cover docket editor shows them
        /// </summary>
        public static List<CoversDocketData> CoverApprovals(int docket, DataTable data, Func<int, DataTable> apprOf)
        {
            var l = new List<CoversDocketData>();
            for (int i = 0; i < data.Rows.Count; i++)
            {
                var ddd = new CoversDocketData();
                ddd.CoverID = Convert.ToInt32(data.Rows[i]["ECID"].ToString());
                DataTable appr = apprOf(ddd.CoverID);
                // The seven leading spaces are part of the value the editor shows, so code
                // comparing Appr has to trim it first.
                ddd.Appr = "       " + (appr.Rows.Count == 0 ? "N" : appr.Rows[0]["Approval"].ToString());
                ddd.docketnum = docket;
                ddd.Cover = data.Rows[i]["name"].ToString();
                ddd.mailing_id = Convert.ToInt32(data.Rows[i]["mailing_id"].ToString());
                ddd.mailing_name = data.Rows[i]["code"].ToString();
                ddd.zone = data.Rows[i]["zone"].ToString();
                ddd.Client = data.Rows[i]["companyname"].ToString();
                ddd.REP = data.Rows[i]["REP"].ToString();
                l.Add(ddd);
            }
            return l;
        }
    }
}
