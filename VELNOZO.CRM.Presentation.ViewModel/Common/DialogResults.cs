namespace VELNOZO.CRM.Presentation.ViewModel.Common
{
    /// <summary>
    /// How a view-model dialog was closed.
    /// </summary>
    public enum DialogResults
    {
        Cancel,
        Ok
    }
}
