/*
 * Turns a pasted list into distinct trimmed strings. It uses one separator per input: a semicolon
 * if one is present, else a comma, else CRLF.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RennoVik.Core.Entities.Parsers
{
    public static class ListStringParser
    {
        const string COMA = ",";
        const string PUNTOYCOMA = ";";
        const string CRLF = "\r\n";

        public static List<string> Parse(string cadena)
        {
            // cadena must not be null, because the separator check calls Contains on it.
            string separador = ObtenerSeparador(cadena);
            var listString = Parsear(cadena, separador);
            return listString;
        }

        private static string ObtenerSeparador(string cadena)
        {
            if (cadena.Contains(PUNTOYCOMA))
            {
                return PUNTOYCOMA;
            }

            if (cadena.Contains(COMA))
            {
                return COMA;
            }

            return CRLF;
        }

        public static List<string> Parsear(string cadena, string separador)
        {
            // Only one separator is applied, so "a;b,c" gives "a" and "b,c". Blank entries are
            // dropped and repeats removed, so " x , ,x" gives just "x".
            return cadena.Split(separador, StringSplitOptions.None).ToList()
                .Select(s => s.Trim())
                .Where(s => !string.IsNullOrWhiteSpace(s))
                .Distinct()
                .ToList();
        }
    }
}
