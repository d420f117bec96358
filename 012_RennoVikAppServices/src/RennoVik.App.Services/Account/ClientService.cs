/*
 * Thin client-account facade: each method gets a Refit client for the client or account API from
 * IAuthenticatedService and returns that call's OperationResult without changing it. The service
 * holds no state of its own; the bearer token and headers come from the shared HttpClient inside
 * IAuthenticatedService. Only GetClientByUserNameAsync can refresh those headers first, which
 * matters right after a sign-in has stored a new token.
 */
using RennoVik.App.Services.ApiDefinitions;
using BRILATIA.Framework.Membresia.Entidades;
using BRILATIA.Framework.Membresia.Entidades.ViewModels;
using RennoVik.Core.Entities;
using RennoVik.Core.Entities.Usuario;
using System.Threading;
using System.Security.Cryptography.X509Certificates;
using RennoVik.App.Domain.Configuration.Interfaces;
using RennoVik.App.Services.Account.Interfaces;
using RennoVik.Core.Entities.DTOs;
using BRILATIA.Framework.Libreria.Comun;
using System;
using System.Net.Http;
using RennoVik.App.Services.Helpers;
using System;
using System.Threading.Tasks;
using RennoVik.App.Services.Interfaces;

namespace RennoVik.App.Services.Account
{
    public class ClientService : IClientService
    {
        IAuthenticatedService _apiService;

        public ClientService(IAuthenticatedService apiService)
        {
            this._apiService = apiService;
        }

        public async Task<OperationResult<RespuestaGenerica>> PostRegistrationAsync(CancellationToken ct, ClientModel clientModel)
        {
            return await this._apiService.GetRestService<IClientApiDefinition>().PostRegistration(ct, clientModel);
        }

        public async Task<OperationResult<RespuestaGenerica>> PostUpdateRegistrationAsync(CancellationToken ct, ClientModel clientModel)
        {
            return await this._apiService.GetRestService<IClientApiDefinition>().PostUpdate(ct, clientModel);
        }

        public async Task<OperationResult<Client>> GetClientByUserNameAsync(CancellationToken ct, string username, bool updateAuthClient = false)
        {
            // The authenticated service sets the Authorization header from the token it can read
            // when it is created, so a token stored later (for example by a sign-in just
            // completed) is applied only when this flag asks for UpdateAuthToken.
            if (updateAuthClient)
            {
                await this._apiService.UpdateAuthToken();
            }
            return await this._apiService.GetRestService<IClientApiDefinition>().GetByUserName(ct, username);
        }

        public async Task<OperationResult<Client>> GetClientByUserIdAsync(CancellationToken ct, int userid)
        {
            return await this._apiService.GetRestService<IClientApiDefinition>().GetByUserId(ct, userid);
        }

        /// <summary>
        /// The guid is passed as given to the account API's verify endpoint; this method does no
        /// checking of its own.
        /// </summary>
        public async Task<OperationResult<ResetPasswordVm>> GetChangePasswordVerifytokenAsync(CancellationToken ct, string guid)
        {
            return await this._apiService.GetRestService<IAccountApiDefinition>().GetChangePasswordVerifytokenAsync(ct, guid);
        }

        public async Task<OperationResult<RespuestaGenerica>> PostChangePasswordAsync(CancellationToken ct, ResetPasswordVm model)
        {
            return await this._apiService.GetRestService<IAccountApiDefinition>().PostChangePassword(ct, model);
        }

        /// <summary>
        /// Unlike the other calls, the result type here is ResponseGeneric rather than
        /// RespuestaGenerica, as the client API definition returns it.
        /// </summary>
        public async Task<OperationResult<ResponseGeneric>> RequestPasswordResetAsync(CancellationToken ct, string userEmail)
        {
            return await this._apiService.GetRestService<IClientApiDefinition>().RequestPasswordReset(ct, userEmail);
        }

        /// <summary>
        /// The operation request wrapping the string is forwarded unchanged to the client API's
        /// delete endpoint.
        /// </summary>
        public async Task<OperationResult<RespuestaGenerica>> DeleteClientAsync(CancellationToken ct, OperationRequest<string> operationRequest)
        {
            return await this._apiService.GetRestService<IClientApiDefinition>().DeleteClient(ct, operationRequest);
        }


    }
}
