using System.Linq;
using System.Threading.Tasks;
using RennoVik.App.UI.Base.Views;
using RennoVik.App.UI.Home.Views;
using RennoVik.App.UI.Units.Views;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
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
            var claims = await OpenClaimsOfCasaAsync();
            await Until(() => Texts(claims).Contains("250101"));
            Assert.Contains("Falta de agua", Texts(claims));
            // The unit picker shows the unit picked in OpenClaimsOfCasaAsync.
            Assert.Contains("Casa (1001)", Texts(claims));

            await Tap(claims, "REITERAR");
            var result = await Popup<ResultPopup>();
            Assert.Contains("Su número de reclamo es 250101 y será atendido en un plazo máximo de 24 hs.", Texts(result));
            // Still the three claims the server started with: reiterating adds none.
            Assert.Equal(3, api.Estado.Reclamos.Count);
            // Closed directly rather than through ACEPTAR.
            await PopupNavigation.Instance.PopAsync();

            // Tapping the picked unit's label opens the unit picker popup.
            await Tap(claims, "Casa (1001)");
            await Tap(await PopupWith("Local (1002)"), "Local (1002)");
            await Until(() => Texts(claims).Contains("No se encontraron reclamos"));
            Assert.Contains("Local (1002)", Texts(claims));
            Assert.DoesNotContain("250101", Texts(claims));
        }

        // GENERAR RECLAMO: motives grouped by type; "Falta de agua" (open as 250101) answers the code's message with that
        // number and adds nothing; "Agua turbia" confirmed gives the new claim's number, and back on the list it is listed.
        [Fact]
        public async Task GenerateUnitClaimShowsItsNumberAndListsIt()
        {
            await using var api = await LogInAsync();
            var claims = await OpenClaimsOfCasaAsync();
            await Tap(claims, "GENERAR RECLAMO");
            var generate = await Shown<GenerateClaimPage>();
            await Until(() => Texts(generate).Contains("Agua turbia"));
            var texts = Texts(generate);
            // Each group header must come before its motives, and groups must follow in this
            // order. IndexOf gives -1 for a missing text; the message lists every text on failure.
            Assert.True(texts.IndexOf("Agua") < texts.IndexOf("Falta de agua") && texts.IndexOf("Agua turbia") < texts.IndexOf("Cloaca")
                && texts.IndexOf("Cloaca obstruida") < texts.IndexOf("Administrativo"), string.Join(" | ", texts));

            await Tap(generate, "Falta de agua");
            await Tap(await PopupWith("CONFIRMAR"), "CONFIRMAR");
            var repeated = await Popup<ResultPopup>();
            Assert.Contains("Ya existe un reclamo abierto por este motivo, número 250101", Texts(repeated));
            // The refused motive leaves the count at three.
            Assert.Equal(3, api.Estado.Reclamos.Count);
            await Tap(repeated, "ACEPTAR");

            await Tap(generate, "Agua turbia");
            await Tap(await PopupWith("CONFIRMAR"), "CONFIRMAR");
            var result = await Popup<ResultPopup>();
            var created = api.Estado.Reclamos.Single(r => r.Motivo == "1003");
            // The claim lands on the unit picked, Casa (1001).
            Assert.Equal(1001, created.Unidad);
            Assert.Contains($"Su número de reclamo es {created.Numero} y será atendido en un plazo máximo de 12 hs.", Texts(result));
            await Tap(result, "ACEPTAR");

            // Back returns to the same claims page, which must list the new number.
            Application.Current.SendBackButtonPressed();
            Assert.Same(claims, await Shown<ClaimsPage>());
            await Until(() => Texts(claims).Contains(created.Numero.ToString()));
        }

        /// <summary>
        /// Home &gt; Mis Unidades, then the unit picker on MyUnitsPage, then Mis Reclamos. The unit
        /// must be picked before Mis Reclamos so the list is Casa's.
        /// </summary>
        static async Task<ClaimsPage> OpenClaimsOfCasaAsync()
        {
            await Tap(await Shown<UserHomePage>(), "Mis Unidades");
            var myUnits = await Shown<MyUnitsPage>();
            await Tap(myUnits, "Mis Unidades");
            await Tap(await PopupWith("Casa (1001)"), "Casa (1001)");
            await Tap(myUnits, "Mis Reclamos");
            return await Shown<ClaimsPage>();
        }
    }
}
