/*
 * These tests check three shared helpers: FindIndex over an ObservableCollection with an optional
 * start and count, reading an eleven-digit CUIL from JSON into LoginDTO, and SetNullableInt32
 * writing text into an int column of a SqlDataRecord.
 */
using System.Collections.ObjectModel;
using System.Data;
using System.Text.Json;
using BRILATIA.Framework.Data.Dapper.Extensions;
using Microsoft.Data.SqlClient.Server;
using RennoVik.Core.Entities.DTOs;
using RennoVik.Core.Entities.Extensions;
using Xunit;

namespace Framework.Tests
{
    public class SlipsTests
    {
        /// <summary>
        /// On "abcdef": (3,2,'d') searches indexes 3–4 and finds 3; (4,10,'f') reaches past the end
        /// without throwing and finds 5; (1,1,'c') looks only at 'b', giving -1.
        /// </summary>
        [Theory]
        [InlineData(0, 7, 'c', 2)]
        [InlineData(3, 2, 'd', 3)]
        [InlineData(3, 2, 'f', -1)]
        [InlineData(4, 10, 'f', 5)]
        [InlineData(1, 1, 'c', -1)]
        public void FindIndex_busca_count_elementos_desde_startIndex(int start, int count, char wanted, int expected)
        {
            var items = new ObservableCollection<char>("abcdef");

            Assert.Equal(expected, items.FindIndex(start, count, c => c == wanted));
        }

        [Fact]
        public void FindIndex_desde_startIndex_llega_al_final()
        {
            var items = new ObservableCollection<char>("abcdef");

            Assert.Equal(5, items.FindIndex(2, c => c == 'f'));
            Assert.Equal(0, items.FindIndex(c => c == 'a'));
        }

        [Fact]
        public void LoginDTO_lleva_un_CUIL_de_once_digitos()
        {
            // 20123456789 is above Int32.MaxValue, so Cuil needs a type wider than int.
            var login = JsonSerializer.Deserialize<LoginDTO>("{\"Cuil\":20123456789,\"Password\":\"Clave123\"}");

            Assert.Equal(20123456789, login.Cuil);
        }

        [Theory]
        [InlineData("42", 42)]
        [InlineData("", null)]
        [InlineData(null, null)]
        public void SetNullableInt32_de_texto_escribe_un_int(string value, int? expected)
        {
            var record = new SqlDataRecord(new SqlMetaData("Id", SqlDbType.Int));

            record.SetNullableInt32(0, value);

            Assert.Equal(expected, record.IsDBNull(0) ? null : record.GetInt32(0));
        }
    }
}
