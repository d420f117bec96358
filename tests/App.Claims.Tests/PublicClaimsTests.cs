using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using FFImageLoading.Forms;
using RennoVik.Api;
using RennoVik.App.Framework.Controls;
using RennoVik.App.UI.Base.Views;
using RennoVik.App.UI.GuestUser.Views;
using RennoVik.App.UI.Login.Views;
using RennoVik.App.UI.PublicClaims.Views;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using static RennoVik.App.Claims.Tests.Phone;

namespace RennoVik.App.Claims.Tests
{
    public class PublicClaimsTests
    {
        // "Ingresar sin usuario" > Reclamos: a guest gets the page and its new-claim button, but no list.
        [Fact]
        public async Task GuestSeesThePublicClaimsPageWithoutTheList()
        {
            // await using disposes the server when the test ends, also when it fails.
            await using var api = ApiServer.Start("http://127.0.0.1:0");
            await Tap(await StartAsync(api), "Ingresar sin usuario");
            await Shown<GuestUserPage>();
            await Flyout("Reclamos");
            var list = await Shown<PublicClaimListPage>();
            Assert.Contains("RECLAMO EN VIA PÚBLICA", list.Descendants().OfType<Button>().Select(b => b.Text));
            // Single requires the page to hold exactly one CollectionView. The list is present but
            // hidden for a guest.
            Assert.False(list.Descendants().OfType<CollectionView>().Single().IsVisible);
            // 250104 is the logged-in user's claim, listed in the next test.
            Assert.DoesNotContain("250104", Texts(list));
        }

        // Reclamos: the user's public-road claim 250104 is listed. RECLAMO EN VIA PÚBLICA: step 1 takes the position the
        // user's first pan of the map gives and the motive from OptionSelectionPopup, step 2 three photos from the camera of
        // which the first and then the middle one are deleted (those left move up and stay shown), step 3 a comment;
        // SIGUIENTE and CONFIRMAR refuse while their step is incomplete. Confirmed, the success popup gives the number, back
        // on the list the claim is listed, and its DETALLE shows the data, the map on its position and its photo.
        [Fact]
        public async Task NewPublicClaimThroughItsStepsIsListedWithItsDetail()
        {
            await using var api = await LogInAsync();
            await Flyout("Reclamos");
            var list = await Shown<PublicClaimListPage>();
            // The list loads after the page shows, so its texts are waited for.
            await Until(() => Texts(list).Contains("250104"));
            Assert.Contains("Pérdida de agua en la vía pública", Texts(list));

            await Tap(list, "RECLAMO EN VIA PÚBLICA");
            var generate = await Shown<GeneratePublicClaimPage>();
            var pan = generate.Descendants().OfType<Xamarin.Forms.Maps.Map>().Single();
            await Until(() => pan.VisibleRegion != null);                         // the map settles on the default position
            // The claim must later carry exactly these coordinates, as "-31.4135" and "-64.1811".
            pan.SetVisibleRegion(Xamarin.Forms.Maps.MapSpan.FromCenterAndRadius(new Xamarin.Forms.Maps.Position(-31.4135, -64.1811), Xamarin.Forms.Maps.Distance.FromMiles(0.3)));
            await Tap(generate, "SIGUIENTE");                                      // no motive yet: stays on step 1
            Assert.Contains("1. Indique el lugar y el motivo", Texts(generate));
            await Tap(generate, "Seleccione el motivo");
            await Tap(await PopupWith("Boca de registro sin tapa"), "Boca de registro sin tapa");
            await Tap(generate, "SIGUIENTE");
            await Until(() => Texts(generate).Contains("2. Agregue hasta 3 fotos"));

            await Tap(generate, "SIGUIENTE");                                      // no photo yet
            Assert.Contains("2. Agregue hasta 3 fotos", Texts(generate));
            // Three photos fill the step's limit.
            var taken = new string[3];
            for (int i = 0; i < taken.Length; i++)
            {
                taken[i] = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".jpg");
                // The byte i makes each file's content differ, so the downloaded photo can be
                // matched to the one kept.
                File.WriteAllBytes(taken[i], new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3, (byte)i, 0xFF, 0xD9 });
                // Set before TOMAR FOTO, so that shot yields this file.
                MediaPicker.NextPhotoPath = taken[i];
                // Taps the i-th visible AGREGAR FOTO.
                await Tap(generate, "AGREGAR FOTO", i);
                await Tap(await PopupWith("TOMAR FOTO"), "TOMAR FOTO");
                // One BORRAR shows per photo. Waiting for i + 1 makes sure this photo landed
                // before the next one is taken.
                await Until(() => Texts(generate).Count(t => t == "BORRAR") == i + 1);
            }
            // Deletes the first photo. The second and third move up.
            await Tap(generate, "BORRAR");
            await Until(() => Texts(generate).Count(t => t == "BORRAR") == 2);
            // Index 1 now holds the third photo, so only taken[1] is left.
            await Tap(generate, "BORRAR", 1);
            await Until(() => Texts(generate).Count(t => t == "BORRAR") == 1);
            var photo = taken[1];
            await Tap(generate, "SIGUIENTE");
            await Until(() => Texts(generate).Contains("3. Comentarios"));

            await Tap(generate, "CONFIRMAR");                                      // no comment yet
            // No popup means CONFIRMAR was refused without a comment.
            Assert.Empty(PopupNavigation.Instance.PopupStack);
            generate.Descendants().OfType<CustomEntry>().Single().Text = "Tapa rota en la esquina";
            await Tap(generate, "CONFIRMAR");
            await Tap(await PopupWith("CONFIRMAR"), "CONFIRMAR");
            var result = await Popup<ResultPopup>();
            // Single fails if the claim was stored twice or not at all.
            var claim = api.Estado.ReclamosPublicos.Single(r => r.Motivo == "2002");
            Assert.Equal(("-31.4135", "-64.1811", "Tapa rota en la esquina"), (claim.Latitud, claim.Longitud, claim.Comentarios));
            Assert.Contains(Texts(result), t => t.Contains(claim.Numero.ToString()));
            await Tap(result, "ACEPTAR");

            // Back from the popup, the same list page is shown and reloads itself; no new page is
            // pushed.
            Assert.Same(list, await Shown<PublicClaimListPage>());
            await Until(() => Texts(list).Contains(claim.Numero.ToString()));
            await Tap(list, "DETALLE");                                            // the newest comes first
            var detail = await Shown<PublicClaimDetailPage>();
            await Until(() => Texts(detail).Contains("Tapa rota en la esquina"));
            Assert.Contains($"Detalle reclamo nro {claim.Numero}", Texts(detail));
            Assert.Contains("Boca de registro sin tapa", Texts(detail));
            Assert.Contains("Abierto", Texts(detail));
            await Tap(detail, "SIGUIENTE");
            var map = detail.Descendants().OfType<CustomMap>().Single();
            // After the first SIGUIENTE, both the map and its container must be shown.
            Assert.True(map.IsVisible && map.Parent is VisualElement { IsVisible: true });
            await Until(() => map.VisibleRegion?.Center == new Xamarin.Forms.Maps.Position(-31.4135, -64.1811));
            await Tap(detail, "SIGUIENTE");
            var photos = detail.Descendants().OfType<CollectionView>().Single();
            // One photo is left. The server must return the very bytes that were kept.
            var url = (string)photos.ItemsSource.Cast<object>().Single();
            using (var http = new HttpClient())
                Assert.Equal(File.ReadAllBytes(photo), await http.GetByteArrayAsync(url));
            // Prepend lets the item view itself count if it is the CachedImage.
            var image = photos.ItemViews.Single().Descendants().Prepend(photos.ItemViews.Single()).OfType<CachedImage>().Single();
            image.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(image);
            // The enlarged image must point to the same URL as the list item.
            Assert.Equal(url, ((UriImageSource)(await Popup<PublicClaimImagePage>()).Descendants().OfType<CachedImage>().Single().Source).Uri.ToString());
        }
    }
}
