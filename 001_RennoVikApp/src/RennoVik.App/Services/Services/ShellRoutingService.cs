/*
 * Implements IRoutingService on Shell.Current: GoBack pops the page stack, GoBackModal pops the
 * modal stack, NavigateTo goes to a Shell route, and PushModal shows a page modally.
 */
using System.Threading.Tasks;
using RennoVik.App.Services.Interfaces;
using Xamarin.Forms;

namespace RennoVik.App.Services.Services
{
    public class ShellRoutingService : IRoutingService
    {
        public Task GoBack()
        {
            // Every call needs Shell.Current, which is set only when a Shell is the current main
            // page.
            return Shell.Current.Navigation.PopAsync();
        }

        public Task GoBackModal()
        {
            return Shell.Current.Navigation.PopModalAsync();
        }

        public Task NavigateTo(string route)
        {
            return Shell.Current.GoToAsync(route);
        }

        public Task PushModal(Page page)
        {
            return Shell.Current.Navigation.PushModalAsync(page);
        }
    }
}
