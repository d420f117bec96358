/*
 * Shop cart line built from a database row (ShopCartItemDb) whose Spanish-named fields are mapped
 * one by one to English properties. The display strings are derived on each read: the due date as
 * dd/MM/yyyy, the invoice as type-prefix-number, the unit with its alias, and the balance as es-AR
 * currency.
 */
using System;
using System.Globalization;
using RennoVik.Core.Entities.Interfaces;

namespace RennoVik.Core.Entities 
{
    public class ShopCartItem : IInvoiceData, IInvoiceDataWithBalance
    {
        private const string FORMAT_CURRENCY = "C";
        private const string CULTURE_NAME_ES_AR = "es-AR";
        private const string DATE_FORMAT_DDMMYYYY = "dd/MM/yyyy";
        public DateTime DueDate { get; set; }
        public decimal Balance { get; set; }
        public string InvoiceNumber { get; set; }
        public string InvoiceType { get; set; }
        public string InvoicePrefix { get; set; }
        public string Unit { get; set; }
        public string UnitAlias { get; set; }
        public ShopCartItem() { }
        /// <summary>
        /// Copies every column of the row except TransaccionId.
        /// </summary>
        public ShopCartItem(ShopCartItemDb shopCartItemDb)
        {
            DueDate = shopCartItemDb.Vencimiento;
            Balance = shopCartItemDb.Saldo;
            InvoiceType = shopCartItemDb.TipoComprobante;
            InvoicePrefix = shopCartItemDb.PrefijoComprobante;
            InvoiceNumber = shopCartItemDb.NumeroComprobante;
            Unit = shopCartItemDb.Unidad;
            UnitAlias = shopCartItemDb.UnidadAlias;
        }
        /// <summary>
        /// DueDate is a non-nullable DateTime and formatting it returns a string, so the ??
        /// fallback to an empty string is never used.
        /// </summary>
        public string DueDateFormated => DueDate.ToString(DATE_FORMAT_DDMMYYYY) ?? "";
        public string InvoiceFormatted => $"{InvoiceType}-{InvoicePrefix}-{InvoiceNumber}";
        public string UnitFormatted
        {
            get
            {
                // With alias Casa and unit 123 this gives Casa (123), while a null or empty alias
                // gives the bare unit.
                if (!string.IsNullOrEmpty(UnitAlias))
                {
                    return $"{UnitAlias} ({Unit})";
                }
                return Unit;
            }
        }
        /// <summary>
        /// Creates a new es-AR CultureInfo on each read.
        /// </summary>
        public string BalanceFormatted => Balance.ToString(FORMAT_CURRENCY, new CultureInfo(CULTURE_NAME_ES_AR));
    }
}
