using System.Linq;
using System.Threading.Tasks;
using RennoVik.App.UI.Base.Views;
using RennoVik.App.UI.Home.Views;
using RennoVik.App.UI.Units.Views;
using Rg.Plugins.Popup.Services;
using Xunit;
using static RennoVik.App.Claims.Tests.Phone;

namespace RennoVik.App.Claims.Tests
{
    public class UnitClaimsTests
    {
        // Mis Unidades (unit Casa picked) > Mis Reclamos: the unit's claims; REITERAR on the open one answers the code's
        // message with that claim's number and makes no new claim; picking Local in the picker reloads the list (empty).
        [Fact]
        public async Task UnitClaimsListRetryAndSwitchUnit()
        {
            await using var api = await LogInAsync();
            await Tap(await Shown<UserHomePage>(), "Mis Unidades");
            var myUnits = await Shown<MyUnitsPage>();
            await Tap(myUnits, "Mis Unidades");
            await Tap(await PopupWith("Casa (1001)"), "Casa (1001)");
            await Tap(myUnits, "Mis Reclamos");
            var claims = await Shown<ClaimsPage>();
            await Until(() => Texts(claims).Contains("250101"));
            Assert.Contains("Falta de agua", Texts(claims));
            Assert.Contains("Casa (1001)", Texts(claims));

            await Tap(claims, "REITERAR");
            var result = await Popup<ResultPopup>();
            Assert.Contains("Su número de reclamo es 250101 y será atendido en un plazo máximo de 24 hs.", Texts(result));
            Assert.Equal(3, api.Estado.Reclamos.Count);
            await PopupNavigation.Instance.PopAsync();

            await Tap(claims, "Casa (1001)");
            await Tap(await PopupWith("Local (1002)"), "Local (1002)");
            await Until(() => Texts(claims).Contains("No se encontraron reclamos"));
            Assert.Contains("Local (1002)", Texts(claims));
            Assert.DoesNotContain("250101", Texts(claims));
        }
    }
}
