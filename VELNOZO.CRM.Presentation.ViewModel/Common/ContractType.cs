namespace VELNOZO.CRM.Presentation.ViewModel.Common
{
    /// <summary>
    /// Which contracts a report shows, in the order of the admin report tools' contract filter
    /// (the index it passes as the contract type).
    /// </summary>
    public enum ContractType
    {
        ActiveOnly = 0,
        CancelOnly = 1,
        PendingOnly = 2,
        All = 3
    }
}
