// Completion of the typed data set brateviaDataSet (brateviaDataSet.Designer.cs holds the InitVars fragment of the generated file):
// one DataTable per report table, whose columns come from the query that fills it, and the table adapters the reports use.
using System;
using System.Data;
using System.Data.SqlClient;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    public partial class brateviaDataSet
    {
        /// <summary>
        /// One typed field per table, 93 in all, declared in the same order as the Tables.Add calls
        /// below. A table's field, its Add call and its nested class therefore share one position,
        /// from contest first to DistSumDataTable777 last.
        /// </summary>
        private contestDataTable tablecontest;
        private NewClientData_DetailsDataTable tableNewClientData_Details;
        private NewClientData_SummaryReportDataTable tableNewClientData_SummaryReport;
        private LeadSalesPercentageData_LeadSalesSummaryDataTable tableLeadSalesPercentageData_LeadSalesSummary;
        private LeadSalesPercentageData_LeadSalesDetailsDataTable tableLeadSalesPercentageData_LeadSalesDetails;
        private NewClientData_RepSummaryDataTable tableNewClientData_RepSummary;
        private LeadSalesPercentageSaleSummeryDataTable tableLeadSalesPercentageSaleSummery;
        private LeadSalesPercentageSaleDetailsDataTable tableLeadSalesPercentageSaleDetails;
        private emailListDataTable tableemailList;
        private mailingyearDataTable tablemailingyear;
        private MailingsListDataTable tableMailingsList;
        private SalesDataTableDataTable tableSalesDataTable;
        private SalesMailingDataTableDataTable tableSalesMailingDataTable;
        private ProductionByMailingTableDataTable tableProductionByMailingTable;
        private ProductionAreaDataTable tableProductionArea;
        private SignedContractDataTable tableSignedContract;
        /// <summary>
        /// This field has the type of the nested brateviaDataSet.contactdetailsDataTable, which
        /// defines no columns. It is a different class from the five-column contactdetailsDataTable
        /// in VELNOZO.CRM.Domain.Production, and neither can be cast to the other.
        /// </summary>
        private contactdetailsDataTable tablecontactdetails;
        private contactdetails_NotInDataTable tablecontactdetails_NotIn;
        private ProductionReport777DataTable tableProductionReport777;
        private TelemarketingDataTable tableTelemarketing;
        private meetingsDataTable tablemeetings;
        private CallInDataDataTable tableCallInData;
        private SummeryDataTable tableSummery;
        private SalesPerMailingDataTable tableSalesPerMailing;
        private categoryDataTable tablecategory;
        private NotInAreaDataTable tableNotInArea;
        private NotInMailingDataTable tableNotInMailing;
        private SalesDetailDataTable tableSalesDetail;
        /// <summary>
        /// This is the nested releaseschedule table. It is distinct from the Production type of the
        /// same name, which declares a release_day column.
        /// </summary>
        private releasescheduleDataTable tablereleaseschedule;
        private contactinfoDataTable tablecontactinfo;
        private SalesDataDataTable tableSalesData;
        private AverageRateTableDataTable tableAverageRateTable;
        private AverageRateTableByMailingDataTable tableAverageRateTableByMailing;
        private ExclusiveRepDataTable tableExclusiveRep;
        private DataTableRevenueRepDataTable tableDataTableRevenueRep;
        private TimeTrackingTableDataTable tableTimeTrackingTable;
        private ComparisonTableReportDataTable tableComparisonTableReport;
        private AdmRepTableDataTable tableAdmRepTable;
        private RateAdmReportDataTable tableRateAdmReport;
        private OrderEnvReportDataTable tableOrderEnvReport;
        private DataTableFlyersRequestNewDataTable tableDataTableFlyersRequestNew;
        private EnvRevenueSumTableDataTable tableEnvRevenueSumTable;
        private EnvRevenueDetTableDataTable tableEnvRevenueDetTable;
        private MagRevenueSumTableDataTable tableMagRevenueSumTable;
        private SalesPercentageDetDataTable tableSalesPercentageDet;
        private SalesPercentageSalesDataTable tableSalesPercentageSales;
        private DocketZonesDataTable tableDocketZones;
        private IndivFlyersRequest_Temp_FinalDataTable tableIndivFlyersRequest_Temp_Final;
        /// <summary>
        /// InsReportDataTable and InsReportDataTable1 (next field) are separate tables whose names
        /// differ only by the final digit.
        /// </summary>
        private InsReportDataTableDataTable tableInsReportDataTable;
        private InsReportDataTable1DataTable tableInsReportDataTable1;
        private InsReportWeightDataTableDataTable tableInsReportWeightDataTable;
        private DataTableNotInMailingEnvDataTable tableDataTableNotInMailingEnv;
        private DataTableSalesByRepEnvDataTable tableDataTableSalesByRepEnv;
        private SalesPerRepDataTable777DataTable tableSalesPerRepDataTable777;
        private detailstemptable1DataTable tabledetailstemptable1;
        private CompareInvoicesCRMDataTable tableCompareInvoicesCRM;
        private CompareInvoicesQBDataTable tableCompareInvoicesQB;
        private NewClientCL2DataTable tableNewClientCL2;
        private SalesByRepTablesTotDataTable tableSalesByRepTablesTot;
        /// <summary>
        /// DocketZonesTest is its own table next to DocketZones. Nothing is shared between the two.
        /// </summary>
        private DocketZonesTestDataTable tableDocketZonesTest;
        private DocketSizesDataTable tableDocketSizes;
        private printdocksizesDataTable tableprintdocksizes;
        private InsReportWeightSumdataTableDataTable tableInsReportWeightSumdataTable;
        private ExtRetDataDataTable tableExtRetData;
        private NewRetDataDataTable tableNewRetData;
        private ExtRetDataDetailsDataTable tableExtRetDataDetails;
        private NewRetDataDetailsDataTable tableNewRetDataDetails;
        private CoversRepTableDataTable tableCoversRepTable;
        private CoverDocketClientsDataTable tableCoverDocketClients;
        private EnvSalesPermailingDataTable tableEnvSalesPermailing;
        private EnvSalesPerMailingUnfDataTable tableEnvSalesPerMailingUnf;
        private EnvSalesPerMailingRepRepDetDataTable tableEnvSalesPerMailingRepRepDet;
        private EnvSalesPerMailingRepRepSumDataTable tableEnvSalesPerMailingRepRepSum;
        private CoversrevetableDataTable tableCoversrevetable;
        private CoversOrdTableDataTable tableCoversOrdTable;
        private SalesByRepJointDataTableDataTable tableSalesByRepJointDataTable;
        private SalesActivityTableDataTable tableSalesActivityTable;
        private envprintorderprintDataTable tableenvprintorderprint;
        private FlyersRequiredTableDataTable tableFlyersRequiredTable;
        private openordersdataDataTable tableopenordersdata;
        private AvalCoversOnlyTableDataTable tableAvalCoversOnlyTable;
        private EnvOrderSumFinDataTable tableEnvOrderSumFin;
        private EnvOrderSumInsAreaDataTable tableEnvOrderSumInsArea;
        private ArtNotSignOffTableNewDataTable tableArtNotSignOffTableNew;
        private MagHoldsTableDataTable tableMagHoldsTable;
        private EnvHoldsTableDataTable tableEnvHoldsTable;
        private EnvHoldsPOTableDataTable tableEnvHoldsPOTable;
        private DigitalSalesTableDataTable tableDigitalSalesTable;
        private InactiveClientstableDataTable tableInactiveClientstable;
        private QuoteTableDataTable tableQuoteTable;
        private Quote_details_tableDataTable tableQuote_details_table;
        private MytestContactDataTable tableMytestContact;
        /// <summary>
        /// This is the last field, matching Tables[92].
        /// </summary>
        private DistSumDataTable777DataTable tableDistSumDataTable777;

        /// <summary>
        /// Builds the set with every table empty: it names the set, adds 93 new tables and then
        /// calls InitVars(true). Each construction creates its own table instances, so two
        /// brateviaDataSet objects never share a table.
        /// </summary>
        public brateviaDataSet()
        {
            // DataSetName is the root element name used by WriteXml and GetXml. It plays no part
            // in Tables lookups.
            DataSetName = "brateviaDataSet";
            // Each Add puts its table at the next index, so contest is Tables[0]. Tables.Add
            // throws DuplicateNameException if the set already has a table of that name, and all
            // 93 names here are distinct.
            Tables.Add(new contestDataTable());
            Tables.Add(new NewClientData_DetailsDataTable());
            Tables.Add(new NewClientData_SummaryReportDataTable());
            Tables.Add(new LeadSalesPercentageData_LeadSalesSummaryDataTable());
            Tables.Add(new LeadSalesPercentageData_LeadSalesDetailsDataTable());
            Tables.Add(new NewClientData_RepSummaryDataTable());
            Tables.Add(new LeadSalesPercentageSaleSummeryDataTable());
            Tables.Add(new LeadSalesPercentageSaleDetailsDataTable());
            Tables.Add(new emailListDataTable());
            Tables.Add(new mailingyearDataTable());
            Tables.Add(new MailingsListDataTable());
            Tables.Add(new SalesDataTableDataTable());
            Tables.Add(new SalesMailingDataTableDataTable());
            Tables.Add(new ProductionByMailingTableDataTable());
            Tables.Add(new ProductionAreaDataTable());
            Tables.Add(new SignedContractDataTable());
            // contactdetails becomes Tables[16] and contactdetails_NotIn becomes Tables[17].
            Tables.Add(new contactdetailsDataTable());
            Tables.Add(new contactdetails_NotInDataTable());
            Tables.Add(new ProductionReport777DataTable());
            Tables.Add(new TelemarketingDataTable());
            Tables.Add(new meetingsDataTable());
            Tables.Add(new CallInDataDataTable());
            Tables.Add(new SummeryDataTable());
            Tables.Add(new SalesPerMailingDataTable());
            Tables.Add(new categoryDataTable());
            Tables.Add(new NotInAreaDataTable());
            Tables.Add(new NotInMailingDataTable());
            Tables.Add(new SalesDetailDataTable());
            // releaseschedule becomes Tables[28].
            Tables.Add(new releasescheduleDataTable());
            Tables.Add(new contactinfoDataTable());
            Tables.Add(new SalesDataDataTable());
            Tables.Add(new AverageRateTableDataTable());
            Tables.Add(new AverageRateTableByMailingDataTable());
            Tables.Add(new ExclusiveRepDataTable());
            Tables.Add(new DataTableRevenueRepDataTable());
            Tables.Add(new TimeTrackingTableDataTable());
            Tables.Add(new ComparisonTableReportDataTable());
            Tables.Add(new AdmRepTableDataTable());
            Tables.Add(new RateAdmReportDataTable());
            Tables.Add(new OrderEnvReportDataTable());
            Tables.Add(new DataTableFlyersRequestNewDataTable());
            Tables.Add(new EnvRevenueSumTableDataTable());
            Tables.Add(new EnvRevenueDetTableDataTable());
            Tables.Add(new MagRevenueSumTableDataTable());
            Tables.Add(new SalesPercentageDetDataTable());
            Tables.Add(new SalesPercentageSalesDataTable());
            // DocketZones becomes Tables[46]. DocketZonesTest is added later, at Tables[59].
            Tables.Add(new DocketZonesDataTable());
            Tables.Add(new IndivFlyersRequest_Temp_FinalDataTable());
            // InsReportDataTable and InsReportDataTable1 become Tables[48] and Tables[49].
            Tables.Add(new InsReportDataTableDataTable());
            Tables.Add(new InsReportDataTable1DataTable());
            Tables.Add(new InsReportWeightDataTableDataTable());
            Tables.Add(new DataTableNotInMailingEnvDataTable());
            Tables.Add(new DataTableSalesByRepEnvDataTable());
            // SalesPerRepDataTable777 becomes Tables[53].
            Tables.Add(new SalesPerRepDataTable777DataTable());
            Tables.Add(new detailstemptable1DataTable());
            Tables.Add(new CompareInvoicesCRMDataTable());
            Tables.Add(new CompareInvoicesQBDataTable());
            Tables.Add(new NewClientCL2DataTable());
            Tables.Add(new SalesByRepTablesTotDataTable());
            Tables.Add(new DocketZonesTestDataTable());
            Tables.Add(new DocketSizesDataTable());
            Tables.Add(new printdocksizesDataTable());
            Tables.Add(new InsReportWeightSumdataTableDataTable());
            Tables.Add(new ExtRetDataDataTable());
            Tables.Add(new NewRetDataDataTable());
            Tables.Add(new ExtRetDataDetailsDataTable());
            Tables.Add(new NewRetDataDetailsDataTable());
            Tables.Add(new CoversRepTableDataTable());
            Tables.Add(new CoverDocketClientsDataTable());
            // EnvSalesPermailing (Tables[69]) has a lowercase "mailing", while the next three
            // names use "PerMailing".
            Tables.Add(new EnvSalesPermailingDataTable());
            Tables.Add(new EnvSalesPerMailingUnfDataTable());
            Tables.Add(new EnvSalesPerMailingRepRepDetDataTable());
            Tables.Add(new EnvSalesPerMailingRepRepSumDataTable());
            Tables.Add(new CoversrevetableDataTable());
            Tables.Add(new CoversOrdTableDataTable());
            Tables.Add(new SalesByRepJointDataTableDataTable());
            Tables.Add(new SalesActivityTableDataTable());
            Tables.Add(new envprintorderprintDataTable());
            Tables.Add(new FlyersRequiredTableDataTable());
            Tables.Add(new openordersdataDataTable());
            Tables.Add(new AvalCoversOnlyTableDataTable());
            Tables.Add(new EnvOrderSumFinDataTable());
            Tables.Add(new EnvOrderSumInsAreaDataTable());
            Tables.Add(new ArtNotSignOffTableNewDataTable());
            Tables.Add(new MagHoldsTableDataTable());
            Tables.Add(new EnvHoldsTableDataTable());
            Tables.Add(new EnvHoldsPOTableDataTable());
            Tables.Add(new DigitalSalesTableDataTable());
            Tables.Add(new InactiveClientstableDataTable());
            Tables.Add(new QuoteTableDataTable());
            Tables.Add(new Quote_details_tableDataTable());
            Tables.Add(new MytestContactDataTable());
            // DistSumDataTable777 is the last table, Tables[92], which brings the count to 93.
            Tables.Add(new DistSumDataTable777DataTable());
            // Runs after the last Add, so the Tables collection holds all 93 entries when InitVars
            // is called.
            InitVars(true);
        }






























































































        public partial class contestDataTable : DataTable
        {
            /// <summary>
            /// The base constructor sets TableName to contest, Tables[0]. No columns or primary key
            /// are defined, so SqlDataAdapter.Fill, whose default MissingSchemaAction is Add,
            /// builds the columns from the first result set. Because there is no primary key, each
            /// later Fill appends rows unless the table is cleared first, as
            /// ProductionTableAdapterBase.Fill does.
            /// </summary>
            public contestDataTable() : base("contest")
            {
            }

            /// <summary>
            /// Internal, so only code in this assembly can call it. It has no statements and leaves
            /// the table as the constructor built it.
            /// </summary>
            internal void InitVars()
            {
            }
        }

        public partial class NewClientData_DetailsDataTable : DataTable
        {
            /// <summary>
            /// Tables[1]. DataTable.Clear removes the rows but keeps any columns an earlier fill
            /// added.
            /// </summary>
            public NewClientData_DetailsDataTable() : base("NewClientData_Details")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class NewClientData_SummaryReportDataTable : DataTable
        {
            /// <summary>
            /// Tables[2]. The table name is also the XML element name of its rows in WriteXml.
            /// </summary>
            public NewClientData_SummaryReportDataTable() : base("NewClientData_SummaryReport")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class LeadSalesPercentageData_LeadSalesSummaryDataTable : DataTable
        {
            /// <summary>
            /// Tables[3]. This name and the one at Tables[4] share the prefix
            /// LeadSalesPercentageData_, so each must be looked up by its full string.
            /// </summary>
            public LeadSalesPercentageData_LeadSalesSummaryDataTable() : base("LeadSalesPercentageData_LeadSalesSummary")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class LeadSalesPercentageData_LeadSalesDetailsDataTable : DataTable
        {
            /// <summary>
            /// Tables[4]. The underscore is part of the table name.
            /// </summary>
            public LeadSalesPercentageData_LeadSalesDetailsDataTable() : base("LeadSalesPercentageData_LeadSalesDetails")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class NewClientData_RepSummaryDataTable : DataTable
        {
            /// <summary>
            /// Tables[5]. Renaming TableName after construction would break any lookup that uses
            /// the name set here.
            /// </summary>
            public NewClientData_RepSummaryDataTable() : base("NewClientData_RepSummary")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class LeadSalesPercentageSaleSummeryDataTable : DataTable
        {
            /// <summary>
            /// Tables[6]. The name is spelled LeadSalesPercentageSaleSummery, and a lookup must use
            /// that spelling.
            /// </summary>
            public LeadSalesPercentageSaleSummeryDataTable() : base("LeadSalesPercentageSaleSummery")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class LeadSalesPercentageSaleDetailsDataTable : DataTable
        {
            /// <summary>
            /// Tables[7]. Until a fill runs, the table has zero columns and zero rows.
            /// </summary>
            public LeadSalesPercentageSaleDetailsDataTable() : base("LeadSalesPercentageSaleDetails")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class emailListDataTable : DataTable
        {
            /// <summary>
            /// Tables[8]. Tables["emailList"] matches without regard to case, because no other
            /// table has this name in any casing.
            /// </summary>
            public emailListDataTable() : base("emailList")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class mailingyearDataTable : DataTable
        {
            /// <summary>
            /// Tables[9]. Rows.Find throws MissingPrimaryKeyException here, since no primary key is
            /// set.
            /// </summary>
            public mailingyearDataTable() : base("mailingyear")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class MailingsListDataTable : DataTable
        {
            /// <summary>
            /// Tables[10]. Columns created by Fill allow DBNull, so null database values are stored
            /// as DBNull.Value.
            /// </summary>
            public MailingsListDataTable() : base("MailingsList")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class SalesDataTableDataTable : DataTable
        {
            /// <summary>
            /// Tables[11]. The class name is the table name SalesDataTable with DataTable added
            /// again.
            /// </summary>
            public SalesDataTableDataTable() : base("SalesDataTable")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class SalesMailingDataTableDataTable : DataTable
        {
            /// <summary>
            /// Tables[12]. Like the class at Tables[11], its class name doubles the DataTable
            /// suffix.
            /// </summary>
            public SalesMailingDataTableDataTable() : base("SalesMailingDataTable")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class ProductionByMailingTableDataTable : DataTable
        {
            /// <summary>
            /// Tables[13]. A DataView RowFilter that names a column the table does not yet have
            /// throws EvaluateException.
            /// </summary>
            public ProductionByMailingTableDataTable() : base("ProductionByMailingTable")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class ProductionAreaDataTable : DataTable
        {
            /// <summary>
            /// Tables[14]. Fill takes the column types from the result set's field types.
            /// </summary>
            public ProductionAreaDataTable() : base("ProductionArea")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class SignedContractDataTable : DataTable
        {
            /// <summary>
            /// Tables[15]. The table belongs to this set, so adding the same instance to another
            /// DataSet throws ArgumentException.
            /// </summary>
            public SignedContractDataTable() : base("SignedContract")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class contactdetailsDataTable : DataTable
        {
            /// <summary>
            /// Tables[16]. Nested in brateviaDataSet and without columns, unlike the Production
            /// contactdetailsDataTable, which declares id, companyname, contactname, email and
            /// email2.
            /// </summary>
            public contactdetailsDataTable() : base("contactdetails")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class contactdetails_NotInDataTable : DataTable
        {
            /// <summary>
            /// Tables[17]. Its name differs from contactdetails only by the _NotIn suffix.
            /// </summary>
            public contactdetails_NotInDataTable() : base("contactdetails_NotIn")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class ProductionReport777DataTable : DataTable
        {
            /// <summary>
            /// Tables[18]. The 777 suffix is part of the table name.
            /// </summary>
            public ProductionReport777DataTable() : base("ProductionReport777")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class TelemarketingDataTable : DataTable
        {
            /// <summary>
            /// Tables[19]. Rows come only from a fill or from NewRow plus Rows.Add.
            /// </summary>
            public TelemarketingDataTable() : base("Telemarketing")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class meetingsDataTable : DataTable
        {
            /// <summary>
            /// Tables[20]. The name is all lowercase, but a single-match name lookup is
            /// case-insensitive.
            /// </summary>
            public meetingsDataTable() : base("meetings")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class CallInDataDataTable : DataTable
        {
            /// <summary>
            /// Tables[21]. Clear leaves the columns of an earlier fill in place for the next one.
            /// </summary>
            public CallInDataDataTable() : base("CallInData")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class SummeryDataTable : DataTable
        {
            /// <summary>
            /// Tables[22]. The name is spelled Summery, and lookups must use that spelling.
            /// </summary>
            public SummeryDataTable() : base("Summery")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class SalesPerMailingDataTable : DataTable
        {
            /// <summary>
            /// Tables[23]. Its name differs from EnvSalesPermailing (Tables[69]) by more than case,
            /// so lookups cannot confuse the two.
            /// </summary>
            public SalesPerMailingDataTable() : base("SalesPerMailing")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class categoryDataTable : DataTable
        {
            /// <summary>
            /// Tables[24]. Lowercase, like the other all-lowercase names in the set.
            /// </summary>
            public categoryDataTable() : base("category")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class NotInAreaDataTable : DataTable
        {
            /// <summary>
            /// Tables[25]. The DefaultView of this table starts with no filter or sort.
            /// </summary>
            public NotInAreaDataTable() : base("NotInArea")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class NotInMailingDataTable : DataTable
        {
            /// <summary>
            /// Tables[26]. This name and DataTableNotInMailingEnv (Tables[51]) are separate tables.
            /// </summary>
            public NotInMailingDataTable() : base("NotInMailing")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class SalesDetailDataTable : DataTable
        {
            /// <summary>
            /// Tables[27]. SalesDetail, SalesData (Tables[30]) and SalesDataTable (Tables[11]) are
            /// three different names.
            /// </summary>
            public SalesDetailDataTable() : base("SalesDetail")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class releasescheduleDataTable : DataTable
        {
            /// <summary>
            /// Tables[28]. Nested in brateviaDataSet and without columns. It is distinct from the
            /// Production releasescheduleDataTable, which declares release_day.
            /// </summary>
            public releasescheduleDataTable() : base("releaseschedule")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class contactinfoDataTable : DataTable
        {
            /// <summary>
            /// Tables[29]. This name and contactdetails (Tables[16]) are separate tables.
            /// </summary>
            public contactinfoDataTable() : base("contactinfo")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class SalesDataDataTable : DataTable
        {
            /// <summary>
            /// Tables[30]. A second fill without Clear doubles the rows, because nothing identifies
            /// duplicate rows.
            /// </summary>
            public SalesDataDataTable() : base("SalesData")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class AverageRateTableDataTable : DataTable
        {
            /// <summary>
            /// Tables[31]. The table at Tables[32] has this name plus ByMailing, which is a full
            /// string of its own.
            /// </summary>
            public AverageRateTableDataTable() : base("AverageRateTable")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class AverageRateTableByMailingDataTable : DataTable
        {
            /// <summary>
            /// Tables[32]. Its columns are independent of the table at Tables[31], since each fill
            /// builds its own.
            /// </summary>
            public AverageRateTableByMailingDataTable() : base("AverageRateTableByMailing")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class ExclusiveRepDataTable : DataTable
        {
            /// <summary>
            /// Tables[33]. Until filled, its Rows.Count is 0.
            /// </summary>
            public ExclusiveRepDataTable() : base("ExclusiveRep")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class DataTableRevenueRepDataTable : DataTable
        {
            /// <summary>
            /// Tables[34]. The name begins with DataTable, so the class name holds DataTable twice.
            /// </summary>
            public DataTableRevenueRepDataTable() : base("DataTableRevenueRep")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class TimeTrackingTableDataTable : DataTable
        {
            /// <summary>
            /// Tables[35]. Adding rows triggers no constraint checks, since no constraints are
            /// defined here.
            /// </summary>
            public TimeTrackingTableDataTable() : base("TimeTrackingTable")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class ComparisonTableReportDataTable : DataTable
        {
            /// <summary>
            /// Tables[36]. Fill adds columns in the order of the result set's fields.
            /// </summary>
            public ComparisonTableReportDataTable() : base("ComparisonTableReport")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class AdmRepTableDataTable : DataTable
        {
            /// <summary>
            /// Tables[37]. The Columns collection is empty after construction.
            /// </summary>
            public AdmRepTableDataTable() : base("AdmRepTable")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class RateAdmReportDataTable : DataTable
        {
            /// <summary>
            /// Tables[38]. A DataView RowFilter naming a column this table lacks throws
            /// EvaluateException.
            /// </summary>
            public RateAdmReportDataTable() : base("RateAdmReport")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class OrderEnvReportDataTable : DataTable
        {
            /// <summary>
            /// Tables[39]. Clear keeps the columns of an earlier fill.
            /// </summary>
            public OrderEnvReportDataTable() : base("OrderEnvReport")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class DataTableFlyersRequestNewDataTable : DataTable
        {
            /// <summary>
            /// Tables[40]. Like Tables[34], its class name holds DataTable twice.
            /// </summary>
            public DataTableFlyersRequestNewDataTable() : base("DataTableFlyersRequestNew")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class EnvRevenueSumTableDataTable : DataTable
        {
            /// <summary>
            /// Tables[41]. Its Sum and Det counterpart at Tables[42] is a separate table.
            /// </summary>
            public EnvRevenueSumTableDataTable() : base("EnvRevenueSumTable")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class EnvRevenueDetTableDataTable : DataTable
        {
            /// <summary>
            /// Tables[42]. It shares no rows or columns with the table at Tables[41].
            /// </summary>
            public EnvRevenueDetTableDataTable() : base("EnvRevenueDetTable")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class MagRevenueSumTableDataTable : DataTable
        {
            /// <summary>
            /// Tables[43]. Its name is distinct from EnvRevenueSumTable by the Mag prefix.
            /// </summary>
            public MagRevenueSumTableDataTable() : base("MagRevenueSumTable")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class SalesPercentageDetDataTable : DataTable
        {
            /// <summary>
            /// Tables[44]. This name and SalesPercentageSales at Tables[45] differ only in their
            /// endings.
            /// </summary>
            public SalesPercentageDetDataTable() : base("SalesPercentageDet")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class SalesPercentageSalesDataTable : DataTable
        {
            /// <summary>
            /// Tables[45]. Rows.Find here throws MissingPrimaryKeyException.
            /// </summary>
            public SalesPercentageSalesDataTable() : base("SalesPercentageSales")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class DocketZonesDataTable : DataTable
        {
            /// <summary>
            /// Tables[46]. DocketZonesTest at Tables[59] is a separate table.
            /// </summary>
            public DocketZonesDataTable() : base("DocketZones")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class IndivFlyersRequest_Temp_FinalDataTable : DataTable
        {
            /// <summary>
            /// Tables[47]. The underscores are part of the name.
            /// </summary>
            public IndivFlyersRequest_Temp_FinalDataTable() : base("IndivFlyersRequest_Temp_Final")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class InsReportDataTableDataTable : DataTable
        {
            /// <summary>
            /// Tables[48]. The class name doubles the DataTable suffix.
            /// </summary>
            public InsReportDataTableDataTable() : base("InsReportDataTable")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class InsReportDataTable1DataTable : DataTable
        {
            /// <summary>
            /// Tables[49]. It differs from Tables[48] only by the trailing 1.
            /// </summary>
            public InsReportDataTable1DataTable() : base("InsReportDataTable1")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class InsReportWeightDataTableDataTable : DataTable
        {
            /// <summary>
            /// Tables[50]. InsReportWeightSumdataTable at Tables[62] is a different table.
            /// </summary>
            public InsReportWeightDataTableDataTable() : base("InsReportWeightDataTable")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class DataTableNotInMailingEnvDataTable : DataTable
        {
            /// <summary>
            /// Tables[51]. Separate from NotInMailing at Tables[26].
            /// </summary>
            public DataTableNotInMailingEnvDataTable() : base("DataTableNotInMailingEnv")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class DataTableSalesByRepEnvDataTable : DataTable
        {
            /// <summary>
            /// Tables[52]. The class name begins and ends with DataTable.
            /// </summary>
            public DataTableSalesByRepEnvDataTable() : base("DataTableSalesByRepEnv")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class SalesPerRepDataTable777DataTable : DataTable
        {
            /// <summary>
            /// Tables[53]. Like Tables[18] and Tables[92], the name carries 777.
            /// </summary>
            public SalesPerRepDataTable777DataTable() : base("SalesPerRepDataTable777")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class detailstemptable1DataTable : DataTable
        {
            /// <summary>
            /// Tables[54]. The name is lowercase and ends in the digit 1.
            /// </summary>
            public detailstemptable1DataTable() : base("detailstemptable1")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class CompareInvoicesCRMDataTable : DataTable
        {
            /// <summary>
            /// Tables[55]. It shares no columns with CompareInvoicesQB at Tables[56].
            /// </summary>
            public CompareInvoicesCRMDataTable() : base("CompareInvoicesCRM")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class CompareInvoicesQBDataTable : DataTable
        {
            /// <summary>
            /// Tables[56]. Its columns come from its own fill only.
            /// </summary>
            public CompareInvoicesQBDataTable() : base("CompareInvoicesQB")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class NewClientCL2DataTable : DataTable
        {
            /// <summary>
            /// Tables[57]. A newly built table has no rows.
            /// </summary>
            public NewClientCL2DataTable() : base("NewClientCL2")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class SalesByRepTablesTotDataTable : DataTable
        {
            /// <summary>
            /// Tables[58]. The name is spelled SalesByRepTablesTot, with an s on Tables.
            /// </summary>
            public SalesByRepTablesTotDataTable() : base("SalesByRepTablesTot")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class DocketZonesTestDataTable : DataTable
        {
            /// <summary>
            /// Tables[59]. Separate from DocketZones at Tables[46].
            /// </summary>
            public DocketZonesTestDataTable() : base("DocketZonesTest")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class DocketSizesDataTable : DataTable
        {
            /// <summary>
            /// Tables[60]. This name and printdocksizes at Tables[61] are different strings.
            /// </summary>
            public DocketSizesDataTable() : base("DocketSizes")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class printdocksizesDataTable : DataTable
        {
            /// <summary>
            /// Tables[61]. The name is all lowercase and spelled docksizes.
            /// </summary>
            public printdocksizesDataTable() : base("printdocksizes")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class InsReportWeightSumdataTableDataTable : DataTable
        {
            /// <summary>
            /// Tables[62]. The d of Sumdata is lowercase.
            /// </summary>
            public InsReportWeightSumdataTableDataTable() : base("InsReportWeightSumdataTable")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class ExtRetDataDataTable : DataTable
        {
            /// <summary>
            /// Tables[63]. The Details table at Tables[65] has its own columns.
            /// </summary>
            public ExtRetDataDataTable() : base("ExtRetData")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class NewRetDataDataTable : DataTable
        {
            /// <summary>
            /// Tables[64]. Paired by name with NewRetDataDetails at Tables[66], but no relation
            /// between them is defined here.
            /// </summary>
            public NewRetDataDataTable() : base("NewRetData")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class ExtRetDataDetailsDataTable : DataTable
        {
            /// <summary>
            /// Tables[65]. A fill adds its columns without regard to ExtRetData.
            /// </summary>
            public ExtRetDataDetailsDataTable() : base("ExtRetDataDetails")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class NewRetDataDetailsDataTable : DataTable
        {
            /// <summary>
            /// Tables[66]. It starts with zero rows and zero columns.
            /// </summary>
            public NewRetDataDetailsDataTable() : base("NewRetDataDetails")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class CoversRepTableDataTable : DataTable
        {
            /// <summary>
            /// Tables[67]. CoverDocketClients at Tables[68] starts with Cover, not Covers.
            /// </summary>
            public CoversRepTableDataTable() : base("CoversRepTable")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class CoverDocketClientsDataTable : DataTable
        {
            /// <summary>
            /// Tables[68]. Uses the singular Cover prefix.
            /// </summary>
            public CoverDocketClientsDataTable() : base("CoverDocketClients")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class EnvSalesPermailingDataTable : DataTable
        {
            /// <summary>
            /// Tables[69]. The m of mailing is lowercase, unlike the next three tables.
            /// </summary>
            public EnvSalesPermailingDataTable() : base("EnvSalesPermailing")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class EnvSalesPerMailingUnfDataTable : DataTable
        {
            /// <summary>
            /// Tables[70]. Spelled PerMailing with a capital M.
            /// </summary>
            public EnvSalesPerMailingUnfDataTable() : base("EnvSalesPerMailingUnf")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class EnvSalesPerMailingRepRepDetDataTable : DataTable
        {
            /// <summary>
            /// Tables[71]. RepRep is part of the name.
            /// </summary>
            public EnvSalesPerMailingRepRepDetDataTable() : base("EnvSalesPerMailingRepRepDet")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class EnvSalesPerMailingRepRepSumDataTable : DataTable
        {
            /// <summary>
            /// Tables[72]. Ends in Sum, where Tables[71] ends in Det.
            /// </summary>
            public EnvSalesPerMailingRepRepSumDataTable() : base("EnvSalesPerMailingRepRepSum")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class CoversrevetableDataTable : DataTable
        {
            /// <summary>
            /// Tables[73]. Only the C is uppercase.
            /// </summary>
            public CoversrevetableDataTable() : base("Coversrevetable")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class CoversOrdTableDataTable : DataTable
        {
            /// <summary>
            /// Tables[74]. Rows appended by repeated fills are not merged.
            /// </summary>
            public CoversOrdTableDataTable() : base("CoversOrdTable")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class SalesByRepJointDataTableDataTable : DataTable
        {
            /// <summary>
            /// Tables[75]. The class name holds DataTable twice.
            /// </summary>
            public SalesByRepJointDataTableDataTable() : base("SalesByRepJointDataTable")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class SalesActivityTableDataTable : DataTable
        {
            /// <summary>
            /// Tables[76]. Its columns come from its own fill only.
            /// </summary>
            public SalesActivityTableDataTable() : base("SalesActivityTable")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class envprintorderprintDataTable : DataTable
        {
            /// <summary>
            /// Tables[77]. The name is all lowercase.
            /// </summary>
            public envprintorderprintDataTable() : base("envprintorderprint")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class FlyersRequiredTableDataTable : DataTable
        {
            /// <summary>
            /// Tables[78]. DataTableFlyersRequestNew at Tables[40] is a separate table.
            /// </summary>
            public FlyersRequiredTableDataTable() : base("FlyersRequiredTable")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class openordersdataDataTable : DataTable
        {
            /// <summary>
            /// Tables[79]. The name is all lowercase.
            /// </summary>
            public openordersdataDataTable() : base("openordersdata")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class AvalCoversOnlyTableDataTable : DataTable
        {
            /// <summary>
            /// Tables[80]. Spelled Aval.
            /// </summary>
            public AvalCoversOnlyTableDataTable() : base("AvalCoversOnlyTable")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class EnvOrderSumFinDataTable : DataTable
        {
            /// <summary>
            /// Tables[81]. EnvOrderSumInsArea at Tables[82] is a separate table.
            /// </summary>
            public EnvOrderSumFinDataTable() : base("EnvOrderSumFin")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class EnvOrderSumInsAreaDataTable : DataTable
        {
            /// <summary>
            /// Tables[82]. It shares the EnvOrderSum prefix with Tables[81].
            /// </summary>
            public EnvOrderSumInsAreaDataTable() : base("EnvOrderSumInsArea")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class ArtNotSignOffTableNewDataTable : DataTable
        {
            /// <summary>
            /// Tables[83]. The name ends in New.
            /// </summary>
            public ArtNotSignOffTableNewDataTable() : base("ArtNotSignOffTableNew")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class MagHoldsTableDataTable : DataTable
        {
            /// <summary>
            /// Tables[84]. The Env tables at Tables[85] and Tables[86] are separate.
            /// </summary>
            public MagHoldsTableDataTable() : base("MagHoldsTable")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class EnvHoldsTableDataTable : DataTable
        {
            /// <summary>
            /// Tables[85]. EnvHoldsPOTable at Tables[86] is a different name.
            /// </summary>
            public EnvHoldsTableDataTable() : base("EnvHoldsTable")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class EnvHoldsPOTableDataTable : DataTable
        {
            /// <summary>
            /// Tables[86]. PO is part of the name.
            /// </summary>
            public EnvHoldsPOTableDataTable() : base("EnvHoldsPOTable")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class DigitalSalesTableDataTable : DataTable
        {
            /// <summary>
            /// Tables[87]. A newly built table has no columns.
            /// </summary>
            public DigitalSalesTableDataTable() : base("DigitalSalesTable")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class InactiveClientstableDataTable : DataTable
        {
            /// <summary>
            /// Tables[88]. The t of table is lowercase.
            /// </summary>
            public InactiveClientstableDataTable() : base("InactiveClientstable")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class QuoteTableDataTable : DataTable
        {
            /// <summary>
            /// Tables[89]. Quote_details_table at Tables[90] is separate.
            /// </summary>
            public QuoteTableDataTable() : base("QuoteTable")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class Quote_details_tableDataTable : DataTable
        {
            /// <summary>
            /// Tables[90]. The underscores and lowercase words are part of the name.
            /// </summary>
            public Quote_details_tableDataTable() : base("Quote_details_table")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class MytestContactDataTable : DataTable
        {
            /// <summary>
            /// Tables[91]. A table of its own like the rest; it takes its columns from its own
            /// fill.
            /// </summary>
            public MytestContactDataTable() : base("MytestContact")
            {
            }

            internal void InitVars()
            {
            }
        }

        public partial class DistSumDataTable777DataTable : DataTable
        {
            /// <summary>
            /// Tables[92], the last entry. The class name doubles DataTable around the 777.
            /// </summary>
            public DistSumDataTable777DataTable() : base("DistSumDataTable777")
            {
            }

            internal void InitVars()
            {
            }
        }
    }
}
