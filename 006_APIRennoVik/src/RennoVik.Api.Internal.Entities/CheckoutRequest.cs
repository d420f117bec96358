/*
 * Builds the JSON body for a checkout: a payer email, an origin label and a list of invoice lines,
 * each with type, prefix, number and the amount to pay. The constructor fixes the email and origin
 * and starts an empty list. The AddInvoice overloads then append lines and return the same
 * request, so calls can be chained. CheckoutRequestInvoice turns each input shape into one line.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using RennoVik.Api.Internal.Entities.Enums;
using RennoVik.Api.Internal.Entities.Interfaces;

namespace RennoVik.Api.Internal.Entities
{
    public class CheckoutRequest
    {
        [JsonPropertyName("email")]
        public string Email { get; set; }

        [JsonPropertyName("comprobantes")]
        public List<CheckoutRequestInvoice> Invoices { get; set; }

        /// <summary>
        /// Holds the enum member's name, not its number, because the constructor stores the value's
        /// ToString().
        /// </summary>
        [JsonPropertyName("valor")]
        public string PayoutOrigin { get; set; }

        public CheckoutRequest(string email, PayoutOriginEnum payoutOriginEnum)
        {
            Email = email;
            PayoutOrigin = payoutOriginEnum.ToString();
            Invoices = new List<CheckoutRequestInvoice>();
        }

        /// <summary>
        /// Lines are appended in call order and never merged, so adding the same invoice twice
        /// sends two lines.
        /// </summary>
        public CheckoutRequest AddInvoice(string invoiceType, string invoicePrefix, string invoiceNumber, decimal balance)
        {
            Invoices.Add(new CheckoutRequestInvoice(invoiceType, invoicePrefix, invoiceNumber, balance));

            return this;
        }

        /// <summary>
        /// The identifiers come from invoiceData while the amount comes from the caller, so the
        /// caller chooses the amount sent.
        /// </summary>
        public CheckoutRequest AddInvoice(IInvoiceData invoiceData, decimal balance)
        {
            Invoices.Add(new CheckoutRequestInvoice(invoiceData, balance));

            return this;
        }

        public CheckoutRequest AddInvoice(IInvoiceDataWithBalance invoiceDataWithBalance)
        {
            Invoices.Add(new CheckoutRequestInvoice(invoiceDataWithBalance));

            return this;
        }

        /// <summary>
        /// Appends one line per element in list order; an empty list adds nothing, and a null list
        /// throws when the foreach starts.
        /// </summary>
        public CheckoutRequest AddInvoice(List<IInvoiceDataWithBalance> invoicesDataWithBalance)
        {
            foreach (IInvoiceDataWithBalance invoiceDataWithBalance in invoicesDataWithBalance)
            {
                Invoices.Add(new CheckoutRequestInvoice(invoiceDataWithBalance));
            }

            return this;
        }
    }

    public class CheckoutRequestInvoice
    {
        [JsonPropertyName("tpo_com")]
        public string tpo_com { get; set; }

        [JsonPropertyName("pre_com")]
        public string pre_com { get; set; }

        [JsonPropertyName("num_com")]
        public string num_com { get; set; }

        [JsonPropertyName("importe")]
        public decimal importe { get; set; }

        /// <summary>
        /// This public parameterless constructor lets System.Text.Json create instances when
        /// reading this type.
        /// </summary>
        public CheckoutRequestInvoice()
        { }

        public CheckoutRequestInvoice(string invoiceType, string invoicePrefix, string invoiceNumber, decimal balance)
        {
            tpo_com = invoiceType;
            pre_com = invoicePrefix;
            num_com = invoiceNumber;
            importe = balance;
        }

        public CheckoutRequestInvoice(IInvoiceData invoice, decimal balance)
        {
            tpo_com = invoice.InvoiceType;
            pre_com = invoice.InvoicePrefix;
            num_com = invoice.InvoiceNumber;
            importe = balance;
        }

        public CheckoutRequestInvoice(IInvoiceDataWithBalance invoice)
        {
            tpo_com = invoice.InvoiceType;
            pre_com = invoice.InvoicePrefix;
            num_com = invoice.InvoiceNumber;
            importe = invoice.Balance;
        }
    }
}
