/*
 * Parses invoice strings of the form type-prefix-number. A wrong shape returns null and wrong
 * segment lengths throw; only lengths are checked, not the characters.
 */
using System;

namespace RennoVik.Core.Entities.Parsers
{
    public static class InvoiceParser
    {
        private const char DASH_CHAR = '-';

        public static Invoice Parse(string invoice)
        {
            if (string.IsNullOrEmpty(invoice))
            {
                return null;
            }

            // Any dash count other than two gives null. "A-0001-00001234" yields type "A", prefix
            // "0001" and number "00001234". "A-01-00001234" throws on the prefix, and
            // "A-0001-1234" throws on the number, which needs at least five characters.
            string[] invoiceParsed = invoice.Split(DASH_CHAR);

            // Formato inválido:
            if (invoiceParsed.Length != 3)
            {
                return null;
            }

            if (invoiceParsed[1].Length != 4)
            {
                throw new ArgumentException("InvoicePrefix is invalid");
            }

            if (invoiceParsed[2].Length <= 4)
            {
                throw new ArgumentException("InvoiceNumber is invalid");
            }

            return new Invoice
            {
                InvoiceType = invoiceParsed[0],
                InvoicePrefix = invoiceParsed[1],
                InvoiceNumber = invoiceParsed[2],
            };
        }
    }
}
