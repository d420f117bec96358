/*
 * Implements the unit interface as a Refit client. It covers debt data, consumption and payment
 * history, payment methods, alias updates, unit association and disassociation, owner lists, and
 * single-unit lookup. Every body puts the CancellationToken first and one argument second in an
 * object array, then resolves the request function from IRequestBuilder by name and exact
 * parameter types. That function runs on Client and its result is cast to the declared
 * OperationResult task. The unit argument's type varies between calls (string, long, Unit, or an
 * OperationRequest wrapper), and that type is part of each lookup key.
 */
namespace Refit.Implementation
{
    using System;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading;
    using System.Threading.Tasks;
    using global::RennoVik.App.Domain.Invoice;
    using global::RennoVik.App.Domain.MyUnits;
    using global::RennoVik.Core.Entities;
    using global::BRILATIA.Framework.Libreria.Comun;

    partial class Generated
    {
    /// <inheritdoc />
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::RennoVik.App.ServicesRefitInternalGenerated.Preserve]
    [global::System.Reflection.Obfuscation(Exclude=true)]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    partial class RennoVikAppServicesApiDefinitionsIUnitApiDefinition : global::RennoVik.App.Services.ApiDefinitions.IUnitApiDefinition
    {
        /// <summary>
        /// This builder is shared by all twelve operations. Many of them take (CancellationToken,
        /// string), so for those the name string is the only part of the key that tells them apart.
        /// </summary>
        private readonly IRequestBuilder requestBuilder;

        /// <inheritdoc />
        public HttpClient Client { get; }

        /// <inheritdoc />
        public RennoVikAppServicesApiDefinitionsIUnitApiDefinition(HttpClient client, IRequestBuilder requestBuilder)
        {
            // Only stores its arguments; every unit request goes out through this one HttpClient.
            Client = client;
            this.requestBuilder = requestBuilder;
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<DebtHeader>> GetDebtHeader(CancellationToken ct, string unit)
        {
            // The unit is passed as a string at index 1; the debt header comes back wrapped in
            // OperationResult.
            var arguments = new object[] { ct, unit };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<DebtHeader>>)requestBuilder.BuildRestResultFuncForMethod("GetDebtHeader", new Type[] { typeof(CancellationToken), typeof(string) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.App.Domain.Invoice.DebtBalanceResponseModel>> PostGenerateDebtBalance(CancellationToken ct, string unit)
        {
            // Same argument layout as GetDebtHeader; it resolves separately because of the
            // PostGenerateDebtBalance name, and it returns a balance response model.
            var arguments = new object[] { ct, unit };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.App.Domain.Invoice.DebtBalanceResponseModel>>)requestBuilder.BuildRestResultFuncForMethod("PostGenerateDebtBalance", new Type[] { typeof(CancellationToken), typeof(string) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<System.Collections.Generic.List<RennoVik.App.Domain.MyUnits.ConsumptionModel>>> GetConsumption(CancellationToken ct, string unit)
        {
            // The unit string is at index 1; the consumption entries come back as a list inside
            // OperationResult, and the cast names that full generic type.
            var arguments = new object[] { ct, unit };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<System.Collections.Generic.List<RennoVik.App.Domain.MyUnits.ConsumptionModel>>>)requestBuilder.BuildRestResultFuncForMethod("GetConsumption", new Type[] { typeof(CancellationToken), typeof(string) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>> PostAssociateToOnlineInvoice(CancellationToken ct, OperationRequest<System.Collections.Generic.List<string>> unit)
        {
            // The argument is an OperationRequest wrapping a list of strings. Its closed generic
            // type is part of the key, so OperationRequest<List<string>> has to match the
            // interface parameter exactly.
            var arguments = new object[] { ct, unit };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>>)requestBuilder.BuildRestResultFuncForMethod("PostAssociateToOnlineInvoice", new Type[] { typeof(CancellationToken), typeof(OperationRequest<System.Collections.Generic.List<string>>) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<bool>> AddCreditCard(CancellationToken ct, CreditCard creditCard)
        {
            // The card object is at index 1, and the call reports success as OperationResult of
            // bool.
            var arguments = new object[] { ct, creditCard };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<bool>>)requestBuilder.BuildRestResultFuncForMethod("AddCreditCard", new Type[] { typeof(CancellationToken), typeof(CreditCard) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<bool>> AddBankAccount(CancellationToken ct, BankAccount bankaccount)
        {
            // Same shape as AddCreditCard, but keyed on BankAccount, so each payment method has
            // its own request function.
            var arguments = new object[] { ct, bankaccount };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<bool>>)requestBuilder.BuildRestResultFuncForMethod("AddBankAccount", new Type[] { typeof(CancellationToken), typeof(BankAccount) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<Unit>> GetUnit(CancellationToken ct, long unit)
        {
            // This is the only call here that takes the unit as a long. A unit of 1001 is boxed as
            // Int64 at index 1, and typeof(long) must match the interface parameter, unlike the
            // string-typed unit in most other calls.
            var arguments = new object[] { ct, unit };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<Unit>>)requestBuilder.BuildRestResultFuncForMethod("GetUnit", new Type[] { typeof(CancellationToken), typeof(long) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>> PostUpdateAlias(CancellationToken ct, Unit unit)
        {
            // The whole Unit object is passed at index 1, and Unit is the type in the lookup key.
            var arguments = new object[] { ct, unit };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>>)requestBuilder.BuildRestResultFuncForMethod("PostUpdateAlias", new Type[] { typeof(CancellationToken), typeof(Unit) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>> DisassociateUnit(CancellationToken ct, OperationRequest<System.Collections.Generic.List<string>> unit)
        {
            // Takes the same OperationRequest<List<string>> type as PostAssociateToOnlineInvoice;
            // only the DisassociateUnit name gives it a separate key.
            var arguments = new object[] { ct, unit };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>>)requestBuilder.BuildRestResultFuncForMethod("DisassociateUnit", new Type[] { typeof(CancellationToken), typeof(OperationRequest<System.Collections.Generic.List<string>>) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>> AssociateUnit(CancellationToken ct, OperationRequest<UnitAssociation> unit)
        {
            // The argument is OperationRequest<UnitAssociation>, a different closed type from the
            // list-wrapping request that DisassociateUnit takes, so the two keys differ in their
            // types as well as their names.
            var arguments = new object[] { ct, unit };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>>)requestBuilder.BuildRestResultFuncForMethod("AssociateUnit", new Type[] { typeof(CancellationToken), typeof(OperationRequest<UnitAssociation>) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<System.Collections.Generic.List<string>>> GetRandomOwners(CancellationToken ct, string unit)
        {
            // The unit string is at index 1; the owners come back as a list of strings inside
            // OperationResult.
            var arguments = new object[] { ct, unit };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<System.Collections.Generic.List<string>>>)requestBuilder.BuildRestResultFuncForMethod("GetRandomOwners", new Type[] { typeof(CancellationToken), typeof(string) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<System.Collections.Generic.List<RennoVik.App.Domain.MyUnits.PaymentModel>>> GetPayments(CancellationToken ct, string unit)
        {
            // Same layout as GetConsumption, but it resolves separately by the GetPayments name
            // and returns a list of payment models.
            var arguments = new object[] { ct, unit };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<System.Collections.Generic.List<RennoVik.App.Domain.MyUnits.PaymentModel>>>)requestBuilder.BuildRestResultFuncForMethod("GetPayments", new Type[] { typeof(CancellationToken), typeof(string) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<DebtHeader>> global::RennoVik.App.Services.ApiDefinitions.IUnitApiDefinition.GetDebtHeader(CancellationToken ct, string unit)
        {
            // Explicit interface version of GetDebtHeader; interface callers reach this body, and
            // its key matches the public one.
            var arguments = new object[] { ct, unit };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<DebtHeader>>)requestBuilder.BuildRestResultFuncForMethod("GetDebtHeader", new Type[] { typeof(CancellationToken), typeof(string) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.App.Domain.Invoice.DebtBalanceResponseModel>> global::RennoVik.App.Services.ApiDefinitions.IUnitApiDefinition.PostGenerateDebtBalance(CancellationToken ct, string unit)
        {
            // Mirrors PostGenerateDebtBalance, keeping the unit string at index 1.
            var arguments = new object[] { ct, unit };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.App.Domain.Invoice.DebtBalanceResponseModel>>)requestBuilder.BuildRestResultFuncForMethod("PostGenerateDebtBalance", new Type[] { typeof(CancellationToken), typeof(string) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<System.Collections.Generic.List<RennoVik.App.Domain.MyUnits.ConsumptionModel>>> global::RennoVik.App.Services.ApiDefinitions.IUnitApiDefinition.GetConsumption(CancellationToken ct, string unit)
        {
            // Repeats the GetConsumption lookup, with the same list cast.
            var arguments = new object[] { ct, unit };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<System.Collections.Generic.List<RennoVik.App.Domain.MyUnits.ConsumptionModel>>>)requestBuilder.BuildRestResultFuncForMethod("GetConsumption", new Type[] { typeof(CancellationToken), typeof(string) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>> global::RennoVik.App.Services.ApiDefinitions.IUnitApiDefinition.PostAssociateToOnlineInvoice(CancellationToken ct, OperationRequest<System.Collections.Generic.List<string>> unit)
        {
            // Same closed generic key as the public PostAssociateToOnlineInvoice. A change to the
            // wrapper's type argument must be made in both bodies.
            var arguments = new object[] { ct, unit };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>>)requestBuilder.BuildRestResultFuncForMethod("PostAssociateToOnlineInvoice", new Type[] { typeof(CancellationToken), typeof(OperationRequest<System.Collections.Generic.List<string>>) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<bool>> global::RennoVik.App.Services.ApiDefinitions.IUnitApiDefinition.AddCreditCard(CancellationToken ct, CreditCard creditCard)
        {
            // Mirrors AddCreditCard for callers typed as the interface.
            var arguments = new object[] { ct, creditCard };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<bool>>)requestBuilder.BuildRestResultFuncForMethod("AddCreditCard", new Type[] { typeof(CancellationToken), typeof(CreditCard) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<bool>> global::RennoVik.App.Services.ApiDefinitions.IUnitApiDefinition.AddBankAccount(CancellationToken ct, BankAccount bankaccount)
        {
            // Repeats the AddBankAccount key, returning OperationResult of bool.
            var arguments = new object[] { ct, bankaccount };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<bool>>)requestBuilder.BuildRestResultFuncForMethod("AddBankAccount", new Type[] { typeof(CancellationToken), typeof(BankAccount) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<Unit>> global::RennoVik.App.Services.ApiDefinitions.IUnitApiDefinition.GetUnit(CancellationToken ct, long unit)
        {
            // Mirrors GetUnit, keeping the boxed long and typeof(long) paired.
            var arguments = new object[] { ct, unit };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<Unit>>)requestBuilder.BuildRestResultFuncForMethod("GetUnit", new Type[] { typeof(CancellationToken), typeof(long) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>> global::RennoVik.App.Services.ApiDefinitions.IUnitApiDefinition.PostUpdateAlias(CancellationToken ct, Unit unit)
        {
            // Same key as the public PostUpdateAlias, with the Unit object at index 1.
            var arguments = new object[] { ct, unit };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>>)requestBuilder.BuildRestResultFuncForMethod("PostUpdateAlias", new Type[] { typeof(CancellationToken), typeof(Unit) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>> global::RennoVik.App.Services.ApiDefinitions.IUnitApiDefinition.DisassociateUnit(CancellationToken ct, OperationRequest<System.Collections.Generic.List<string>> unit)
        {
            // Repeats the DisassociateUnit lookup with the list-wrapping request type.
            var arguments = new object[] { ct, unit };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>>)requestBuilder.BuildRestResultFuncForMethod("DisassociateUnit", new Type[] { typeof(CancellationToken), typeof(OperationRequest<System.Collections.Generic.List<string>>) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>> global::RennoVik.App.Services.ApiDefinitions.IUnitApiDefinition.AssociateUnit(CancellationToken ct, OperationRequest<UnitAssociation> unit)
        {
            // Mirrors AssociateUnit, including the OperationRequest<UnitAssociation> key.
            var arguments = new object[] { ct, unit };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<BRILATIA.Framework.Libreria.Comun.RespuestaGenerica>>)requestBuilder.BuildRestResultFuncForMethod("AssociateUnit", new Type[] { typeof(CancellationToken), typeof(OperationRequest<UnitAssociation>) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<System.Collections.Generic.List<string>>> global::RennoVik.App.Services.ApiDefinitions.IUnitApiDefinition.GetRandomOwners(CancellationToken ct, string unit)
        {
            // Same key as the public GetRandomOwners, so both entry points return the same list
            // result.
            var arguments = new object[] { ct, unit };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<System.Collections.Generic.List<string>>>)requestBuilder.BuildRestResultFuncForMethod("GetRandomOwners", new Type[] { typeof(CancellationToken), typeof(string) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<System.Collections.Generic.List<RennoVik.App.Domain.MyUnits.PaymentModel>>> global::RennoVik.App.Services.ApiDefinitions.IUnitApiDefinition.GetPayments(CancellationToken ct, string unit)
        {
            // Repeats the GetPayments lookup with the unit string at index 1.
            var arguments = new object[] { ct, unit };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<System.Collections.Generic.List<RennoVik.App.Domain.MyUnits.PaymentModel>>>)requestBuilder.BuildRestResultFuncForMethod("GetPayments", new Type[] { typeof(CancellationToken), typeof(string) })(Client, arguments));
        }
    }
    }
}
