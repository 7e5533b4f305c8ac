/*
 * An enum of the message values that menus and screens send through the MvvmLight Messenger. A
 * receiver tells one message from another only by its member, because a value carries no data of
 * its own. No member has an explicit number, so each takes its place in the declaration order,
 * counting from 0. Adding, removing or moving a member renumbers every member after it. Code that
 * uses the members by name is unaffected; anything that keeps the numbers themselves would see
 * them shift. The blank lines and group comments have no effect on the values.
 */
namespace VELNOZO.CRM.Common
{
    /// <summary>
    /// The messages that the menus and screens send through the Messenger; each controller handles its own.
    /// </summary>
    public enum Messages
    {
        // main window, help and support
        ApplicationClose,
        CloseAllDocuments,
        About,
        Support,
        WinResize,
        DocClose,

        // profile: log in, users, dashboard
        LoginView,
        LoginAfterSwitch,
        ClearAndLoadData,
        LoadStartupData,
        OpenUserManagement,
        TEAM_MAPPING_OPEN,
        TEAM_MAPPING_CLOSE,

        // tools
        AreaMenuClick,
        CategMenuClick,
        MessageMenuClick,
        RequestMenuClick,
        ShowReleaseSetupDialog,

        // production
        ShowProduction,
        ProductionUpdate,
        ProductionUpdateSubmit,
        ProductionUpdateCancel,

        // reports of the menu
        SHOW_CONTEST_FROM_MENU,
        SHOW_CLIENT_SUMMERY_REPORT_FROM_MENU,
        SHOW_NEW_CLIENTS_REPORT_FROM_MENU,
        SHOW_LEAD_SALE_PERCENTAGE_TELE_REPORT_FROM_MENU,
        SHOW_LEAD_SALE_PERCENTAGE_SALES_REPORT_FROM_MENU,
        /// <summary>
        /// DatePickerViewModel sends this for both OK and Cancel after setting DialogResult, so the
        /// handler has to read DialogResult to know which key closed the picker.
        /// </summary>
        CLOSE_SHOW_LEAD_SALES_VIEWED,
        SHOW_ART_NOT_IN_EMAIL_LIST_REPORT_FROM_MENU,
        /// <summary>
        /// RepSelectionViewModel sends this when either of its keys closes it. The message itself
        /// does not say whether the choice was accepted.
        /// </summary>
        CLOSE_ART_NOT_IN_EMAIL_LIST_REPORT_VIEW,
        SHOW_REPSALES_BY_MAILING_DATE_RANGE_REPORT_FROM_MENU,
        SHOW_REPSALES_REP_BY_MAILING_REPORT_FROM_MENU,
        SHOW_REP_SALES_PER_MAILING_FROM_MENU,
        CLOSE_MONEY_REPORT_VIEWD,
        SHOW_PRODUCTION_NOT_IN_AREA_REPORT_FROM_MENU,
        SHOW_NOT_IN_ANY_SALES_AREA_REPORT_FROM_MENU,
        SHOW_NOT_IN_ANY_SALES_MAILING_REPORT_FROM_MENU,
        SHOW_NO_SIGNED_CONTRACT_REPORT_FROM_MENU,
        SHOW_PRODUCTION_ART_NOT_SINGED_OFF_FROM_MENU,
        SHOW_PRODUCTION_BY_CLIENT_FROM_MENU,
        SHOW_MONEY_SAVER_PRODUCTION_BY_CLIENT_FROM_MENU,
        SHOW_TELEMARKETING_LEADS_REPORT_FROM_MENU,
        SHOW_TELEMARKETING_CALLIN_1_REPORT_FROM_MENU,
        SHOW_TELEMARKETING_CALLIN_2_REPORT_FROM_MENU,
        SHOW_SALES_PER_MAILING_REPORT_1_UPDATED_FROM_MENU,
        SHOW_SALES_PER_MAILING_REPORT_2_UPDATED_FROM_MENU,
        SHOW_ADMIN_SALES_PER_MAILING_REPORT_FROM_MENU,
        SHOW_ADMIN_SALES_PER_MAILING_REPORT_DLG,
        SHOW_CATEGORY_AVAILABILITY_REPORT_FROM_MENU,
        /// <summary>
        /// CategoryPickerViewModel sends this on OK and on Cancel alike, after storing the result
        /// in DialogResult.
        /// </summary>
        CLOSE_SHOW_SEARCH_CATEGORY_VIEWED,
        SHOW_CAMPAIGN_CONTRIBUTION_BY_PANEL_REPORT_FROM_MENU,
        SHOW_SALES_ANALYSIS_FROM_MENU,
        SHOW_AREA_PICKER_VIEW,
        /// <summary>
        /// AreaPickerViewModel sends this from its Close, once DialogResult already holds OK or
        /// Cancel.
        /// </summary>
        CLOSE_AREA_PICKER_VIEW,

        // exports
        ExportAllLeads,
        ExportLeadsAndClients,
        ExportBookedForCurrentMailing,
        ExportNotBookedForCurrentMailing,
        ExportEnvelopeReleaseSchedue,
        ExportReleaseSchedue,
        ExportEnvPrintOrders,
        ExportLeadsToAssign,
        ExportLegacyQuotes,
        ExportEnvProdView,
        ExportPageCountView,
        ExportInboundSalesList,
        ExportInboundSalesList2,
        ExportInboundSalesList3,
        ExportSoloDropBTG,
        ExportSoloDropBTD,
        ExportSoloDropBTA,

        // meetings
        OPEN_MEETING,
        OPEN_MEETINGS_FOR_ALL,
        CONVERT_TO_UTC_TIME,

        // client list and telemarketing screens
        ShowClientList,
        ShowLeadsList,
        ShowLeadsListXP,
        ShowLeadsToAssign,
        ShowSalesList,
        ShowSalesListEnv,
        ShowDigitalSalesList,
        ShowAwaitingApproval,
        ShowAwaitingApproval1,
        ShowNewContact,
        ShowAddMailings,
        ShowAdminReportTools,

        // accounts (QuickBooks)
        ShowCustomersList,
        ShowVendorsList,
        ShowQuickBookBrowserView,
        CloseQuickBookBrowserView,
        ShowInvoicesAndBills
    }
}
