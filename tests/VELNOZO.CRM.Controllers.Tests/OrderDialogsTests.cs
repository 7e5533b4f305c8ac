/*
 * Tests OrderRows, which turns DataTables into the rows of order dialogs. The tables are built by
 * hand and each per-item lookup is passed in as a delegate, so no database is touched. The tests
 * cover coordinator dockets with their status flags, the cover zone picker and how a pick is
 * written back, and cover approvals for one docket.
 */
using System.Collections.Generic;
using System.Data;
using VELNOZO.CRM.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;
using Xunit;

namespace VELNOZO.CRM.Controllers.Tests
{
    public class OrderDialogsTests
    {
        /// <summary>
        /// Docket, Circ, ECID and mailing_id become int columns and every other column is object,
        /// so each row's values must line up with cols in order.
        /// </summary>
        private static DataTable Table(string[] cols, params object[][] rows)
        {
            var dt = new DataTable();
            foreach (string c in cols)
                dt.Columns.Add(c, c == "Docket" || c == "Circ" || c == "ECID" || c == "mailing_id" ? typeof(int) : typeof(object));
            foreach (object[] r in rows)
                dt.Rows.Add(r);
            return dt;
        }

        [Fact]
        public void Coordinator_dockets_take_the_typed_dockets_once_with_their_own_statuses()
        {
            // Docket 5 appears twice and 9 is missing from the docket list passed below, so
            // exactly one row for 5 and one for 7 are expected.
            DataTable view = Table(new[] { "Docket", "TypeData" }, new object[] { 5, "I" }, new object[] { 5, "I" }, new object[] { 7, "C" }, new object[] { 9, "I" });
            string[] st = { "CreativeReceived", "CreativeRevision", "CreativeCompleted", "OnProof", "Approved", "ApprToPrint", "Printing", "Bindery", "SToPrint" };
            var statuses = new Dictionary<int, DataTable>
            {
                { 5, Table(st, new object[] { true, false, true, false, true, false, true, false, true }) },
                { 7, Table(st) }
            };

            // The docket list keeps a space and a trailing comma. The delegate returns each
            // docket's status table; the table for 7 has no rows, so all of 7's flags are expected
            // to be false.
            List<CoordViewDataDTO> rows = OrderRows.CoordRows(view, "5, 7,", d => statuses[d]);

            Assert.Equal(2, rows.Count);
            CoordViewDataDTO r5 = rows[0];
            // The status row for 5 alternates true and false across the nine columns in st order,
            // and each column maps to one DTO flag.
            Assert.True(r5.CRReceived && r5.CreativeComplete && r5.ArtApproved && r5.Printing && r5.SToPrint);
            Assert.False(r5.CRRevisioned || r5.OnProofed || r5.ApprovalToPrint || r5.Bindery);
            Assert.Equal(7, rows[1].Docket);
            Assert.Equal("C", rows[1].TypeData);
            Assert.False(rows[1].ArtApproved);
        }

        [Fact]
        public void Cover_zone_picker_lists_the_query_zones_and_returns_the_circulation_to_the_edit_view_only()
        {
            DataTable dt = Table(new[] { "Circ", "zone", "tag", "campaign" }, new object[] { 1200, "Z1", "T1", "C1" }, new object[] { 800, "Z2", "T2", "C1" });
            // The delegate supplies each zone's id list: "11,12" for Z1 and "13" for any other
            // zone.
            List<EnvZonesCoverDTO> zones = OrderRows.CoverZones(dt, z => z == "Z1" ? "11,12" : "13");
            Assert.Equal(new[] { "Z1", "Z2" }, zones.ConvertAll(z => z.Name));
            Assert.Equal("11,12", zones[0].ZonesID);
            Assert.Equal("Y", zones[1].Active);
            Assert.Equal(800, zones[1].Circ);

            int flag = -1, pending = 0;
            // With 2 as the first int, the flag is set to 2 and the count stays at 0.
            OrderRows.ZonesPicked(zones, 2, 1, ref flag, ref pending);
            Assert.Equal(2, flag);
            Assert.Equal(0, pending);

            int edit_flag = -1, area_total = 0;
            // An empty pick leaves the flag at -1.
            OrderRows.ZonesPicked(new List<EnvZonesCoverDTO>(), 1, 2, ref edit_flag, ref area_total);
            Assert.Equal(-1, edit_flag);
            OrderRows.ZonesPicked(zones, 1, 2, ref edit_flag, ref area_total);
            // The circulation written back is the sum of the picked zones: 1200 + 800 = 2000.
            Assert.Equal(2000, area_total);
        }

        [Fact]
        public void Cover_approvals_list_each_cover_of_the_docket_with_its_approval_or_N()
        {
            DataTable data = Table(new[] { "ECID", "name", "mailing_id", "code", "zone", "companyname", "REP" },
                new object[] { 3, "Poly Cover Front", 40, "M40", "Z1", "Acme", "JS" }, new object[] { 4, "Back", 40, "M40", "Z1", "Acme", "JS" });
            DataTable approved = Table(new[] { "Approval" }, new object[] { "Y" });

            // Cover 3 gets a one-row table holding Y; cover 4 gets an empty table, which is
            // expected to give N.
            List<CoversDocketData> l = OrderRows.CoverApprovals(812, data, cover => cover == 3 ? approved : Table(new[] { "Approval" }));

            // Trim makes the check independent of any padding around the approval text.
            Assert.Equal("Y", l[0].Appr.Trim());
            Assert.Equal("N", l[1].Appr.Trim());
            Assert.Equal(812, l[1].docketnum);
            Assert.Equal(4, l[1].CoverID);
        }
    }
}
