using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Presentation.ViewModel;
using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Controllers
{
    /// <summary>
    ///     The data side of the client lists, exports and client card (no WPF here): query columns mapped to the DTOs
    ///     where the names differ, the leads call and the contact save
    /// </summary>
    public static class ClientLists
    {
        /// <summary>
        ///     The leads (sales headers at stage 'S') as the leads lists show them
        /// </summary>
        public static List<ClientDetailsDto> Leads(IDomainModelService service)
        {
            return service.GetClientListByStage("S", 0, int.MaxValue, "", 0).ToList();
        }

        /// <summary>
        ///     One selection per area of a mailing (the rows of SQLUtils.GetEnvelopsAreas)
        /// </summary>
        public static List<EnvProdViewSelection> EnvProdSelections(int mailing_id, DataTable areas)
        {
            var l = new List<EnvProdViewSelection>();
            for (int i = 0; i < areas.Rows.Count; i++)
            {
                l.Add(new EnvProdViewSelection
                {
                    mailing_id = mailing_id,
                    campaign = areas.Rows[i]["campaign"].ToString(),
                    zone = areas.Rows[i]["zone"].ToString(),
                    fsa = areas.Rows[i]["code"].ToString(),
                    panel = areas.Rows[i]["panel"].ToString()
                });
            }
            return l;
        }

        /// <summary>
        ///     The rows of SQLUtils.GetEnvProdByConditions
        /// </summary>
        public static List<DocketProdView> EnvProdView(DataTable dt)
        {
            var l = new List<DocketProdView>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow r = dt.Rows[i];
                l.Add(new DocketProdView
                {
                    CompanyName = r["CompanyName"].ToString(),
                    Category = r["Category"].ToString(),
                    REP = r["REP"].ToString(),
                    Coord = r["Coord"].ToString(),
                    DigCoord = r["DigCoord"].ToString(),
                    CompanyStatus = r["StatusName"].ToString(),
                    ApprToPrint = r["ApprToPrint"].ToString(),
                    Tier = r["Tier"].ToString(),
                    DocketNum = r.IsNull("DocketNumber") ? (int?)null : Convert.ToInt32(r["DocketNumber"]),
                    JiraLink = r["jira_id"].ToString(),
                    OrdStat = r["ORDST"].ToString(),
                    DocketName = r["Name"].ToString(),
                    Size = r["size"].ToString(),
                    Stock = r["Stock"].ToString(),
                    BindInstr = r["BindInstr"].ToString(),
                    Inventory = r.IsNull("Inventory") ? 0 : Convert.ToInt32(r["Inventory"]),
                    QTY = Int(r["QTY"]),
                    Solo = Int(r["SOLO"]),
                    SoloReqDate = r.IsNull("SoloReqDate") ? (DateTime?)null : Convert.ToDateTime(r["SoloReqDate"]),
                    PrintOnly = Int(r["PrintOnly"]),
                    AddressedMail = Int(r["AddressedMail"]),
                    MediaDistribution = Int(r["MediaDistribution"]),
                    MOBO = Int(r["MOBO"]),
                    Fulfillment = Int(r["Fulfillment"]),
                    DocketINV = r.IsNull("DocketINV") ? 0 : Convert.ToInt32(r["DocketINV"]),
                    Shs = r["Sheets"].ToString(),
                    Instr = r["Instructions"].ToString(),
                    Location = r["Location"].ToString(),
                    Division = r["Division"].ToString(),
                    BookingType = r["BookingType"].ToString(),
                    EnvelopeOrderID = r.IsNull("eo_id") ? 0 : Convert.ToInt32(r["eo_id"])
                });
            }
            return l;
        }

        /// <summary>
        ///     The rows of SQLUtils.GetInboundSalesListNoNote / GetInboundSalesListNoSale
        /// </summary>
        public static List<InboundSalesDTO> InboundSales(DataRowCollection rows)
        {
            var l = new List<InboundSalesDTO>();
            foreach (DataRow r in rows)
            {
                l.Add(new InboundSalesDTO
                {
                    Manager = r["mgr"].ToString(),
                    Rep = r["rep"].ToString(),
                    Stage = r["Stage"].ToString(),
                    DateAssigned = r["DateAssigned"].ToString(),
                    CompanyName = r["companyname"].ToString(),
                    City = r["city"].ToString(),
                    LastNote = r["notes"].ToString()
                });
            }
            return l;
        }

        /// <summary>
        ///     Saves the client card: a new contact through AddNewContact, else the fields into the contact shown.
        ///     Returns "" when saved, else why not.
        /// </summary>
        public static string SaveContact(IDomainModelService service, NewContactViewModel model, int user_id)
        {
            if (!model.IsNew)
            {
                model.ToContact(model.ContactDetail);
                service.Save();
                return "";
            }
            contactdetail c = model.ToContact(new contactdetail { loggedby = user_id, datelogged = DateTime.Now, active = "Y" });
            string reason;
            if (service.AddNewContact(c, out reason) != 1)
                return "The contact was not saved. " + reason;
            model.Saved(c);
            return "";
        }

        private static int? Int(object v)
        {
            return v == DBNull.Value ? (int?)null : Convert.ToInt32(v);
        }
    }
}
