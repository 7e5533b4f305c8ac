namespace VELNOZO.CRM.Presentation.ViewModel.Controllers
{
    /// <summary>
    /// The Main screen controller, as the container hands it out.
    /// </summary>
    public interface IMainController
    {
    }
}
