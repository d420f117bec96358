/*
 * Pins down how the mapping layer turns raw service rows into domain values: invoice balances and
 * due dates parsed from text, invoices split by due date, platform and operating-system enums
 * combined, claim codes matched, display strings, and a converter that refuses an incomplete
 * credit card. Each test builds its input inline and calls a static mapper or extension directly,
 * so the tests share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using RennoVik.Api.Internal.Entities;
using RennoVik.Api.Internal.Entities.Builders;
using RennoVik.Api.Internal.Entities.Enums;
using RennoVik.Core.Entities;
using RennoVik.Core.Entities.Converters;
using RennoVik.Core.Entities.Enums;
using RennoVik.Core.Entities.Mappers;
using Xunit;

namespace Framework.Tests
{
    public class MappersTests
    {
        [Fact]
        public void InvoiceMapper_lee_saldo_en_es_AR_y_fecha_dd_MM_yyyy()
        {
            var invoice = InvoiceMapper.DebtStatusInvoiceToInvoice(new DebtStatusInvoice
            {
                Balance = "1.234,56", DueDate1 = "05/03/2024", IsAllowedCharge = "S",
                InvoiceType = "FA", InvoicePrefix = "0012", InvoiceNumber = "00034567"
            });

            Assert.Equal(1234.56m, invoice.Balance);
            // The formatted balance adds a currency sign in front and keeps the same dot and comma
            // grouping as the input.
            Assert.Equal("$1.234,56", invoice.BalanceFormatted);
            Assert.Equal(new DateTime(2024, 3, 5), invoice.DueDate);
            Assert.Equal("05/03/2024", invoice.DueDateFormated);
            Assert.True(invoice.IsAllowedCharge);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        public void InvoiceMapper_sin_vencimiento_ni_saldo(string balance)
        {
            // A null or empty balance formats as zero, a missing due date as a placeholder, and a
            // lowercase negative flag as false.
            var invoice = InvoiceMapper.DebtStatusInvoiceToInvoice(new DebtStatusInvoice { Balance = balance, IsAllowedCharge = "n" });

            Assert.Equal("S/D", invoice.DueDateFormated);
            Assert.Equal("$0", invoice.BalanceFormatted);
            Assert.False(invoice.IsAllowedCharge);
        }

        [Fact]
        public void InvoiceMapper_separa_a_pagar_y_adeudadas_ordenadas_por_vencimiento_descendente()
        {
            // Due dates are built relative to today, so the split does not depend on when the test
            // runs.
            string Day(int days) => DateTime.Today.AddDays(days).ToString("dd/MM/yyyy");
            // Each row's invoice number is its day offset, so the assertions read back which
            // offsets landed in each list.
            var rows = new[] { -40, 20, -10, 50 }
                .Select(d => new DebtStatusInvoice { Balance = "1", DueDate1 = Day(d), InvoiceNumber = d.ToString() })
                .ToList();

            // Future offsets (+20, +50) go to pay and past ones (-10, -40) to owed, and in each
            // list the later due date comes first.
            Assert.Equal(new[] { "50", "20" }, InvoiceMapper.DebtStatusInvoiceToInvoicesToPay(rows).Select(i => i.InvoiceNumber));
            Assert.Equal(new[] { "-10", "-40" }, InvoiceMapper.DebtStatusInvoiceToOwedInvoices(rows).Select(i => i.InvoiceNumber));
        }

        [Theory]
        [InlineData(OperatingSystemEnum.WEB, PlatformOperatingSystemEnum.APP_WEB)]
        [InlineData(OperatingSystemEnum.ANDROID, PlatformOperatingSystemEnum.APP_ANDROID)]
        [InlineData(OperatingSystemEnum.IOS, PlatformOperatingSystemEnum.APP_IOS)]
        public void PlatformOperatingSystemEnumMapper_por_sistema_operativo(OperatingSystemEnum os, PlatformOperatingSystemEnum expected)
        {
            Assert.Equal(expected, PlatformOperatingSystemEnumMapper.Parse(PlatformEnum.APP, os));
        }

        [Fact]
        public void PlatformOperatingSystemEnumMapper_sistema_desconocido_lanza()
        {
            // An operating system value with no matching case, cast from 99, must raise
            // ArgumentException instead of mapping to something.
            Assert.Throws<ArgumentException>(() => PlatformOperatingSystemEnumMapper.Parse(PlatformEnum.APP, (OperatingSystemEnum)99));
        }

        [Theory]
        [InlineData("tea", ClaimTypeEnum.TEA_AGUAS)]
        [InlineData("TEC", ClaimTypeEnum.TEC_CLOACA)]
        [InlineData("Adm", ClaimTypeEnum.ADM)]
        [InlineData("XYZ", ClaimTypeEnum.DEFAULT)]
        public void ClaimTypeBuilder_por_codigo(string code, ClaimTypeEnum expected)
        {
            // Codes match whatever their case, and an unknown code maps to DEFAULT instead of
            // throwing.
            Assert.Equal(expected, code.ToClaimTypeEnum());
        }

        [Fact]
        public void ClaimTypeBuilder_codigo_vacio_lanza()
        {
            Assert.Throws<ArgumentException>(() => "".ToClaimTypeEnum());
        }

        [Fact]
        public void Consumo_y_pago_formatean_periodo_importe_y_fechas()
        {
            // A month/year period becomes the first day of that month.
            Assert.Equal(new DateTime(2023, 11, 1), new Consumption { Period = "11/2023" }.PeriodDatetime);

            var payment = new PaymentResponse { HistoricValue = 1234.5, DueDate = new DateTime(2024, 1, 9), InvoiceIdentifier = "FA-0012-00034567" };

            // Contains, not Equal, because only the grouped digits with two decimals are pinned
            // and any prefix is left open.
            Assert.Contains("1.234,50", payment.HistoricValuelFormatted);
            Assert.Equal("09/01/2024", payment.DueDateFormated);
            Assert.Equal(string.Empty, payment.LastPaymentFormated);
        }

        [Theory]
        [InlineData("CreditCardNumber")]
        [InlineData("Surname")]
        [InlineData("Name")]
        [InlineData("DocumentNumber")]
        [InlineData("AreaCode")]
        [InlineData("PhoneNumber")]
        public void CreditCardRequiredPropertyConverter_exige_cada_dato(string missing)
        {
            // The complete six-field set must first deserialize successfully before one key is
            // removed, so the failure below is caused only by that key.
            var fields = new Dictionary<string, string>
            {
                ["CreditCardNumber"] = "4111", ["Surname"] = "Paz", ["Name"] = "Ana",
                ["DocumentNumber"] = "30111222", ["AreaCode"] = "351", ["PhoneNumber"] = "4445566"
            };
            var options = new JsonSerializerOptions { Converters = { new CreditCardRequiredPropertyConverter() } };

            Assert.Equal("Ana", JsonSerializer.Deserialize<CreditCard>(JsonSerializer.Serialize(fields), options).Name);

            fields.Remove(missing);
            var ex = Assert.Throws<JsonException>(() => JsonSerializer.Deserialize<CreditCard>(JsonSerializer.Serialize(fields), options));
            Assert.Equal($"Required {missing} property", ex.Message);
        }
    }
}
