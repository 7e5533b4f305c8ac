/*
 * Writes a new envelope order from one XML document into four tables: order rows, area rows,
 * docket rows and docket status rows. EnvelopesOrderXml builds that document from DTOs, and each
 * private Save method reads only the parts it needs and inserts rows from them. Every save loads a
 * single row of its table just to get the column schema, lets a SqlCommandBuilder derive the
 * INSERT, adds new rows and calls Update, so only the added rows are written. The order and area
 * saves skip mailings whose ID is "-1", while the docket saves read the mailings nested under each
 * Docket. The methods share only the connection string field m_conn_str, and each one runs its own
 * Update.
 */
using System;
using System.Xml;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Utils
{
	public partial class SQLUtils
	{

		/// <summary>
		/// Inserts one envelope_order row for each Mailing whose ID is not "-1". Each row combines
		/// the root order attributes, the Financial rates shared by every row, and that mailing's
		/// own service counts and zone circulation. The Shipping and GIS totals are split evenly
		/// across those mailings.
		/// </summary>
		private void SaveOrderInfo(int header_id, XmlDocument doc)
		{
			try{
				// The fetched row, the newest by id, is never changed; it only gives the DataSet
				// the table's columns so that NewRow has the right shape and the builder can
				// generate the insert.
				string sqlText = "select top 1 * from envelope_order order by id desc";
				DataTable dt = new DataTable();
				
				SqlConnection conn = new SqlConnection(m_conn_str);
				SqlCommand cmd = new SqlCommand(sqlText, conn);
				SqlDataAdapter da = new SqlDataAdapter(cmd);
				cmd.CommandTimeout = 1800;
				
				DataSet ds = new DataSet();
				
				da.Fill(ds, "envelope_order");
				// The builder attaches to the adapter and supplies its InsertCommand when Update
				// runs; without it Update would have no command for the added rows.
				SqlCommandBuilder cb = new SqlCommandBuilder(da);
				
				string orderNum = doc.DocumentElement.GetAttribute("OrderNum");
				string orderType = doc.DocumentElement.GetAttribute("OrderTypeId");
				string runsize = doc.DocumentElement.GetAttribute("RunSize");
				string enteredBy = doc.DocumentElement.GetAttribute("User");
				// GetAttribute returns an empty string for a missing attribute, and
				// Convert.ToInt32 throws on it, so OrderNum, OrderTypeId and RunSize must be
				// numeric or the save fails before any row is written.
				int iOrderNum = Convert.ToInt32(orderNum);
				int iOrderType = Convert.ToInt32(orderType);
				int iRunsize = Convert.ToInt32(runsize);
				// The Financial element must exist: if it is null, every following GetAttribute
				// call on it throws.
				XmlElement financialElement = (XmlElement) doc.DocumentElement.SelectSingleNode("Financial");
				string contractNumber = financialElement.GetAttribute("ContractNumber");
				string paymentType = financialElement.GetAttribute("PaymentType");
				string promo = financialElement.GetAttribute("PaymentPromotion");
				string payment = financialElement.GetAttribute("PaymentMethod");
				string contractStatusId = financialElement.GetAttribute("ContractStatus");
				string rate = financialElement.GetAttribute("Rate");
				string rates = financialElement.GetAttribute("PORate");
				string solo = financialElement.GetAttribute("SoloRate");
				string am = financialElement.GetAttribute("AddressedMailRate");
				string md = financialElement.GetAttribute("MediaDistributionRate");
				string mobo = financialElement.GetAttribute("MOBORate");
				string ff = financialElement.GetAttribute("FulfillmentRate");
				string hst = financialElement.GetAttribute("HST");
				string shipping = financialElement.GetAttribute("Shipping");
				string gis = financialElement.GetAttribute("GIS");
				string subtotal = financialElement.GetAttribute("SubTotal");
				string total = financialElement.GetAttribute("Total");
				string billDate = financialElement.GetAttribute("BillDate");
				string contractDate = financialElement.GetAttribute("ContractDate");
				string chequeNumber = financialElement.GetAttribute("ChequeNumber");
				string billAmount = financialElement.GetAttribute("BillAmount");
				string publid = doc.DocumentElement.GetAttribute("Publication");
				string trackingNum = financialElement.GetAttribute("TrackingNum");
				string changeOrder = financialElement.GetAttribute("ChangeOrder");
				string notes = financialElement.GetAttribute("Notes");
				string comm = financialElement.GetAttribute("Commission");
				string frRate = financialElement.GetAttribute("FRRate");
				// An empty BillDate or ContractDate becomes null and is later stored as DBNull;
				// any other text is parsed with the current culture and throws if it cannot be
				// read.
				DateTime? dtBill;
				if(billDate == string.Empty)
				{
					dtBill = null;
				}
				else
				{
					dtBill = Convert.ToDateTime(billDate);
				}

				DateTime? dtContract;
				if(contractDate == string.Empty)
				{
					dtContract = null;
				}
				else
				{
					dtContract = Convert.ToDateTime(contractDate);
				}
				
				string terms = financialElement.GetAttribute("Terms");
				XmlNodeList mailingNodes = doc.DocumentElement.SelectNodes("Mailing");
				// This count is taken first because the second loop divides shipping and GIS by
				// it. The second loop runs its body only for these same mailings, so whenever a
				// division happens the divisor is at least 1.
				int passiveZones = 0;
				for(int m=0; m<mailingNodes.Count; m++)
				{
					string status = ((XmlElement) mailingNodes[m]).GetAttribute("ID");
					if(status!="-1")
					{
						passiveZones++;
					}
				}
				for(int m=0; m<mailingNodes.Count; m++)
				{
					string status = ((XmlElement) mailingNodes[m]).GetAttribute("ID");
					if(status!="-1")
					{
						// Sums Circulation and CirculationAPT over the mailing's Zones; a zone
						// value that cannot be read counts as 0 instead of failing the save.
						int tCirculation = 0;
						int tAPT = 0;
						
						XmlNodeList zoneNodes = ((XmlElement) mailingNodes[m]).SelectNodes("Zones");
						for(int z=0;z<zoneNodes.Count; z++)
						{
							string circulate = ((XmlElement) zoneNodes[z]).GetAttribute("Circulation");
							string circulateApt = ((XmlElement) zoneNodes[z]).GetAttribute("CirculationAPT");
							int iCirculate = 0;
							int iCirculateApt = 0;
							try
							{
								iCirculate = Convert.ToInt32(circulate);
							}
							catch
							{
								iCirculate = 0;
							}
							try
							{
								iCirculateApt = Convert.ToInt32(circulateApt);
							}
							catch
							{
								iCirculateApt = 0;
							}
							tCirculation = tCirculation + iCirculate;
							tAPT = tAPT + iCirculateApt;
						}
						
						
						DataRow row = ds.Tables["envelope_order"].NewRow();
						
						row["order_num"] = iOrderNum;
						row["OrderTypeId"] = iOrderType;
						try
						{
							row["publid"] = Convert.ToInt32(publid);
						}
						catch
						{
							row["publid"] = 0;
						}
						row["runsize"] = iRunsize;
						string printOnly = ((XmlElement) mailingNodes[m]).GetAttribute("PrintOnly");
						string isSolo = ((XmlElement) mailingNodes[m]).GetAttribute("Solo");
						string isAM = ((XmlElement) mailingNodes[m]).GetAttribute("AddressedMail");
						string isMD = ((XmlElement) mailingNodes[m]).GetAttribute("MediaDistribution");
						string isMOBO = ((XmlElement) mailingNodes[m]).GetAttribute("MOBO");
						string isFulfillment = ((XmlElement) mailingNodes[m]).GetAttribute("Fulfillment");
						string isCustomSize = ((XmlElement) mailingNodes[m]).GetAttribute("CustomSize");
						string artworkRate = ((XmlElement) mailingNodes[m]).GetAttribute("ArtworkRate");
						
						int iPrintOnly = 0;
						int iSolo = 0;
						int iAM= 0;
						int iMD = 0;
						int iMOBO = 0;
						int iFulfillment = 0;
						decimal artRate = 0;
						try
						{
							iPrintOnly = Convert.ToInt32(printOnly);
						}
						catch
						{
							iPrintOnly = 0;
						}
						try
						{
							iSolo = Convert.ToInt32(isSolo);
						}
						catch
						{
							iSolo = 0;
						}
						try
						{
							iAM = Convert.ToInt32(isAM);
						}
						catch
						{
							iAM = 0;
						}
						try
						{
							iMD = Convert.ToInt32(isMD);
						}
						catch
						{
							iMD = 0;
						}
						try
						{
							iMOBO = Convert.ToInt32(isMOBO);
						}
						catch
						{
							iMOBO = 0;
						}
						try
						{
							iFulfillment = Convert.ToInt32(isFulfillment);
						}
						catch
						{
							iFulfillment = 0;
						}
						try
						{
							artRate = Convert.ToInt32(artworkRate);
						}
						catch
						{
							artRate = 0;
						}
						row["print_only"] = iPrintOnly;
						row["Application"] = "Desktop";
						
						row["solo"] = iSolo;
						row["AddressedMail"] = iAM;
						row["MediaDistribution"] = iMD;
						row["MOBO"] = iMOBO;
						row["Fulfillment"] = iFulfillment;
						
						string quantity = ((XmlElement) mailingNodes[m]).GetAttribute("Quantity");
						int iQuantity = 0;
						try
						{
							iQuantity = Convert.ToInt32(quantity);
						}
						catch
						{
							iQuantity = 0;
						}
						row["totalqty"] = iQuantity;
						string stockId = ((XmlElement) mailingNodes[m]).GetAttribute("Stock");
						// Stock has no guard: empty or non-numeric text throws and aborts the
						// whole save.
						row["stock_id"] = Convert.ToInt32(stockId);
						try
						{
							row["contract_number"] = contractNumber;
						}
						catch
						{
							row["contract_number"] = System.DBNull.Value;
						}

						string size = ((XmlElement) mailingNodes[m]).GetAttribute("Size");
						row["Size"] = size;
						row["header_id"] = header_id;
						// PaymentType and PaymentPromotion also have no guard. EnvelopesOrderXml
						// writes 0 and 1 as their defaults, so they are never empty when the
						// document comes from there.
						row["paymentdetail"] = Convert.ToInt32(paymentType);
						row["PaymentPromotionId"] = Convert.ToInt32(promo);
						// "-99" is the value EnvelopesOrderXml writes when no payment method is
						// set, and it is stored as DBNull.
						if(payment=="-99")
						{
							row["PaymentMethodID"] = System.DBNull.Value;
						}
						else
						{
							row["PaymentMethodID"] = Convert.ToInt32(payment);
						}
						row["status"] = "";
						row["mailing_id"] = Convert.ToInt32(status);
						// The b-prefixed values keep each parsed rate for the subtotal below; a
						// rate that fails to parse counts as 0 there and is stored as DBNull in
						// its column.
						decimal brate = 0;
						decimal brpo = 0;
						decimal bsolo = 0;
						decimal bam = 0;
						decimal bmd = 0;
						decimal bmobo = 0;
						decimal bff = 0;
						decimal bhst = 0;
						decimal bGIS = 0;
						try
						{
							brpo = Convert.ToDecimal(rates);
							row["rate_po"] = brpo;
						}
						catch
						{
							brpo = 0;
							row["rate_po"] = System.DBNull.Value;
						}
						try
						{
							bsolo = Convert.ToDecimal(solo);
							row["rate_solo"] = bsolo;
						}
						catch
						{
							bsolo = 0;
							row["rate_solo"] = System.DBNull.Value;
						}
						try
						{
							bam = Convert.ToDecimal(am);
							row["rate_addr_mail"] = bam;
						}
						catch
						{
							bam = 0;
							row["rate_addr_mail"] = System.DBNull.Value;
						}
						try
						{
							bmd = Convert.ToDecimal(md);
							row["rate_media_dist"] = bmd;
						}
						catch
						{
							bmd = 0;
							row["rate_media_dist"] = System.DBNull.Value;
						}
						try
						{
							bmobo = Convert.ToDecimal(mobo);
							row["rate_mobo"] = bmobo;
						}
						catch
						{
							bmobo = 0;
							row["rate_mobo"] = System.DBNull.Value;
						}
						try
						{
							bff = Convert.ToDecimal(ff);
							row["rate_fulfillment"] = bff;
						}
						catch
						{
							bff = 0;
							row["rate_fulfillment"] = System.DBNull.Value;
						}
						try
						{
							brate = Convert.ToDecimal(rate);
							row["rate"] = brate;
						}
						catch
						{
							row["rate"] = System.DBNull.Value;
						}
						try
						{
							row["cheque_number"] = Convert.ToInt32(chequeNumber);
						}
						catch
						{
							row["cheque_number"] = System.DBNull.Value;
						}
						// When tracking or commission is blank, the column is not assigned and
						// keeps the row's default value; only non-blank text that cannot be parsed
						// becomes DBNull.
						if(trackingNum.Trim() != string.Empty)
						{
							try
							{
								int iTrackingNum = Convert.ToInt32(trackingNum.Trim());
								row["tracking"] = iTrackingNum;
							}
							catch
							{
								row["tracking"] = System.DBNull.Value;
							}
						}
						row["notes"] = notes;
						if(comm.Trim() != string.Empty)
						{
							try
							{
								decimal iComm = Convert.ToDecimal(comm.Trim());
								row["commission"] = iComm;
							}
							catch
							{
								row["commission"] = System.DBNull.Value;
							}
						}
						// Unlike the other rates, a non-blank FRRate that is not a decimal throws
						// instead of becoming DBNull.
						if(frRate.Trim() == string.Empty)
						{
							row["franchise_rate"] = System.DBNull.Value;
						}
						else
						{
							decimal iFrRate = Convert.ToDecimal(frRate.Trim());
							row["franchise_rate"] = iFrRate;
						}
						
						try
						{
							row["hst"] = Convert.ToDecimal(hst);
							bhst = Convert.ToDecimal(hst);
						}
						catch
						{
							row["hst"] = System.DBNull.Value;
							bhst = 0;
						}

						decimal freightAmount = 0;
						try{
							freightAmount = Convert.ToDecimal(shipping);
						}catch{
							freightAmount = 0;
						}

						decimal gisAmound = 0;
						try{
							gisAmound = Convert.ToDecimal(gis);
						}catch{
							gisAmound = 0;
						}
						
						// Example: Shipping 30 across three saved mailings puts 10 on each row;
						// GIS is split the same way.
						decimal eachShipping = freightAmount / passiveZones;
						decimal eachGIS = gisAmound / passiveZones;
						
						// The base Rate is applied to the mailing's Quantity only when the mailing
						// has zones; a mailing without zones gets no base charge, only the
						// per-service charges.
						int iQty = 0;
						if(zoneNodes.Count>0)
						{
							iQty = iQuantity;
						}
						// Example: with zones present, Quantity 1000 at Rate 0.05 gives 50, and
						// PrintOnly 200 at PORate 0.1 gives 20. With a shipping share of 10, sNet
						// is 80, and with HST 13 the total is 80 + 80 × 0.13 = 90.40. The GIS
						// share is stored on the row but is not part of sNet.
						decimal sL = (decimal) iQty * brate;
						decimal sp = (decimal) iPrintOnly * brpo;
						decimal ss = (decimal) iSolo * bsolo;
						decimal sam = (decimal) iAM * bam;
						decimal mdAmount = (decimal) iMD * bmd;
						decimal moboAmount = (decimal) iMOBO * bmobo;
						decimal ffAmount = (decimal) iFulfillment * bff;
						decimal sNet = sL + sp +  ss + eachShipping +sam + mdAmount + moboAmount + ffAmount;
						// Only the net is rounded to two places; the total keeps the scale that
						// the HST multiplication produces.
						sNet = decimal.Round(sNet, 2);
						decimal sHst = sNet * bhst / 100;
						decimal tHst = bhst / 100;
						decimal sTot = sNet + ( sNet * tHst );
						
						
						
						
						row["shipping"] = eachShipping;
						row["GIS"] = eachGIS;
						try
						{
							row["subtotal"] = sNet;
						}
						catch
						{
							row["subtotal"] = System.DBNull.Value;
						}
						try
						{
							row["total"] = sTot;
						}
						catch
						{
							row["total"] = System.DBNull.Value;
						}
						try
						{
							row["bill_amount"] = Convert.ToDecimal(billAmount);
						}
						catch
						{
							row["bill_amount"] = System.DBNull.Value;
						}
						if(dtBill==null)
						{
							row["bill_date"] = System.DBNull.Value;
						}
						else
						{
							row["bill_date"] = dtBill;
						}

						if(dtContract==null)
						{
							row["contract_date"] = System.DBNull.Value;
						}
						else
						{
							row["contract_date"] = dtContract;
						}
						row["terms"] = terms;
						// date_created is the local time at the moment each row is built.
						row["date_created"] = DateTime.Now;
						row["enteredby"] = enteredBy;
						row["tcirculation"] = tCirculation;
						row["taptcirculation"] = tAPT;
						row["changeorder"] = changeOrder;
						ds.Tables["envelope_order"].Rows.Add(row);
							
					}
				}
				// Update inserts only the rows added above; the loaded schema row stays Unchanged
				// and is not written again. If no mailing qualifies, nothing is inserted.
				da.Update(ds, "envelope_order");
			}
			catch(Exception)
			{
				// Rethrows with the original stack trace; if the failure comes before Update, none
				// of this call's rows reach the table.
				throw;
			}
			
			
		}

		/// <summary>
		/// Inserts one envelope_order_area row for every Zones element of every Mailing whose ID is
		/// not "-1". Each row is keyed by the mailing id, the order number and the zone's area id.
		/// </summary>
		private void SaveAreas(int header_id, XmlDocument doc)
		{
			try{
				// Like the other saves, the one fetched row only supplies the column schema; the
				// ascending order makes no difference to that.
				string sqlText = "select top 1 * from envelope_order_area order by id";
				DataTable dt = new DataTable();

				SqlConnection conn = new SqlConnection(m_conn_str);
				SqlCommand cmd = new SqlCommand(sqlText, conn);
				SqlDataAdapter da = new SqlDataAdapter(cmd);
				cmd.CommandTimeout = 1800;

				DataSet ds = new DataSet();
				
				da.Fill(ds, "envelope_order_area");
				SqlCommandBuilder cb = new SqlCommandBuilder(da);
				
				string orderNum = doc.DocumentElement.GetAttribute("OrderNum");
				XmlNodeList mailingNodes = doc.DocumentElement.SelectNodes("Mailing");

				
				for(int m=0; m<mailingNodes.Count; m++)
				{
					string status = ((XmlElement) mailingNodes[m]).GetAttribute("ID");
					if(status!="-1")
					{
						XmlNodeList zoneNodes = ((XmlElement) mailingNodes[m]).SelectNodes("Zones");
						for(int z=0;z<zoneNodes.Count; z++)
						{
							DataRow row = ds.Tables["envelope_order_area"].NewRow();
							row["mailing_id"] = Convert.ToInt32(status);
							row["order_id"] = Convert.ToInt32(orderNum);
							string zoneAreaId = ((XmlElement) zoneNodes[z]).GetAttribute("ID");
							int iZoneAreaId = Convert.ToInt32(zoneAreaId);
							row["area_id"] = iZoneAreaId;
							
							// The stored quantities come from the zone's Quantity and QuantityA,
							// which are the reassign quantities EnvelopesOrderXml writes, not from
							// Circulation. These and the two IsCirc flags have no guard and throw
							// on empty text.
							string circulate = ((XmlElement) zoneNodes[z]).GetAttribute("Quantity");
							string circulateApt = ((XmlElement) zoneNodes[z]).GetAttribute("QuantityA");
							row["quantity"] = Convert.ToInt32(circulate);
							row["quantity_a"] = Convert.ToInt32(circulateApt);
							
							string runout = ((XmlElement) zoneNodes[z]).GetAttribute("IsRunOut");
							string runoutApt = ((XmlElement) zoneNodes[z]).GetAttribute("IsRunOutA");
							
							string isCircHouse = ((XmlElement) zoneNodes[z]).GetAttribute("IsCircH");
							string isIsApt = ((XmlElement) zoneNodes[z]).GetAttribute("IsCircA");
							
							row["ishause"] = Convert.ToInt32(isCircHouse);
							row["isapt"] = Convert.ToInt32(isIsApt);
							// The value is compared with the exact text "True", which is what
							// bool.ToString produces; any other value, including an empty one,
							// stores 0 and false. Each run-out flag is stored twice, once as an
							// int and once as a bool.
							if(runout != "True")
							{
								row["runout"] = 0;
								row["runout_rep"] = false;
							}
							else
							{
								row["runout"] = 1;
								row["runout_rep"] = true;
							}
							if(runoutApt != "True")
							{
								row["runout_a"] = 0;
								row["runout_rep_a"] = false;
							}
							else
							{
								row["runout_a"] = 1;
								row["runout_rep_a"] = true;
							}
							ds.Tables["envelope_order_area"].Rows.Add(row);
							
						}
					
					}
				}
				da.Update(ds, "envelope_order_area");
			}
			catch(Exception)
			{
				throw;
			}
			
		}

		/// <summary>
		/// Inserts one EnvelopeDocket row for each Mailing nested under each Docket. The
		/// docket-level attributes are copied onto every row of that docket, and each row's weight
		/// comes from weights by the mailing's position inside its own docket.
		/// </summary>
		private void SaveDockets(XmlDocument doc, List<decimal> weights)
		{
			try{
				string sqlText = "select top 1 * from EnvelopeDocket order by id";
				DataTable dt = new DataTable();

				SqlConnection conn = new SqlConnection(m_conn_str);
				SqlCommand cmd = new SqlCommand(sqlText, conn);
				SqlDataAdapter da = new SqlDataAdapter(cmd);
				cmd.CommandTimeout = 1800;

				DataSet ds = new DataSet();
				
				da.Fill(ds, "EnvelopeDocket");
				SqlCommandBuilder cb = new SqlCommandBuilder(da);
				
				string orderNum = doc.DocumentElement.GetAttribute("OrderNum");
				string checkWeight = doc.DocumentElement.GetAttribute("Weight");
				
				XmlNodeList docketNodes = doc.DocumentElement.SelectNodes("Docket");
				for(int i=0;i<docketNodes.Count; i++)
				{
					XmlNodeList mailingNodes = ((XmlElement) docketNodes[i]).SelectNodes("Mailing");
					string docketNumber = ((XmlElement) docketNodes[i]).GetAttribute("DocketNumber");
					string docketNumberUser = ((XmlElement) docketNodes[i]).GetAttribute("DocketNumberUser");
					string artNotes = ((XmlElement) docketNodes[i]).GetAttribute("ArtNotes");
					string CustomQuotes = ((XmlElement) docketNodes[i]).GetAttribute("CustomQuotes");
					
					string quantity = ((XmlElement) docketNodes[i]).GetAttribute("Quantity");
					string stock = ((XmlElement) docketNodes[i]).GetAttribute("Stock");
					string isinventory = ((XmlElement) docketNodes[i]).GetAttribute("IsInventory");
					string isbanner = ((XmlElement) docketNodes[i]).GetAttribute("IsBanner");
					// int.Parse throws on a missing or non-numeric BannerEnum, so every Docket
					// must carry one.
					int bannerenum = int.Parse(((XmlElement) docketNodes[i]).GetAttribute("BannerEnum"));
					string inventory = ((XmlElement) docketNodes[i]).GetAttribute("Inventory");
					string subscriptionLength = ((XmlElement) docketNodes[i]).GetAttribute("SubscriptionLength");

					string campType_id = ((XmlElement) docketNodes[i]).GetAttribute("campType_id");
					string folding_id = ((XmlElement) docketNodes[i]).GetAttribute("folding_id");
					string perf_id = ((XmlElement) docketNodes[i]).GetAttribute("perf_id");
					string scoring_id = ((XmlElement) docketNodes[i]).GetAttribute("scoring_id");
					string subMailingSchedule_id = ((XmlElement) docketNodes[i]).GetAttribute("SubscriptionMailingSchedule_id");
					string bookingType_id = ((XmlElement) docketNodes[i]).GetAttribute("bookingType_id");
					string perfTimes = ((XmlElement) docketNodes[i]).GetAttribute("perf_Times");
					string scoreTimes = ((XmlElement) docketNodes[i]).GetAttribute("score_Times");
					
					for(int m=0; m<mailingNodes.Count; m++)
					{
						DataRow row = ds.Tables["EnvelopeDocket"].NewRow();
						string mailingId = ((XmlElement) mailingNodes[m]).GetAttribute("ID");
						string reqDate = ((XmlElement) mailingNodes[m]).GetAttribute("POReqDate");
						string soloCampArea_id = ((XmlElement) mailingNodes[m]).GetAttribute("SoloCampArea_id");
						string designOption_id = ((XmlElement) mailingNodes[m]).GetAttribute("designOpt_id");
						string artworkRate = ((XmlElement) mailingNodes[m]).GetAttribute("ArtworkRate");
						row["DocketNumber"] = Convert.ToInt32(docketNumber);
						row["PrevDockNum"] = docketNumberUser;
						row["ArtRecNotes"] = artNotes;
						row["CustomQuote"] = CustomQuotes;
						// m restarts at 0 for each docket, so the first mailing of every docket
						// takes weights[0]. A docket with more mailings than weights has entries
						// throws ArgumentOutOfRangeException.
						decimal weightDecimal = weights[m];
						row["Weight"] = weightDecimal;
						row["DocketOrderID"] = Convert.ToInt32(orderNum);
						row["Quantity"] = Convert.ToInt32(quantity);
						row["StockID"] = Convert.ToInt32(stock);
						// Runs one database lookup per mailing using the docket's stock; -1 means
						// there is no default mapping, and BinderyInstrID is then left unassigned.
						int binderyId = GetBinderyID(stock);
						row["DocketMailingID"] = Convert.ToInt32(mailingId);
						row["NonActive"] = false;
						row["DateCreated"] = DateTime.Now;
						if(binderyId != -1)
						{
							row["BinderyInstrID"] = binderyId;
						}
						// Banner has three outcomes: exactly "True" stores true, exactly "False"
						// stores false, and anything else, such as an empty value, stores DBNull.
						if(isbanner == "True")
						{
							row["Banner"] = true;
						}
						else if(isbanner == "False")
						{
							row["Banner"] = false;
						}
						else
						{
							row["Banner"] = System.DBNull.Value;
						}
						row["BannerEnum"] = bannerenum;
						// Only the exact text "True" sets IsInventory; an empty value or any other
						// text stores false.
						if(isinventory == "True")
						{
							row["IsInventory"] = true;
						}
						else
						{
							row["IsInventory"] = false;
						}
						int iInventory = 0;
						try
						{
							iInventory = Convert.ToInt32(inventory.Trim());
						}
						catch
						{
							iInventory = 0;
						}
						row["Inventory"] = iInventory;
						// "NA" is what EnvelopesOrderXml writes when the mailing has no solo
						// request date. Any other text must parse as a date or the save throws.
						if(reqDate=="NA")
						{
							row["SoloReqDate"] = System.DBNull.Value;
						}
						else
						{
							DateTime soloReqDate = Convert.ToDateTime(reqDate.Trim());
							row["SoloReqDate"] = soloReqDate;
						}
						
						row["Location"] = "";
						// These ids and ArtworkRate have no guard, so each must be present numeric
						// text. EnvelopesOrderXml writes 0 for missing folding, perf and scoring
						// ids.
						row["SubscriptionLength"] = Convert.ToInt32(subscriptionLength.Trim());
						
						row["folding_id"] = Convert.ToInt32(folding_id.Trim());
						row["perf_id"] = Convert.ToInt32(perf_id.Trim());
						row["scoring_id"] = Convert.ToInt32(scoring_id.Trim());
						row["SubscriptionMailingSchedule_id"] = Convert.ToInt32(subMailingSchedule_id.Trim());
						row["campType_id"] = Convert.ToInt32(campType_id.Trim());
						row["SoloCampArea_id"] = Convert.ToInt32(soloCampArea_id.Trim());
						row["designOpt_id"] = Convert.ToInt32(designOption_id.Trim());
						row["ArtworkRate"] = Convert.ToDecimal(artworkRate.Trim());
						
						row["bookingType_id"] = Convert.ToInt32(bookingType_id.Trim());
						row["PerfTimes"] = perfTimes;
						row["ScorefTimes"] = scoreTimes;
						
						ds.Tables["EnvelopeDocket"].Rows.Add(row);
					}
				}
				// Only the docket rows added above are inserted; the schema row is left untouched.
				da.Update(ds, "EnvelopeDocket");
			}
			catch(Exception)
			{
				throw;
			}
		}
		
		/// <summary>
		/// Returns the BinID of the stock's default bindery mapping, or -1 when there is none. The
		/// stock id is sent as a parameter, and a null stock is sent as DBNull, which matches no
		/// row under "=" and so gives -1.
		/// </summary>
		private int GetBinderyID(string stock_id)
		{
			SqlConnection conn = new SqlConnection(m_conn_str);
			string sqlText = "select BinID from envelope_bindery_instr_map where StockID = @StockID and IsDefault = 1";
			DataTable dt = new DataTable();
			SqlCommand cmd = new SqlCommand(sqlText, conn);
			cmd.Parameters.AddWithValue("@StockID", (object)stock_id ?? DBNull.Value);
			SqlDataAdapter da = new SqlDataAdapter(cmd);
			// Fill opens the closed connection for the query and closes it again afterwards.
			da.Fill(dt);
			if(dt.Rows.Count==0)
			{
				return -1;
			}
			else
			{
				// If several default rows exist, the first one returned is used; the query has no
				// ORDER BY, so which one comes first is not fixed.
				return Convert.ToInt32(dt.Rows[0]["BinID"].ToString());
			}
		}
		/// <summary>
		/// Inserts one EnvelopeDocketStatus row per Docket, recording its docket number, the root's
		/// UName and the current local time. Unlike SaveDockets, it ignores the nested mailings.
		/// </summary>
		private void SaveDocketStatus(XmlDocument doc)
		{
			try{
				string sqlText = "select top 1 * from EnvelopeDocketStatus order by id";
				DataTable dt = new DataTable();

				SqlConnection conn = new SqlConnection(m_conn_str);
				SqlCommand cmd = new SqlCommand(sqlText, conn);
				SqlDataAdapter da = new SqlDataAdapter(cmd);
				cmd.CommandTimeout = 1800;

				DataSet ds = new DataSet();
				
				da.Fill(ds, "EnvelopeDocketStatus");
				SqlCommandBuilder cb = new SqlCommandBuilder(da);
				
				string username = doc.DocumentElement.GetAttribute("UName");
				XmlNodeList docketNodes = doc.DocumentElement.SelectNodes("Docket");
				for(int i=0;i<docketNodes.Count; i++)
				{
					DataRow row = ds.Tables["EnvelopeDocketStatus"].NewRow();
					string docketNum = ((XmlElement) docketNodes[i]).GetAttribute("DocketNumber");
					// DocketNumber has no guard: empty or non-numeric text throws before Update,
					// so no status row is written.
					row["DocketID"] = Convert.ToInt32(docketNum);
					row["UserName"] = username;
					row["OperationDate"] = System.DateTime.Now;
					ds.Tables["EnvelopeDocketStatus"].Rows.Add(row);
				}
				
				da.Update(ds, "EnvelopeDocketStatus");
			}
			catch(Exception){ throw; }
		}

		/// <summary>
		/// The XML of a new envelope order that SaveEnvelopesOrderNew takes, in the shape its readers read: the root's
		/// order attributes (SaveOrderInfo, SaveDocketStatus), Financial (SaveOrderInfo), a Mailing a mailing with its
		/// Zones (SaveOrderInfo, SaveAreas), a Docket a docket number with its Mailing children (SaveDockets). order holds
		/// the order's texts, money its rates and payment, mailings a row a mailing with its quantities, areas the areas of
		/// each mailing, dockets a row a mailing (docket_mailing_id) with its stock, size, custom size (Description), weight
		/// and docket; mailings of the same docket_num make one Docket.
		/// </summary>
		public static XmlDocument EnvelopesOrderXml(int order_num, int order_type_id, int run_size, int publication, EnvOrderSummaryDTO order,
			DateTime? contract_date, IndividualMailingFinDTO money, List<IndividualMailingFinDTO> mailings, Dictionary<int, List<EnvelopsOrderArea>> areas,
			List<DocksDTO> dockets, int subscription_length, int camp_type_id, int schedule_id)
		{
			// Dates are written as yyyy-MM-dd, and a missing date is written as empty text, which
			// SaveOrderInfo reads back as null.
			Func<DateTime?, string> date = d => d.HasValue ? d.Value.ToString("yyyy-MM-dd") : "";
			// as EditEnvOrdersDlgNew's Ok: a mailing's quantity is its areas' quantity, or its other quantities when it has no areas
			Func<IndividualMailingFinDTO, int> qty = m => areas[m.mailing_id].Count > 0 ? m.zqty
				: m.po_qty + m.solo_qty + m.addr_mail_qty + m.media_dist_qty + m.mobo_qty + m.fulfillment_qty;
			// Example for qty: a mailing with areas and zqty 5000 reports 5000, while one without
			// areas that has po_qty 100 and solo_qty 50 reports 150. areas must hold an entry,
			// possibly an empty list, for every mailing id, or the lookup throws
			// KeyNotFoundException.
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("EnvelopesOrder");
			doc.AppendChild(root);
			root.SetAttribute("OrderNum", order_num.ToString());
			root.SetAttribute("OrderTypeId", order_type_id.ToString());
			root.SetAttribute("RunSize", run_size.ToString());
			root.SetAttribute("User", order.EnteredBy);
			// Both attributes carry EnteredBy: SaveOrderInfo stores User as enteredby, and
			// SaveDocketStatus stores UName as UserName.
			root.SetAttribute("UName", order.EnteredBy);
			root.SetAttribute("Publication", publication.ToString());
			// dockets must not be empty or this indexer throws; SaveDockets takes its row weights
			// from its list argument instead.
			root.SetAttribute("Weight", dockets[0].Weight.ToString());

			XmlElement fin = doc.CreateElement("Financial");
			root.AppendChild(fin);
			fin.SetAttribute("ContractNumber", order.ContractNumber ?? "");
			// These defaults keep SaveOrderInfo's unguarded conversions numeric: 0 for payment
			// type and 1 for promotion. -99 stands for no payment method and becomes DBNull.
			fin.SetAttribute("PaymentType", (money.ptype ?? 0).ToString());
			fin.SetAttribute("PaymentPromotion", (money.pptype ?? 1).ToString());
			fin.SetAttribute("PaymentMethod", (money.pmethod ?? -99).ToString());
			fin.SetAttribute("ContractStatus", money.mailing_status ?? "");
			// Decimals are written with the current culture's ToString, and SaveOrderInfo reads
			// them with Convert.ToDecimal in the current culture, so both sides must run under the
			// same culture.
			fin.SetAttribute("Rate", money.ratez.ToString());
			fin.SetAttribute("PORate", money.rate_po.ToString());
			fin.SetAttribute("SoloRate", money.rate_solo.ToString());
			fin.SetAttribute("AddressedMailRate", money.rate_addr_mail.ToString());
			fin.SetAttribute("MediaDistributionRate", money.rate_media_dist.ToString());
			fin.SetAttribute("MOBORate", money.rate_mobo.ToString());
			fin.SetAttribute("FulfillmentRate", money.rate_fulfillment.ToString());
			fin.SetAttribute("HST", money.hst.ToString());
			fin.SetAttribute("Shipping", money.shipping.ToString());
			fin.SetAttribute("GIS", money.GIS.ToString());
			fin.SetAttribute("SubTotal", money.maling_subtotal.ToString());
			fin.SetAttribute("Total", money.mailing_total.ToString());
			fin.SetAttribute("BillDate", date(order.BillDate));
			fin.SetAttribute("ContractDate", date(contract_date));
			// Missing values become empty text. SaveOrderInfo turns an empty cheque number or bill
			// amount into DBNull and leaves an empty tracking number unassigned.
			fin.SetAttribute("ChequeNumber", order.ChequeNumber.HasValue ? order.ChequeNumber.Value.ToString() : "");
			fin.SetAttribute("BillAmount", order.BillAmount.HasValue ? order.BillAmount.Value.ToString() : "");
			fin.SetAttribute("TrackingNum", order.TrackingNumber.HasValue ? order.TrackingNumber.Value.ToString() : "");
			fin.SetAttribute("ChangeOrder", order.ChangeOrderNumber ?? "");
			fin.SetAttribute("Notes", order.Notes ?? "");
			// Commission defaults to 0 rather than empty text, so a 0 commission is stored instead
			// of the column being left unset.
			fin.SetAttribute("Commission", (order.Commission ?? 0).ToString());
			// An empty FRRate is what makes SaveOrderInfo store DBNull in franchise_rate; any
			// other value must parse as a decimal there.
			fin.SetAttribute("FRRate", money.FranchiseRate.HasValue ? money.FranchiseRate.Value.ToString() : "");
			fin.SetAttribute("Terms", order.Terms ?? "");

			foreach (IndividualMailingFinDTO m in mailings)
			{
				// Every mailing must have a docket row, or First throws InvalidOperationException.
				// Stock, size and custom size come from the first docket row for that mailing.
				DocksDTO dk = dockets.First(d => d.docket_mailing_id == m.mailing_id);
				XmlElement el = doc.CreateElement("Mailing");
				root.AppendChild(el);
				el.SetAttribute("ID", m.mailing_id.ToString());
				el.SetAttribute("PrintOnly", m.po_qty.ToString());
				el.SetAttribute("Solo", m.solo_qty.ToString());
				el.SetAttribute("AddressedMail", m.addr_mail_qty.ToString());
				el.SetAttribute("MediaDistribution", m.media_dist_qty.ToString());
				el.SetAttribute("MOBO", m.mobo_qty.ToString());
				el.SetAttribute("Fulfillment", m.fulfillment_qty.ToString());
				el.SetAttribute("CustomSize", dk.Description ?? "");
				// Here the mailing's ArtworkRate is always "0"; the rate SaveDockets stores comes
				// from the docket Mailing written further down.
				el.SetAttribute("ArtworkRate", "0");
				el.SetAttribute("Quantity", qty(m).ToString());
				el.SetAttribute("Stock", dk.stock_id.ToString());
				el.SetAttribute("Size", dk.Size ?? "");
				foreach (EnvelopsOrderArea a in areas[m.mailing_id])
				{
					XmlElement z = doc.CreateElement("Zones");
					el.AppendChild(z);
					z.SetAttribute("ID", a.Area_id.ToString());
					// Missing circulation and reassign quantities are written as 0, so the
					// conversions in SaveAreas that have no guard still succeed.
					z.SetAttribute("Circulation", (a.Circulation ?? 0).ToString());
					z.SetAttribute("CirculationAPT", (a.CirculationApt ?? 0).ToString());
					z.SetAttribute("Quantity", (a.ReassignQuantity ?? 0).ToString());
					z.SetAttribute("QuantityA", (a.ReassignQuantityA ?? 0).ToString());
					// bool.ToString gives "True" or "False", which is the exact text SaveAreas
					// compares against.
					z.SetAttribute("IsRunOut", a.IsRunOut.ToString());
					z.SetAttribute("IsRunOutA", a.IsRunOutA.ToString());
					// The circulation flags go out as "1" or "0" because SaveAreas converts them
					// with Convert.ToInt32.
					z.SetAttribute("IsCircH", a.IsCirculation ? "1" : "0");
					z.SetAttribute("IsCircA", a.IsCirculationAPT ? "1" : "0");
				}
			}

			// One Docket element is written per distinct docket_num, and its attributes come from
			// the first DocksDTO with that number.
			foreach (string docket_num in dockets.Select(d => d.docket_num).Distinct().ToList())
			{
				List<DocksDTO> of_docket = dockets.Where(d => d.docket_num == docket_num).ToList();
				DocksDTO dk = of_docket[0];
				XmlElement el = doc.CreateElement("Docket");
				root.AppendChild(el);
				el.SetAttribute("DocketNumber", docket_num);
				el.SetAttribute("DocketNumberUser", dk.prev_docket_num ?? "");
				el.SetAttribute("ArtNotes", dk.ArtRecNotes ?? "");
				el.SetAttribute("CustomQuotes", dk.CustomQuote ?? "");
				// Example: a docket whose rows name mailings 7 and 9, with quantities 5000 and
				// 150, gets Quantity 5150.
				el.SetAttribute("Quantity", mailings.Where(m => of_docket.Any(d => d.docket_mailing_id == m.mailing_id)).Sum(qty).ToString());
				el.SetAttribute("Stock", dk.stock_id.ToString());
				el.SetAttribute("IsInventory", dk.IsInventory.ToString());
				el.SetAttribute("IsBanner", dk.Banner.ToString());
				el.SetAttribute("BannerEnum", dk.BannerEnum.ToString());
				el.SetAttribute("Inventory", dk.Inventory.ToString());
				// Every docket gets the same subscription length, camp type and schedule from the
				// method's arguments.
				el.SetAttribute("SubscriptionLength", subscription_length.ToString());
				el.SetAttribute("campType_id", camp_type_id.ToString());
				el.SetAttribute("folding_id", (dk.folding_id ?? 0).ToString());
				el.SetAttribute("perf_id", (dk.perf_id ?? 0).ToString());
				el.SetAttribute("scoring_id", (dk.scoring_id ?? 0).ToString());
				el.SetAttribute("SubscriptionMailingSchedule_id", schedule_id.ToString());
				el.SetAttribute("bookingType_id", dk.bookingType_id.ToString());
				el.SetAttribute("perf_Times", dk.PerfTimes ?? "");
				el.SetAttribute("score_Times", dk.ScorefTimes ?? "");
				foreach (DocksDTO d in of_docket)
				{
					XmlElement m = doc.CreateElement("Mailing");
					el.AppendChild(m);
					m.SetAttribute("ID", d.docket_mailing_id.ToString());
					// "NA" marks a mailing with no solo request date, and SaveDockets stores it as
					// DBNull.
					m.SetAttribute("POReqDate", d.SoloReqDate.HasValue ? date(d.SoloReqDate) : "NA");
					m.SetAttribute("SoloCampArea_id", d.SoloCampArea_id.ToString());
					m.SetAttribute("designOpt_id", d.DesignOpt_id.ToString());
					// as UpdateDocketsAfterOrderModifieswithDueDateMoreBanner: the artwork package (design 4) costs 50 from the second mailing
					m.SetAttribute("ArtworkRate", d.DesignOpt_id == 4 && mailings.FindIndex(x => x.mailing_id == d.docket_mailing_id) > 0 ? "50" : "0");
				}
			}
			return doc;
		}
	}
}
