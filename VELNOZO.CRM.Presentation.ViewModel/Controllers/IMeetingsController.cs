namespace VELNOZO.CRM.Presentation.ViewModel.Controllers
{
    /// <summary>
    /// The Meetings screen controller, as the container hands it out.
    /// </summary>
    public interface IMeetingsController
    {
    }
}
