/*
 * Prepares a public claim by turning each image's raw base64 into a JPEG data URI. It then copies
 * the claim's fields into a PublicClaimRequestModel and posts it through the claim repository. The
 * Imagenes list is changed in place and shared by reference with the request, so the caller's
 * model also ends up holding the prefixed strings. Cancellation yields null, and other exceptions
 * become a result built from their message.
 */
using RennoVik.App.Data.Account.Interfaces;
using RennoVik.App.Data.Claim.Interfaces;
using RennoVik.App.Domain.Claims;
using BRILATIA.Framework.Libreria.Comun;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.UseCases.Claim
{
    public class PostAddPublicClaim
    {
        private IClaimRepository _claimRepository;
        private IAccountRepository _accountRepository;

        public PostAddPublicClaim(IClaimRepository claimRepository, IAccountRepository accountRepository)
        {
            _claimRepository = claimRepository;
            _accountRepository = accountRepository;
        }

        public async Task<OperationResult<ClaimResponseModel>> Invoke(CancellationToken ct, PublicClaimFormalityModel publicClaim)
        {
            try
            {
                // Se le agrega el header a las imagenes para poder mostrarlas con un <img>
                foreach (ImagenBase64Model item in publicClaim.Imagenes)
                {
                    // Invoking twice on the same model prefixes the strings twice; for example,
                    // abc becomes data:image/jpeg;base64,data:image/jpeg;base64,abc.
                    item.ImageBase64 = $"data:image/jpeg;base64,{item.ImageBase64}";
                }

                PublicClaimRequestModel publicClaimRequest = new PublicClaimRequestModel
                {
                    Motivo = publicClaim.Motive,
                    Latitud = publicClaim.Latitud,
                    Longitud = publicClaim.Longitud,
                    Comentarios = publicClaim.Comentarios,
                    Imagenes = publicClaim.Imagenes
                };

                return await _claimRepository.PostAddPublicClaimAsync(ct, publicClaimRequest);
            }
            catch (TaskCanceledException)
            {
                return null;
            }
            catch (Exception ex)
            {
                return new OperationResult<ClaimResponseModel>(ex.Message);
            }
        }
    }
}
