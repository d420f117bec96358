// Stand-in for the utility's RennoVik API: the invoice files it serves, drawn from the invoice itself
// (a one-page PDF with its data, a PNG with a bar for its amount), sent as attachments with a filename.
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace RennoVik.Api
{
    public static class Archivos
    {
        public static IResult Pdf(Unidad u, Factura f)
        {
            var lineas = new[]
            {
                "RennoVik - Servicio de agua y cloacas",
                $"Factura {f.InvoiceFormatted}  Periodo {f.Periodo}",
                $"Unidad {u.Numero} - {u.Direccion}",
                $"Titular {u.Titular}",
                $"Vencimiento {f.DueDate:dd/MM/yyyy}",
                $"Importe {RutasUnidades.Pesos(f.Importe)}  Saldo {RutasUnidades.Pesos(f.Balance)}"
            };
            var texto = "BT /F1 12 Tf 50 780 Td 18 TL " + string.Concat(lineas.Select(l =>
                "(" + l.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)").Replace('\u00a0', ' ') + ") ' ")) + "ET";
            var objetos = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                $"<< /Length {Latin1(texto).Length} >>\nstream\n{texto}\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var posiciones = new List<int>();
            for (var i = 0; i < objetos.Length; i++)
            {
                posiciones.Add(Latin1(pdf.ToString()).Length);
                pdf.Append($"{i + 1} 0 obj\n{objetos[i]}\nendobj\n");
            }
            var xref = Latin1(pdf.ToString()).Length;
            pdf.Append($"xref\n0 {objetos.Length + 1}\n0000000000 65535 f \n");
            posiciones.ForEach(p => pdf.Append($"{p:D10} 00000 n \n"));
            pdf.Append($"trailer\n<< /Size {objetos.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return Results.File(Latin1(pdf.ToString()), "application/pdf", $"factura_{f.InvoiceFormatted}.pdf");
        }

        // 320x120: franja azul arriba y una barra tan larga como el importe (hasta $ 50.000)
        public static IResult Png(Unidad u, Factura f)
        {
            const int ancho = 320, alto = 120;
            var largo = (int)Math.Min(ancho - 20, (double)f.Importe / 50000 * (ancho - 20));
            var filas = new MemoryStream();
            for (var y = 0; y < alto; y++)
            {
                filas.WriteByte(0);
                for (var x = 0; x < ancho; x++)
                {
                    var color = y < 24 ? new byte[] { 0, 90, 170 }
                        : y >= 60 && y < 90 && x >= 10 && x < 10 + largo ? new byte[] { 0, 160, 220 }
                        : new byte[] { 255, 255, 255 };
                    filas.Write(color);
                }
            }
            var datos = new MemoryStream();
            using (var z = new ZLibStream(datos, CompressionLevel.Optimal, true)) filas.WriteTo(z);

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var cabecera = new byte[13];
            Entero(cabecera, 0, ancho);
            Entero(cabecera, 4, alto);
            cabecera[8] = 8; cabecera[9] = 2;
            Bloque(png, "IHDR", cabecera);
            Bloque(png, "tEXt", Latin1($"Comment\0Factura {f.InvoiceFormatted} unidad {u.Numero}"));
            Bloque(png, "IDAT", datos.ToArray());
            Bloque(png, "IEND", Array.Empty<byte>());
            return Results.File(png.ToArray(), "image/png", $"factura_{f.InvoiceFormatted}.png");
        }

        private static byte[] Latin1(string s) => Encoding.Latin1.GetBytes(s);

        private static void Entero(byte[] b, int i, int v)
        {
            b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v;
        }

        private static void Bloque(Stream s, string tipo, byte[] datos)
        {
            var largo = new byte[4];
            Entero(largo, 0, datos.Length);
            s.Write(largo);
            var cuerpo = Encoding.ASCII.GetBytes(tipo).Concat(datos).ToArray();
            s.Write(cuerpo);
            var crc = new byte[4];
            Entero(crc, 0, (int)Crc32(cuerpo));
            s.Write(crc);
        }

        private static uint Crc32(byte[] datos)
        {
            var crc = 0xFFFFFFFFu;
            foreach (var b in datos)
            {
                crc ^= b;
                for (var k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }
    }
}
