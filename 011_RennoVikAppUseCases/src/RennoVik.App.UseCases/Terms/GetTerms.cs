/*
 * Returns the terms text from the terms repository, or string.Empty when anything goes wrong.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RennoVik.App.Data.Terms.Interfaces;

namespace RennoVik.App.UseCases.Terms
{
    public class GetTerms
    {
        #region Attributes 

        private ITermsRepository _termsRepository;
        #endregion

        #region Constructors

        public GetTerms(ITermsRepository termsRepository)
        {
            _termsRepository = termsRepository;
        }

        #endregion

        #region Actions

        public async Task<string> Invoke(CancellationToken ct)
        {
            // One general catch also covers cancellation, so a cancelled request and a failed one
            // both return an empty string, and nothing is logged.
            try
            {
                return await _termsRepository.GetTermsAsync(ct);
            }
            catch (Exception)
            {                
                return string.Empty;
            }
        }

        #endregion
    }
}
