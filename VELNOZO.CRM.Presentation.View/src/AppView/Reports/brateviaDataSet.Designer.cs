namespace VELNOZO.CRM.Presentation.View.Reports {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("brateviaDataSet")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    public partial class brateviaDataSet : global::System.Data.DataSet {

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
		internal void InitVars(bool initTable) {
			this.tablecontest = ((contestDataTable)(base.Tables["contest"]));
			if ((initTable == true)) {
				if ((this.tablecontest != null)) {
					this.tablecontest.InitVars();
				}
			}
			this.tableNewClientData_Details = ((NewClientData_DetailsDataTable)(base.Tables["NewClientData_Details"]));
			if ((initTable == true)) {
				if ((this.tableNewClientData_Details != null)) {
					this.tableNewClientData_Details.InitVars();
				}
			}
			this.tableNewClientData_SummaryReport = ((NewClientData_SummaryReportDataTable)(base.Tables["NewClientData_SummaryReport"]));
			if ((initTable == true)) {
				if ((this.tableNewClientData_SummaryReport != null)) {
					this.tableNewClientData_SummaryReport.InitVars();
				}
			}
			this.tableLeadSalesPercentageData_LeadSalesSummary = ((LeadSalesPercentageData_LeadSalesSummaryDataTable)(base.Tables["LeadSalesPercentageData_LeadSalesSummary"]));
			if ((initTable == true)) {
				if ((this.tableLeadSalesPercentageData_LeadSalesSummary != null)) {
					this.tableLeadSalesPercentageData_LeadSalesSummary.InitVars();
				}
			}
			this.tableLeadSalesPercentageData_LeadSalesDetails = ((LeadSalesPercentageData_LeadSalesDetailsDataTable)(base.Tables["LeadSalesPercentageData_LeadSalesDetails"]));
			if ((initTable == true)) {
				if ((this.tableLeadSalesPercentageData_LeadSalesDetails != null)) {
					this.tableLeadSalesPercentageData_LeadSalesDetails.InitVars();
				}
			}
			this.tableNewClientData_RepSummary = ((NewClientData_RepSummaryDataTable)(base.Tables["NewClientData_RepSummary"]));
			if ((initTable == true)) {
				if ((this.tableNewClientData_RepSummary != null)) {
					this.tableNewClientData_RepSummary.InitVars();
				}
			}
			this.tableLeadSalesPercentageSaleSummery = ((LeadSalesPercentageSaleSummeryDataTable)(base.Tables["LeadSalesPercentageSaleSummery"]));
			if ((initTable == true)) {
				if ((this.tableLeadSalesPercentageSaleSummery != null)) {
					this.tableLeadSalesPercentageSaleSummery.InitVars();
				}
			}
			this.tableLeadSalesPercentageSaleDetails = ((LeadSalesPercentageSaleDetailsDataTable)(base.Tables["LeadSalesPercentageSaleDetails"]));
			if ((initTable == true)) {
				if ((this.tableLeadSalesPercentageSaleDetails != null)) {
					this.tableLeadSalesPercentageSaleDetails.InitVars();
				}
			}
			this.tableemailList = ((emailListDataTable)(base.Tables["emailList"]));
			if ((initTable == true)) {
				if ((this.tableemailList != null)) {
					this.tableemailList.InitVars();
				}
			}
			this.tablemailingyear = ((mailingyearDataTable)(base.Tables["mailingyear"]));
			if ((initTable == true)) {
				if ((this.tablemailingyear != null)) {
					this.tablemailingyear.InitVars();
				}
			}
			this.tableMailingsList = ((MailingsListDataTable)(base.Tables["MailingsList"]));
			if ((initTable == true)) {
				if ((this.tableMailingsList != null)) {
					this.tableMailingsList.InitVars();
				}
			}
			this.tableSalesDataTable = ((SalesDataTableDataTable)(base.Tables["SalesDataTable"]));
			if ((initTable == true)) {
				if ((this.tableSalesDataTable != null)) {
					this.tableSalesDataTable.InitVars();
				}
			}
			this.tableSalesMailingDataTable = ((SalesMailingDataTableDataTable)(base.Tables["SalesMailingDataTable"]));
			if ((initTable == true)) {
				if ((this.tableSalesMailingDataTable != null)) {
					this.tableSalesMailingDataTable.InitVars();
				}
			}
			this.tableProductionByMailingTable = ((ProductionByMailingTableDataTable)(base.Tables["ProductionByMailingTable"]));
			if ((initTable == true)) {
				if ((this.tableProductionByMailingTable != null)) {
					this.tableProductionByMailingTable.InitVars();
				}
			}
			this.tableProductionArea = ((ProductionAreaDataTable)(base.Tables["ProductionArea"]));
			if ((initTable == true)) {
				if ((this.tableProductionArea != null)) {
					this.tableProductionArea.InitVars();
				}
			}
			this.tableSignedContract = ((SignedContractDataTable)(base.Tables["SignedContract"]));
			if ((initTable == true)) {
				if ((this.tableSignedContract != null)) {
					this.tableSignedContract.InitVars();
				}
			}
			this.tablecontactdetails = ((contactdetailsDataTable)(base.Tables["contactdetails"]));
			if ((initTable == true)) {
				if ((this.tablecontactdetails != null)) {
					this.tablecontactdetails.InitVars();
				}
			}
			this.tablecontactdetails_NotIn = ((contactdetails_NotInDataTable)(base.Tables["contactdetails_NotIn"]));
			if ((initTable == true)) {
				if ((this.tablecontactdetails_NotIn != null)) {
					this.tablecontactdetails_NotIn.InitVars();
				}
			}
			this.tableProductionReport777 = ((ProductionReport777DataTable)(base.Tables["ProductionReport777"]));
			if ((initTable == true)) {
				if ((this.tableProductionReport777 != null)) {
					this.tableProductionReport777.InitVars();
				}
			}
			this.tableTelemarketing = ((TelemarketingDataTable)(base.Tables["Telemarketing"]));
			if ((initTable == true)) {
				if ((this.tableTelemarketing != null)) {
					this.tableTelemarketing.InitVars();
				}
			}
			this.tablemeetings = ((meetingsDataTable)(base.Tables["meetings"]));
			if ((initTable == true)) {
				if ((this.tablemeetings != null)) {
					this.tablemeetings.InitVars();
				}
			}
			this.tableCallInData = ((CallInDataDataTable)(base.Tables["CallInData"]));
			if ((initTable == true)) {
				if ((this.tableCallInData != null)) {
					this.tableCallInData.InitVars();
				}
			}
			this.tableSummery = ((SummeryDataTable)(base.Tables["Summery"]));
			if ((initTable == true)) {
				if ((this.tableSummery != null)) {
					this.tableSummery.InitVars();
				}
			}
			this.tableSalesPerMailing = ((SalesPerMailingDataTable)(base.Tables["SalesPerMailing"]));
			if ((initTable == true)) {
				if ((this.tableSalesPerMailing != null)) {
					this.tableSalesPerMailing.InitVars();
				}
			}
			this.tablecategory = ((categoryDataTable)(base.Tables["category"]));
			if ((initTable == true)) {
				if ((this.tablecategory != null)) {
					this.tablecategory.InitVars();
				}
			}
			this.tableNotInArea = ((NotInAreaDataTable)(base.Tables["NotInArea"]));
			if ((initTable == true)) {
				if ((this.tableNotInArea != null)) {
					this.tableNotInArea.InitVars();
				}
			}
			this.tableNotInMailing = ((NotInMailingDataTable)(base.Tables["NotInMailing"]));
			if ((initTable == true)) {
				if ((this.tableNotInMailing != null)) {
					this.tableNotInMailing.InitVars();
				}
			}
			this.tableSalesDetail = ((SalesDetailDataTable)(base.Tables["SalesDetail"]));
			if ((initTable == true)) {
				if ((this.tableSalesDetail != null)) {
					this.tableSalesDetail.InitVars();
				}
			}
			this.tablereleaseschedule = ((releasescheduleDataTable)(base.Tables["releaseschedule"]));
			if ((initTable == true)) {
				if ((this.tablereleaseschedule != null)) {
					this.tablereleaseschedule.InitVars();
				}
			}
			this.tablecontactinfo = ((contactinfoDataTable)(base.Tables["contactinfo"]));
			if ((initTable == true)) {
				if ((this.tablecontactinfo != null)) {
					this.tablecontactinfo.InitVars();
				}
			}
			this.tableSalesData = ((SalesDataDataTable)(base.Tables["SalesData"]));
			if ((initTable == true)) {
				if ((this.tableSalesData != null)) {
					this.tableSalesData.InitVars();
				}
			}
			this.tableAverageRateTable = ((AverageRateTableDataTable)(base.Tables["AverageRateTable"]));
			if ((initTable == true)) {
				if ((this.tableAverageRateTable != null)) {
					this.tableAverageRateTable.InitVars();
				}
			}
			this.tableAverageRateTableByMailing = ((AverageRateTableByMailingDataTable)(base.Tables["AverageRateTableByMailing"]));
			if ((initTable == true)) {
				if ((this.tableAverageRateTableByMailing != null)) {
					this.tableAverageRateTableByMailing.InitVars();
				}
			}
			this.tableExclusiveRep = ((ExclusiveRepDataTable)(base.Tables["ExclusiveRep"]));
			if ((initTable == true)) {
				if ((this.tableExclusiveRep != null)) {
					this.tableExclusiveRep.InitVars();
				}
			}
			this.tableDataTableRevenueRep = ((DataTableRevenueRepDataTable)(base.Tables["DataTableRevenueRep"]));
			if ((initTable == true)) {
				if ((this.tableDataTableRevenueRep != null)) {
					this.tableDataTableRevenueRep.InitVars();
				}
			}
			this.tableTimeTrackingTable = ((TimeTrackingTableDataTable)(base.Tables["TimeTrackingTable"]));
			if ((initTable == true)) {
				if ((this.tableTimeTrackingTable != null)) {
					this.tableTimeTrackingTable.InitVars();
				}
			}
			this.tableComparisonTableReport = ((ComparisonTableReportDataTable)(base.Tables["ComparisonTableReport"]));
			if ((initTable == true)) {
				if ((this.tableComparisonTableReport != null)) {
					this.tableComparisonTableReport.InitVars();
				}
			}
			this.tableAdmRepTable = ((AdmRepTableDataTable)(base.Tables["AdmRepTable"]));
			if ((initTable == true)) {
				if ((this.tableAdmRepTable != null)) {
					this.tableAdmRepTable.InitVars();
				}
			}
			this.tableRateAdmReport = ((RateAdmReportDataTable)(base.Tables["RateAdmReport"]));
			if ((initTable == true)) {
				if ((this.tableRateAdmReport != null)) {
					this.tableRateAdmReport.InitVars();
				}
			}
			this.tableOrderEnvReport = ((OrderEnvReportDataTable)(base.Tables["OrderEnvReport"]));
			if ((initTable == true)) {
				if ((this.tableOrderEnvReport != null)) {
					this.tableOrderEnvReport.InitVars();
				}
			}
			this.tableDataTableFlyersRequestNew = ((DataTableFlyersRequestNewDataTable)(base.Tables["DataTableFlyersRequestNew"]));
			if ((initTable == true)) {
				if ((this.tableDataTableFlyersRequestNew != null)) {
					this.tableDataTableFlyersRequestNew.InitVars();
				}
			}
			this.tableEnvRevenueSumTable = ((EnvRevenueSumTableDataTable)(base.Tables["EnvRevenueSumTable"]));
			if ((initTable == true)) {
				if ((this.tableEnvRevenueSumTable != null)) {
					this.tableEnvRevenueSumTable.InitVars();
				}
			}
			this.tableEnvRevenueDetTable = ((EnvRevenueDetTableDataTable)(base.Tables["EnvRevenueDetTable"]));
			if ((initTable == true)) {
				if ((this.tableEnvRevenueDetTable != null)) {
					this.tableEnvRevenueDetTable.InitVars();
				}
			}
			this.tableMagRevenueSumTable = ((MagRevenueSumTableDataTable)(base.Tables["MagRevenueSumTable"]));
			if ((initTable == true)) {
				if ((this.tableMagRevenueSumTable != null)) {
					this.tableMagRevenueSumTable.InitVars();
				}
			}
			this.tableSalesPercentageDet = ((SalesPercentageDetDataTable)(base.Tables["SalesPercentageDet"]));
			if ((initTable == true)) {
				if ((this.tableSalesPercentageDet != null)) {
					this.tableSalesPercentageDet.InitVars();
				}
			}
			this.tableSalesPercentageSales = ((SalesPercentageSalesDataTable)(base.Tables["SalesPercentageSales"]));
			if ((initTable == true)) {
				if ((this.tableSalesPercentageSales != null)) {
					this.tableSalesPercentageSales.InitVars();
				}
			}
			this.tableDocketZones = ((DocketZonesDataTable)(base.Tables["DocketZones"]));
			if ((initTable == true)) {
				if ((this.tableDocketZones != null)) {
					this.tableDocketZones.InitVars();
				}
			}
			this.tableIndivFlyersRequest_Temp_Final = ((IndivFlyersRequest_Temp_FinalDataTable)(base.Tables["IndivFlyersRequest_Temp_Final"]));
			if ((initTable == true)) {
				if ((this.tableIndivFlyersRequest_Temp_Final != null)) {
					this.tableIndivFlyersRequest_Temp_Final.InitVars();
				}
			}
			this.tableInsReportDataTable = ((InsReportDataTableDataTable)(base.Tables["InsReportDataTable"]));
			if ((initTable == true)) {
				if ((this.tableInsReportDataTable != null)) {
					this.tableInsReportDataTable.InitVars();
				}
			}
			this.tableInsReportDataTable1 = ((InsReportDataTable1DataTable)(base.Tables["InsReportDataTable1"]));
			if ((initTable == true)) {
				if ((this.tableInsReportDataTable1 != null)) {
					this.tableInsReportDataTable1.InitVars();
				}
			}
			this.tableInsReportWeightDataTable = ((InsReportWeightDataTableDataTable)(base.Tables["InsReportWeightDataTable"]));
			if ((initTable == true)) {
				if ((this.tableInsReportWeightDataTable != null)) {
					this.tableInsReportWeightDataTable.InitVars();
				}
			}
			this.tableDataTableNotInMailingEnv = ((DataTableNotInMailingEnvDataTable)(base.Tables["DataTableNotInMailingEnv"]));
			if ((initTable == true)) {
				if ((this.tableDataTableNotInMailingEnv != null)) {
					this.tableDataTableNotInMailingEnv.InitVars();
				}
			}
			this.tableDataTableSalesByRepEnv = ((DataTableSalesByRepEnvDataTable)(base.Tables["DataTableSalesByRepEnv"]));
			if ((initTable == true)) {
				if ((this.tableDataTableSalesByRepEnv != null)) {
					this.tableDataTableSalesByRepEnv.InitVars();
				}
			}
			this.tableSalesPerRepDataTable777 = ((SalesPerRepDataTable777DataTable)(base.Tables["SalesPerRepDataTable777"]));
			if ((initTable == true)) {
				if ((this.tableSalesPerRepDataTable777 != null)) {
					this.tableSalesPerRepDataTable777.InitVars();
				}
			}
			this.tabledetailstemptable1 = ((detailstemptable1DataTable)(base.Tables["detailstemptable1"]));
			if ((initTable == true)) {
				if ((this.tabledetailstemptable1 != null)) {
					this.tabledetailstemptable1.InitVars();
				}
			}
			this.tableCompareInvoicesCRM = ((CompareInvoicesCRMDataTable)(base.Tables["CompareInvoicesCRM"]));
			if ((initTable == true)) {
				if ((this.tableCompareInvoicesCRM != null)) {
					this.tableCompareInvoicesCRM.InitVars();
				}
			}
			this.tableCompareInvoicesQB = ((CompareInvoicesQBDataTable)(base.Tables["CompareInvoicesQB"]));
			if ((initTable == true)) {
				if ((this.tableCompareInvoicesQB != null)) {
					this.tableCompareInvoicesQB.InitVars();
				}
			}
			this.tableNewClientCL2 = ((NewClientCL2DataTable)(base.Tables["NewClientCL2"]));
			if ((initTable == true)) {
				if ((this.tableNewClientCL2 != null)) {
					this.tableNewClientCL2.InitVars();
				}
			}
			this.tableSalesByRepTablesTot = ((SalesByRepTablesTotDataTable)(base.Tables["SalesByRepTablesTot"]));
			if ((initTable == true)) {
				if ((this.tableSalesByRepTablesTot != null)) {
					this.tableSalesByRepTablesTot.InitVars();
				}
			}
			this.tableDocketZonesTest = ((DocketZonesTestDataTable)(base.Tables["DocketZonesTest"]));
			if ((initTable == true)) {
				if ((this.tableDocketZonesTest != null)) {
					this.tableDocketZonesTest.InitVars();
				}
			}
			this.tableDocketSizes = ((DocketSizesDataTable)(base.Tables["DocketSizes"]));
			if ((initTable == true)) {
				if ((this.tableDocketSizes != null)) {
					this.tableDocketSizes.InitVars();
				}
			}
			this.tableprintdocksizes = ((printdocksizesDataTable)(base.Tables["printdocksizes"]));
			if ((initTable == true)) {
				if ((this.tableprintdocksizes != null)) {
					this.tableprintdocksizes.InitVars();
				}
			}
			this.tableInsReportWeightSumdataTable = ((InsReportWeightSumdataTableDataTable)(base.Tables["InsReportWeightSumdataTable"]));
			if ((initTable == true)) {
				if ((this.tableInsReportWeightSumdataTable != null)) {
					this.tableInsReportWeightSumdataTable.InitVars();
				}
			}
			this.tableExtRetData = ((ExtRetDataDataTable)(base.Tables["ExtRetData"]));
			if ((initTable == true)) {
				if ((this.tableExtRetData != null)) {
					this.tableExtRetData.InitVars();
				}
			}
			this.tableNewRetData = ((NewRetDataDataTable)(base.Tables["NewRetData"]));
			if ((initTable == true)) {
				if ((this.tableNewRetData != null)) {
					this.tableNewRetData.InitVars();
				}
			}
			this.tableExtRetDataDetails = ((ExtRetDataDetailsDataTable)(base.Tables["ExtRetDataDetails"]));
			if ((initTable == true)) {
				if ((this.tableExtRetDataDetails != null)) {
					this.tableExtRetDataDetails.InitVars();
				}
			}
			this.tableNewRetDataDetails = ((NewRetDataDetailsDataTable)(base.Tables["NewRetDataDetails"]));
			if ((initTable == true)) {
				if ((this.tableNewRetDataDetails != null)) {
					this.tableNewRetDataDetails.InitVars();
				}
			}
			this.tableCoversRepTable = ((CoversRepTableDataTable)(base.Tables["CoversRepTable"]));
			if ((initTable == true)) {
				if ((this.tableCoversRepTable != null)) {
					this.tableCoversRepTable.InitVars();
				}
			}
			this.tableCoverDocketClients = ((CoverDocketClientsDataTable)(base.Tables["CoverDocketClients"]));
			if ((initTable == true)) {
				if ((this.tableCoverDocketClients != null)) {
					this.tableCoverDocketClients.InitVars();
				}
			}
			this.tableEnvSalesPermailing = ((EnvSalesPermailingDataTable)(base.Tables["EnvSalesPermailing"]));
			if ((initTable == true)) {
				if ((this.tableEnvSalesPermailing != null)) {
					this.tableEnvSalesPermailing.InitVars();
				}
			}
			this.tableEnvSalesPerMailingUnf = ((EnvSalesPerMailingUnfDataTable)(base.Tables["EnvSalesPerMailingUnf"]));
			if ((initTable == true)) {
				if ((this.tableEnvSalesPerMailingUnf != null)) {
					this.tableEnvSalesPerMailingUnf.InitVars();
				}
			}
			this.tableEnvSalesPerMailingRepRepDet = ((EnvSalesPerMailingRepRepDetDataTable)(base.Tables["EnvSalesPerMailingRepRepDet"]));
			if ((initTable == true)) {
				if ((this.tableEnvSalesPerMailingRepRepDet != null)) {
					this.tableEnvSalesPerMailingRepRepDet.InitVars();
				}
			}
			this.tableEnvSalesPerMailingRepRepSum = ((EnvSalesPerMailingRepRepSumDataTable)(base.Tables["EnvSalesPerMailingRepRepSum"]));
			if ((initTable == true)) {
				if ((this.tableEnvSalesPerMailingRepRepSum != null)) {
					this.tableEnvSalesPerMailingRepRepSum.InitVars();
				}
			}
			this.tableCoversrevetable = ((CoversrevetableDataTable)(base.Tables["Coversrevetable"]));
			if ((initTable == true)) {
				if ((this.tableCoversrevetable != null)) {
					this.tableCoversrevetable.InitVars();
				}
			}
			this.tableCoversOrdTable = ((CoversOrdTableDataTable)(base.Tables["CoversOrdTable"]));
			if ((initTable == true)) {
				if ((this.tableCoversOrdTable != null)) {
					this.tableCoversOrdTable.InitVars();
				}
			}
			this.tableSalesByRepJointDataTable = ((SalesByRepJointDataTableDataTable)(base.Tables["SalesByRepJointDataTable"]));
			if ((initTable == true)) {
				if ((this.tableSalesByRepJointDataTable != null)) {
					this.tableSalesByRepJointDataTable.InitVars();
				}
			}
			this.tableSalesActivityTable = ((SalesActivityTableDataTable)(base.Tables["SalesActivityTable"]));
			if ((initTable == true)) {
				if ((this.tableSalesActivityTable != null)) {
					this.tableSalesActivityTable.InitVars();
				}
			}
			this.tableenvprintorderprint = ((envprintorderprintDataTable)(base.Tables["envprintorderprint"]));
			if ((initTable == true)) {
				if ((this.tableenvprintorderprint != null)) {
					this.tableenvprintorderprint.InitVars();
				}
			}
			this.tableFlyersRequiredTable = ((FlyersRequiredTableDataTable)(base.Tables["FlyersRequiredTable"]));
			if ((initTable == true)) {
				if ((this.tableFlyersRequiredTable != null)) {
					this.tableFlyersRequiredTable.InitVars();
				}
			}
			this.tableopenordersdata = ((openordersdataDataTable)(base.Tables["openordersdata"]));
			if ((initTable == true)) {
				if ((this.tableopenordersdata != null)) {
					this.tableopenordersdata.InitVars();
				}
			}
			this.tableAvalCoversOnlyTable = ((AvalCoversOnlyTableDataTable)(base.Tables["AvalCoversOnlyTable"]));
			if ((initTable == true)) {
				if ((this.tableAvalCoversOnlyTable != null)) {
					this.tableAvalCoversOnlyTable.InitVars();
				}
			}
			this.tableEnvOrderSumFin = ((EnvOrderSumFinDataTable)(base.Tables["EnvOrderSumFin"]));
			if ((initTable == true)) {
				if ((this.tableEnvOrderSumFin != null)) {
					this.tableEnvOrderSumFin.InitVars();
				}
			}
			this.tableEnvOrderSumInsArea = ((EnvOrderSumInsAreaDataTable)(base.Tables["EnvOrderSumInsArea"]));
			if ((initTable == true)) {
				if ((this.tableEnvOrderSumInsArea != null)) {
					this.tableEnvOrderSumInsArea.InitVars();
				}
			}
			this.tableArtNotSignOffTableNew = ((ArtNotSignOffTableNewDataTable)(base.Tables["ArtNotSignOffTableNew"]));
			if ((initTable == true)) {
				if ((this.tableArtNotSignOffTableNew != null)) {
					this.tableArtNotSignOffTableNew.InitVars();
				}
			}
			this.tableMagHoldsTable = ((MagHoldsTableDataTable)(base.Tables["MagHoldsTable"]));
			if ((initTable == true)) {
				if ((this.tableMagHoldsTable != null)) {
					this.tableMagHoldsTable.InitVars();
				}
			}
			this.tableEnvHoldsTable = ((EnvHoldsTableDataTable)(base.Tables["EnvHoldsTable"]));
			if ((initTable == true)) {
				if ((this.tableEnvHoldsTable != null)) {
					this.tableEnvHoldsTable.InitVars();
				}
			}
			this.tableEnvHoldsPOTable = ((EnvHoldsPOTableDataTable)(base.Tables["EnvHoldsPOTable"]));
			if ((initTable == true)) {
				if ((this.tableEnvHoldsPOTable != null)) {
					this.tableEnvHoldsPOTable.InitVars();
				}
			}
			this.tableDigitalSalesTable = ((DigitalSalesTableDataTable)(base.Tables["DigitalSalesTable"]));
			if ((initTable == true)) {
				if ((this.tableDigitalSalesTable != null)) {
					this.tableDigitalSalesTable.InitVars();
				}
			}
			this.tableInactiveClientstable = ((InactiveClientstableDataTable)(base.Tables["InactiveClientstable"]));
			if ((initTable == true)) {
				if ((this.tableInactiveClientstable != null)) {
					this.tableInactiveClientstable.InitVars();
				}
			}
			this.tableQuoteTable = ((QuoteTableDataTable)(base.Tables["QuoteTable"]));
			if ((initTable == true)) {
				if ((this.tableQuoteTable != null)) {
					this.tableQuoteTable.InitVars();
				}
			}
			this.tableQuote_details_table = ((Quote_details_tableDataTable)(base.Tables["Quote_details_table"]));
			if ((initTable == true)) {
				if ((this.tableQuote_details_table != null)) {
					this.tableQuote_details_table.InitVars();
				}
			}
			this.tableMytestContact = ((MytestContactDataTable)(base.Tables["MytestContact"]));
			if ((initTable == true)) {
				if ((this.tableMytestContact != null)) {
					this.tableMytestContact.InitVars();
				}
			}
			this.tableDistSumDataTable777 = ((DistSumDataTable777DataTable)(base.Tables["DistSumDataTable777"]));
			if ((initTable == true)) {
				if ((this.tableDistSumDataTable777 != null)) {
					this.tableDistSumDataTable777.InitVars();
				}
			}
		}
    }
}
