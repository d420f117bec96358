/*
 * A view model with no members beyond those of its base.
 */
using RennoVik.App.UI.Base.ViewModels;

namespace RennoVik.App.UI.UsefulData.ViewModels
{
    public class PaymentOptionsViewModel : BaseViewModel
    {
        public PaymentOptionsViewModel() : base(false)
        {
        }
    }
}
