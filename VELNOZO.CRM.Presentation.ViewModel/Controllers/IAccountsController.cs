namespace VELNOZO.CRM.Presentation.ViewModel.Controllers
{
    /// <summary>
    /// The Accounts screen controller, as the container hands it out.
    /// </summary>
    public interface IAccountsController
    {
    }
}
