/*
 * Contract for app navigation: go back, close a modal, go to a route string, or show a page as a
 * modal.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RennoVik.App.Services.Interfaces
{
    public interface IRoutingService
    {
        Task GoBack();
        Task GoBackModal();
        Task NavigateTo(string route);
        Task PushModal(Page page);
    }
}
