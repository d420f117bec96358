/*
 * Checks the text helpers. They split a dashed invoice identifier into type, prefix and number,
 * split a list by whichever separator it uses, clean neighborhood and zone codes for display, and
 * capitalize a first letter.
 */
using System;
using RennoVik.Core.Entities.Formaters;
using RennoVik.Core.Entities.Parsers;
using RennoVik.Core.Entities.Util;
using Xunit;

namespace Framework.Tests
{
    public class ParsersAndFormattersTests
    {
        [Fact]
        public void InvoiceParser_separa_tipo_prefijo_y_numero()
        {
            var invoice = InvoiceParser.Parse("FA-0012-00034567");

            Assert.Equal(("FA", "0012", "00034567"), (invoice.InvoiceType, invoice.InvoicePrefix, invoice.InvoiceNumber));
        }

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("FA-0012")]
        [InlineData("FA-0012-00034567-9")]
        public void InvoiceParser_formato_invalido_da_null(string text)
        {
            // Any input without exactly three dash-separated parts yields null instead of
            // throwing.
            Assert.Null(InvoiceParser.Parse(text));
        }

        [Theory]
        [InlineData("FA-012-00034567", "InvoicePrefix is invalid")]
        [InlineData("FA-0012-1234", "InvoiceNumber is invalid")]
        public void InvoiceParser_prefijo_o_numero_de_largo_erroneo_lanza(string text, string message)
        {
            // Three parts with a prefix or number of the wrong length throw instead. The valid
            // sample has a 4-character prefix and an 8-character number.
            Assert.Equal(message, Assert.Throws<ArgumentException>(() => InvoiceParser.Parse(text)).Message);
        }

        /// <summary>
        /// Each case uses one separator: semicolons, commas or line breaks. When semicolons are
        /// present a comma stays inside an item, as in the second result of the first case. Items
        /// are trimmed, empty ones are dropped, and repeats are removed, keeping the first.
        /// </summary>
        [Theory]
        [InlineData("a@x.com; b@x.com , c ;a@x.com;;", new[] { "a@x.com", "b@x.com , c" })]
        [InlineData("a, b,,a", new[] { "a", "b" })]
        [InlineData("a\r\n b \r\n\r\n", new[] { "a", "b" })]
        public void ListStringParser_elige_separador_recorta_y_quita_repetidos(string text, string[] expected)
        {
            Assert.Equal(expected, ListStringParser.Parse(text));
        }

        [Theory]
        [InlineData("12_VILLA_DEL_PARQUE", "VILLA DEL PARQUE")]
        [InlineData("CENTRO", "CENTRO")]
        [InlineData("_SUR_", "SUR")]
        [InlineData(null, "")]
        public void NeighborhoodFormater_quita_el_codigo_y_los_guiones_bajos(string text, string expected)
        {
            // A leading numeric code and its underscore are dropped, the remaining underscores
            // become spaces, edge underscores vanish, and null gives an empty string.
            Assert.Equal(expected, NeighborhoodFormater.DescriptionFormat(text));
        }

        [Theory]
        [InlineData("ZONA_NORTE_", "ZONA NORTE")]
        [InlineData("", "")]
        public void ZoneFormater_cambia_guiones_bajos_por_espacios(string text, string expected)
        {
            Assert.Equal(expected, ZoneFormater.DescríptionFormat(text));
        }

        [Theory]
        [InlineData("agua", "Agua")]
        [InlineData("a", "A")]
        [InlineData("", "")]
        [InlineData(null, null)]
        public void PrimeraLetraMayuscula(string text, string expected)
        {
            Assert.Equal(expected, StringUtil.PrimeraLetraMayuscula(text));
        }
    }
}
