using GalaSoft.MvvmLight;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    public class MagStatusEditorModel : ViewModelBase
    {
    }
}
