using System.Threading.Tasks;
using RennoVik.App.UI.Home.Views;
using RennoVik.App.UI.MyFormalities.Views;
using RennoVik.App.UI.Units.Views;
using Xamarin.Forms;
using Xunit;
using static RennoVik.App.Claims.Tests.Phone;

namespace RennoVik.App.Claims.Tests
{
    public class MyFormalitiesTests
    {
        // From home, the flyout's "Mis trámites" opens MyFormalitiesPage; its "Reclamos en curso" row opens the unit tabs on
        // the claims tab, where the unit picked in its popup lists its open claims.
        [Fact]
        public async Task MyFormalitiesFromHomeLeadsToTheClaims()
        {
            // The server lives for the test and is disposed at its end.
            await using var api = await LogInAsync();
            await Shown<UserHomePage>();
            await Flyout("Mis trámites");
            var formalities = await Shown<MyFormalitiesPage>();
            // The flyout item navigates by route inside the main shell.
            Assert.Equal("//main/myformalities", Shell.Current.CurrentState.Location.OriginalString);
            await Tap(formalities, "Reclamos en curso");
            var claims = await Shown<ClaimsPage>();
            Assert.IsType<UnitTabPage>(claims.Parent);
            Assert.Contains("Reclamos en curso", Texts(claims));
            await Tap(claims, "Seleccionar Unidad/Alias");
            // The popup is found by the item text, and that same text is then tapped inside it.
            await Tap(await PopupWith("Casa (1001)"), "Casa (1001)");
            // Claim 250101 is listed for the picked unit, and 250102 is not.
            await Until(() => Texts(claims).Contains("250101"));
            Assert.DoesNotContain("250102", Texts(claims));
        }
    }
}
