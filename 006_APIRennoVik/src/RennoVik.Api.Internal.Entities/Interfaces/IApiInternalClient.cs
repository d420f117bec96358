/*
 * Declares the asynchronous operations of a client for an internal API: unit preferences, invoice
 * PDFs, debt status and balance, consumption, online-invoice association, checkout, campaigns,
 * owners, claims including public-road claims, payments and email-to-unit linking. Each call
 * returns a Task of its response type for callers to await, and ApiVersion is a settable property
 * exposed alongside them.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RennoVik.Api.Internal.Entities.Interfaces
{
    public interface IApiInternalClient
    {
        /// <summary>
        /// The explicit public modifier is allowed on interface members from C# 8; implementations
        /// must supply both accessors.
        /// </summary>
        public string ApiVersion { get; set; }
        Task<List<UnitPreference>> GetPreferencesAsync(string[] units);
        Task<FileResponse> GetInvoicePdfFileAsync(string prefix, string number, string type);
        Task<FileResponse> GetLastInvoicePdfFileAsync(string unit);
        Task<DebtStatus> GetDebtStatusAsync(string unit);
        Task<DebtBalanceResponse> PostGenerateDebtBalanceAsync(string unit);
        Task<List<Consumption>> GetConsumptionAsync(string unit);
        /// <summary>
        /// The Get and Post variants differ in shape: the Get takes one unit, the Post takes a list
        /// of units plus a channel value.
        /// </summary>
        Task<List<UnitPreference>> GetAssociateToOnlineInvoiceAsync(string unit, bool associate);
        Task<List<UnitPreference>> PostAssociateToOnlineInvoiceAsync(List<string> unit, string canal, bool associate);
        Task<CheckoutResponse> PostCheckoutAsync(CheckoutRequest checkoutRequest);
        Task<List<Campaign>> GetActiveCampaignsAsync();
        Task<OwnersResponse> GetRandomOwnersAsync(string unit);
        /// <summary>
        /// Unlike the string unit parameters elsewhere, units here are passed as numeric long
        /// values.
        /// </summary>
        Task<List<UnitDTO>> PostUnitListAsync(long[] units);
        Task<ClaimContainer> GetClaimsAsync(string unit);
        Task<ClaimAvailableResponse> GetClaimsAvailableAsync();
        Task<ClaimAvailableResponse> GetPublicClaimsAvailableAsync();
        Task<ClaimResponse> PostClaimAsync(ClaimRequest claimRequest);
        Task<List<PaymentResponse>> GetPaymentsAsync(string unit);
        Task<ClaimResponse> PostCreateClaimPublicRoadAsync(ClaimPublicRoadRequest claimPublicRoadRequest);
        Task<ClaimAvailableResponse> GetClaimTypePublicRoadAsync();
        Task<ClaimDetails> PostViewDetailsClaimPublicRoadAsync(ClaimPublicRoad claimPublicRoad);
        Task<ClaimListResponse> PostListClaimPublicRoadAsync(ClaimListRequest claimListRequest);
        Task<UnitPreferenceContainer> PostLinkingEmailWithUnitsAsync(LinkingUnitsRequest linkingUnits);
        Task<UnitPreferenceContainer> PostUnlinkingEmailWithUnitsAsync(LinkingUnitsRequest linkingUnits);
    }
}
