using GalaSoft.MvvmLight;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    public class ProductionUpdateViewModel : ViewModelBase
    {
    }
}
