/*
 * Checks two shared library pieces. An OperationResult built from a single message counts as a
 * failure and carries that message. StringToInt32JsonConverter, once added to
 * JsonSerializerOptions, lets an int property be read from either a JSON number or a numeric
 * string and rejects other text.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using BRILATIA.Framework.Json.Converters;
using BRILATIA.Framework.Libreria.Comun;
using Welreno.Api.Client.Entities;
using Xunit;

namespace Framework.Tests
{
    public class LibreriaTests
    {
        [Fact]
        public void OperationResult_con_mensaje_es_un_fallo_que_lleva_el_mensaje()
        {
            var result = new OperationResult<RespuestaGenerica>("sin conexión");

            Assert.False(result.IsSuccess);
            Assert.Equal(new List<string> { "sin conexión" }, result.Messages);
        }

        /// <summary>
        /// Both inline cases give the same key, once quoted and once bare, and both must produce 42
        /// with the sibling string property still read normally.
        /// </summary>
        [Theory]
        [InlineData("[{\"articuloId\":\"42\",\"titulo\":\"Corte\"}]")]
        [InlineData("[{\"articuloId\":42,\"titulo\":\"Corte\"}]")]
        public void StringToInt32JsonConverter_lee_numero_o_texto_numerico(string json)
        {
            var options = new JsonSerializerOptions { Converters = { new StringToInt32JsonConverter() } };

            var article = JsonSerializer.Deserialize<List<Article>>(json, options)[0];

            Assert.Equal(42, article.ArticleId);
            Assert.Equal("Corte", article.Title);
        }

        [Fact]
        public void StringToInt32JsonConverter_rechaza_texto_no_numerico()
        {
            var options = new JsonSerializerOptions { Converters = { new StringToInt32JsonConverter() } };

            // A quoted value that is not a number comes out as FormatException, not JsonException.
            Assert.Throws<FormatException>(() => JsonSerializer.Deserialize<Article>("{\"articuloId\":\"x1\"}", options));
        }
    }
}
