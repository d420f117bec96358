/*
 * Checks the HTTP method and route each listed service method sends, and that the phone-types use
 * case caches its answer. Calls are looked up by name in a table, so the theory rows stay plain
 * strings. Each call gets one queued success answer and must make exactly one request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RennoVik.App.Services.MyUnits.Interfaces;
using RennoVik.App.Services.Notifications.Interfaces;
using RennoVik.App.Services.ServicesStatus.Interfaces;
using RennoVik.App.UseCases.Common;
using RennoVik.Core.Entities;
using RennoVik.Core.Entities.Filters;
using Xunit;

namespace App.Core.Tests
{
    public class ServicesTests : Core
    {
        /// <summary>
        /// Each entry takes the test instance so it can resolve through Service&lt;T&gt;. Filters
        /// and requests are empty because only the route is checked.
        /// </summary>
        private static readonly Dictionary<string, Func<Core, Task>> Calls = new Dictionary<string, Func<Core, Task>>
        {
            ["GetMyUnitsAsync"] = c => c.Service<IMyUnitsService>().GetMyUnitsAsync(CancellationToken.None, new ClientUnitFilter()),
            ["GetAssociateToOnlineInvoiceAsync"] = c => c.Service<IMyUnitsService>().GetAssociateToOnlineInvoiceAsync(CancellationToken.None, new OperationRequest<List<string>>()),
            ["PostDisassociateAsync"] = c => c.Service<IMyUnitsService>().PostDisassociateAsync(CancellationToken.None, new OperationRequest<List<string>>()),
            ["PostAssociateUnitAsync"] = c => c.Service<IMyUnitsService>().PostAssociateUnitAsync(CancellationToken.None, new OperationRequest<UnitAssociation>()),
            ["GetServicesStatusAsync"] = c => c.Service<IServicesStatusService>().GetServicesStatusAsync(CancellationToken.None),
            ["DeleteNotificationAsync"] = c => c.Service<INotificationService>().DeleteNotificationAsync(CancellationToken.None, new NotificacionFiltro()),
        };

        /// <summary>
        /// Each row's first value must be a key of Calls; any other name throws
        /// KeyNotFoundException.
        /// </summary>
        [Theory]
        [InlineData("GetMyUnitsAsync", "POST /api/client/filteredunits")]
        [InlineData("GetAssociateToOnlineInvoiceAsync", "POST /api/unit/onlineinvoice/associate")]
        [InlineData("PostDisassociateAsync", "POST /api/unit/disassociate")]
        [InlineData("PostAssociateUnitAsync", "POST /api/unit/associate")]
        [InlineData("GetServicesStatusAsync", "GET /api/website/servicestatus")]
        [InlineData("DeleteNotificationAsync", "POST /api/notification/delete")]
        public async Task A_service_method_reaches_the_API_route_of_its_differently_named_definition(string call, string route)
        {
            // A minimal success answer lets the call finish; a second request would get 404.
            Api.Answer("{\"isSuccess\":true}");

            await Calls[call](this);

            // Single fails unless exactly one request was made.
            Assert.Equal(route, Api.Requests.Single().Request);
        }

        [Fact]
        public async Task GetPhoneTypes_asks_the_API_once_and_then_answers_from_the_cache()
        {
            // Only one answer is queued, so a second request would get 404.
            Api.Answer("{\"isSuccess\":true,\"data\":[{\"telefonoTipoId\":1,\"abreviatura\":\"M\",\"descripcion\":\"Móvil\"}]}");

            var first = await Get<GetPhoneTypes>().Invoke(CancellationToken.None);
            var second = await Get<GetPhoneTypes>().Invoke(CancellationToken.None);

            Assert.Equal("Móvil", first.Data.Single().Descripcion);
            Assert.Equal("Móvil", second.Data.Single().Descripcion);
            // The single request proves the second Invoke was answered from the in-memory cache
            // that Core resets for each test.
            Assert.Equal("GET /api/common/phonetypes", Api.Requests.Single().Request);
        }
    }
}
