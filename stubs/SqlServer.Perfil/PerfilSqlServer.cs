// Stand-in for SQL Server running the perfil.* procedures of 007's schema (Datos/Scripts/perfil.sql):
// a TCP server on 127.0.0.1 speaking the part of TDS 7.4 that Microsoft.Data.SqlClient uses to connect
// without encryption (PRELOGIN, LOGIN7), to call those procedures (RPC) and to cancel (attention).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace SqlServer.Perfil
{
    public class PerfilSqlServer : IDisposable
    {
        // Tipos de paquete
        private const byte PaqueteBatchSql = 0x01;
        private const byte PaqueteRespuesta = 0x04;
        private const byte PaqueteRpc = 0x03;
        private const byte PaqueteAtencion = 0x06;
        private const byte PaqueteLogin7 = 0x10;
        private const byte PaquetePrelogin = 0x12;

        // Estado del paquete
        private const byte FinDeMensaje = 0x01;
        private const byte ResetConexion = 0x08;
        private const byte ResetConexionSinTransaccion = 0x10;

        private const string NombreServidor = "PERFIL";

        // SQL_Latin1_General_CP1_CI_AS
        private static readonly byte[] CollationPorDefecto = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private TcpListener _escucha;
        private CancellationTokenSource _cancelacion;

        public PerfilBaseDeDatos BaseDeDatos { get; } = new PerfilBaseDeDatos();

        /// <summary>
        /// Empieza a escuchar en 127.0.0.1 en el puerto dado (0 = uno libre) y devuelve el puerto tomado
        /// </summary>
        public int Start(int puerto = 0)
        {
            _cancelacion = new CancellationTokenSource();
            _escucha = new TcpListener(IPAddress.Loopback, puerto);
            _escucha.Start();
            _ = AceptarAsync(_cancelacion.Token);
            return ((IPEndPoint)_escucha.LocalEndpoint).Port;
        }

        public void Stop()
        {
            _cancelacion?.Cancel();
            _escucha?.Stop();
            _escucha = null;
        }

        public void Dispose() => Stop();

        private async Task AceptarAsync(CancellationToken cancelacion)
        {
            while (!cancelacion.IsCancellationRequested)
            {
                TcpClient cliente;
                try
                {
                    cliente = await _escucha.AcceptTcpClientAsync(cancelacion);
                }
                catch (Exception) when (cancelacion.IsCancellationRequested || _escucha is null)
                {
                    return;
                }
                _ = Task.Run(() => AtenderAsync(cliente, cancelacion));
            }
        }

        private async Task AtenderAsync(TcpClient cliente, CancellationToken cancelacion)
        {
            using (cliente)
            using (cancelacion.Register(() => cliente.Close()))
            {
                var flujo = cliente.GetStream();
                var sesion = new Sesion();
                try
                {
                    while (true)
                    {
                        var mensaje = await LeerMensajeAsync(flujo);
                        if (mensaje is null)
                            return;
                        var (tipo, estado, datos) = mensaje.Value;
                        var respuesta = new Escritor();
                        if ((estado & (ResetConexion | ResetConexionSinTransaccion)) != 0)
                            respuesta.EnvChangeBytes(18, new byte[0], new byte[0]);

                        switch (tipo)
                        {
                            case PaquetePrelogin:
                                // The client's PRELOGIN payload is not read, so the answer is the
                                // same fixed option set every time, whereas SQL Server answers
                                // according to what the client asks for, TLS included.
                                respuesta = Prelogin();
                                break;
                            case PaqueteLogin7:
                                Login(datos, sesion, respuesta);
                                break;
                            case PaqueteRpc:
                                Rpc(datos, respuesta);
                                break;
                            case PaqueteAtencion:
                                respuesta.Done(0xFD, 0x0020, 0, 0);
                                break;
                            default:
                                // Lotes SQL y pedidos de transacción que el cliente envía por su cuenta: nada que hacer
                                respuesta.Done(0xFD, 0x0000, 0, 0);
                                break;
                        }
                        await EnviarAsync(flujo, respuesta.ToArray(), sesion.TamanioPaquete);
                    }
                }
                catch (IOException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        private class Sesion
        {
            public int TamanioPaquete = 4096;
        }

        #region Paquetes

        private static async Task<(byte tipo, byte estado, byte[] datos)?> LeerMensajeAsync(Stream flujo)
        {
            var cabecera = new byte[8];
            var datos = new MemoryStream();
            byte tipo = 0, estado = 0;
            var primero = true;
            while (true)
            {
                if (!await LeerExactoAsync(flujo, cabecera))
                    return null;
                var largo = (cabecera[2] << 8) | cabecera[3];
                var cuerpo = new byte[largo - 8];
                if (!await LeerExactoAsync(flujo, cuerpo))
                    return null;
                if (primero)
                {
                    tipo = cabecera[0];
                    estado = cabecera[1];
                    primero = false;
                }
                datos.Write(cuerpo, 0, cuerpo.Length);
                if ((cabecera[1] & FinDeMensaje) != 0)
                    return (tipo, estado, datos.ToArray());
            }
        }

        private static async Task<bool> LeerExactoAsync(Stream flujo, byte[] destino)
        {
            var leidos = 0;
            while (leidos < destino.Length)
            {
                var n = await flujo.ReadAsync(destino, leidos, destino.Length - leidos);
                if (n == 0)
                    return false;
                leidos += n;
            }
            return true;
        }

        // Parte el mensaje en paquetes del tamaño acordado
        private static async Task EnviarAsync(Stream flujo, byte[] mensaje, int tamanioPaquete)
        {
            var porPaquete = tamanioPaquete - 8;
            var desde = 0;
            byte numero = 1;
            do
            {
                var n = Math.Min(porPaquete, mensaje.Length - desde);
                var ultimo = desde + n >= mensaje.Length;
                var paquete = new byte[n + 8];
                paquete[0] = PaqueteRespuesta;
                paquete[1] = ultimo ? FinDeMensaje : (byte)0;
                paquete[2] = (byte)((n + 8) >> 8);
                paquete[3] = (byte)(n + 8);
                // The SPID bytes of the header stay zero, whereas SQL Server puts the session's id
                // there.
                paquete[6] = numero++;
                Buffer.BlockCopy(mensaje, desde, paquete, 8, n);
                await flujo.WriteAsync(paquete, 0, paquete.Length);
                desde += n;
            } while (desde < mensaje.Length);
            await flujo.FlushAsync();
        }

        #endregion

        #region Inicio de sesión

        // Opciones: VERSION, ENCRYPTION = NOT_SUP, INSTOPT, MARS = off
        private static Escritor Prelogin()
        {
            var opciones = new List<(byte opcion, byte[] valor)>
            {
                (0x00, new byte[] { 16, 0, 0x10, 0x00, 0, 0 }),
                (0x01, new byte[] { 0x02 }),
                (0x02, new byte[] { 0x00 }),
                (0x04, new byte[] { 0x00 }),
            };
            var respuesta = new Escritor();
            var desplazamiento = opciones.Count * 5 + 1;
            foreach (var (opcion, valor) in opciones)
            {
                respuesta.Byte(opcion);
                respuesta.UShortBE(desplazamiento);
                respuesta.UShortBE(valor.Length);
                desplazamiento += valor.Length;
            }
            respuesta.Byte(0xFF);
            foreach (var (_, valor) in opciones)
                respuesta.Bytes(valor);
            return respuesta;
        }

        private static void Login(byte[] datos, Sesion sesion, Escritor respuesta)
        {
            // No user name or password is checked and any database name is accepted as given, so
            // every login succeeds; SQL Server would refuse a wrong login or an unknown database
            // with an error instead of LOGINACK.
            var tamanioPedido = BitConverter.ToInt32(datos, 8);
            var baseDeDatos = CadenaLogin(datos, 68);
            if (string.IsNullOrEmpty(baseDeDatos))
                baseDeDatos = "master";

            respuesta.EnvChangeTexto(1, baseDeDatos, "master");
            respuesta.EnvChangeBytes(7, CollationPorDefecto, new byte[0]);
            // The language is always us_english, whatever language LOGIN7 names.
            respuesta.EnvChangeTexto(2, "us_english", "");
            if (tamanioPedido >= 512 && tamanioPedido <= 32767)
                sesion.TamanioPaquete = tamanioPedido;
            respuesta.EnvChangeTexto(4, sesion.TamanioPaquete.ToString(), "4096");

            // LOGINACK: interfaz T-SQL, TDS 7.4
            var programa = new Escritor();
            programa.Byte(0x01);
            // The TDS version sent back is always 7.4, whatever version LOGIN7 asks for; SQL
            // Server answers with the highest version both sides support.
            programa.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            programa.BVarChar("Microsoft SQL Server");
            programa.Bytes(new byte[] { 16, 0, 0x10, 0x00 });
            respuesta.Byte(0xAD);
            respuesta.UShort(programa.Largo);
            respuesta.Bytes(programa.ToArray());

            respuesta.Done(0xFD, 0x0000, 0, 0);
        }

        private static string CadenaLogin(byte[] datos, int posicion)
        {
            var desde = BitConverter.ToUInt16(datos, posicion);
            var caracteres = BitConverter.ToUInt16(datos, posicion + 2);
            return Encoding.Unicode.GetString(datos, desde, caracteres * 2);
        }

        #endregion

        #region RPC

        private void Rpc(byte[] datos, Escritor respuesta)
        {
            var lector = new Lector(datos);
            lector.Saltar((int)BitConverter.ToUInt32(datos, 0)); // ALL_HEADERS

            string procedimiento = null;
            try
            {
                var largoNombre = lector.UShort();
                // Calls by procedure id, such as the sp_executesql call, are refused here, whereas
                // SQL Server runs those built-in procedures; only calls by name reach the
                // in-memory procedures.
                if (largoNombre == 0xFFFF)
                    throw new ErrorSql(2812, 16, $"Could not find stored procedure with id {lector.UShort()}.");
                procedimiento = lector.Unicode(largoNombre);
                lector.UShort(); // opciones

                var parametros = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                while (!lector.Fin && lector.Mirar() != 0x80 && lector.Mirar() != 0xFF)
                {
                    var nombre = lector.Unicode(lector.Byte());
                    // The status byte is skipped, so output parameters never come back, whereas
                    // SQL Server would return each of them in a RETURNVALUE token.
                    lector.Byte(); // estado (salida / por defecto)
                    parametros[nombre] = LeerValor(lector);
                }

                var resultado = BaseDeDatos.Ejecutar(procedimiento, parametros);
                EscribirResultado(respuesta, resultado);
                respuesta.Byte(0x79); // RETURNSTATUS
                respuesta.Int(0);
                respuesta.Done(0xFE, 0x0000, 0x00E0, 0);
            }
            catch (ErrorSql error)
            {
                respuesta.Error(error.Numero, error.Severidad, error.Message, NombreServidor, procedimiento ?? "");
                respuesta.Byte(0x79);
                respuesta.Int(-6);
                respuesta.Done(0xFE, 0x0002, 0x00E0, 0);
            }
        }

        // TYPE_INFO y valor de un parámetro tal como los envía SqlClient
        private static object LeerValor(Lector lector)
        {
            var tipo = lector.Byte();
            switch (tipo)
            {
                case 0x30: return lector.Byte();                              // TINYINT
                case 0x32: return lector.Byte() != 0;                         // BIT
                case 0x34: return (short)lector.UShort();                     // SMALLINT
                case 0x38: return lector.Int();                               // INT
                case 0x7F: return lector.Long();                              // BIGINT
                case 0x26:                                                     // INTN
                    {
                        lector.Byte();
                        var largo = lector.Byte();
                        switch (largo)
                        {
                            case 0: return null;
                            case 1: return lector.Byte();
                            case 2: return (short)lector.UShort();
                            case 4: return lector.Int();
                            default: return lector.Long();
                        }
                    }
                case 0x68:                                                     // BITN
                    {
                        lector.Byte();
                        var largo = lector.Byte();
                        return largo == 0 ? (object)null : lector.Byte() != 0;
                    }
                case 0x6D:                                                     // FLTN
                    {
                        lector.Byte();
                        var largo = lector.Byte();
                        if (largo == 0) return null;
                        var bytes = lector.Bytes(largo);
                        return largo == 4 ? BitConverter.ToSingle(bytes, 0) : BitConverter.ToDouble(bytes, 0);
                    }
                case 0x24:                                                     // GUID
                    {
                        lector.Byte();
                        var largo = lector.Byte();
                        return largo == 0 ? (object)null : new Guid(lector.Bytes(largo));
                    }
                case 0xE7:                                                     // NVARCHAR
                case 0xEF:                                                     // NCHAR
                case 0xA7:                                                     // VARCHAR
                case 0xAF:                                                     // CHAR
                    {
                        var maximo = lector.UShort();
                        // The collation is skipped and single-byte text is always decoded as
                        // Latin-1, whereas SQL Server uses the code page of the collation that was
                        // sent.
                        lector.Bytes(5); // collation
                        var bytes = maximo == 0xFFFF ? lector.Plp() : lector.VarBytes();
                        if (bytes is null) return null;
                        return tipo == 0xE7 || tipo == 0xEF ? Encoding.Unicode.GetString(bytes) : Encoding.Latin1.GetString(bytes);
                    }
                case 0xA5:                                                     // VARBINARY
                case 0xAD:                                                     // BINARY
                    {
                        var maximo = lector.UShort();
                        return maximo == 0xFFFF ? lector.Plp() : lector.VarBytes();
                    }
                // Types not handled above, such as date, time or decimal parameters, end in error
                // 8016 here, while SQL Server accepts them.
                default:
                    throw new ErrorSql(8016, 16, $"The incoming tabular data stream (TDS) remote procedure call (RPC) protocol stream is incorrect. Type 0x{tipo:X2} is not supported here.");
            }
        }

        private static void EscribirResultado(Escritor respuesta, Resultado resultado)
        {
            respuesta.Byte(0x81); // COLMETADATA
            respuesta.UShort(resultado.Columnas.Count);
            foreach (var columna in resultado.Columnas)
            {
                respuesta.Int(0); // UserType
                respuesta.UShort(columna.AdmiteNulos ? 0x0001 : 0x0000);
                // Sin nulos, los tipos de largo fijo (INT4, INT8, BIT); con nulos, los de largo variable (INTN, BITN)
                switch (columna.Tipo)
                {
                    case TipoColumna.Int when !columna.AdmiteNulos: respuesta.Byte(0x38); break;
                    case TipoColumna.BigInt when !columna.AdmiteNulos: respuesta.Byte(0x7F); break;
                    case TipoColumna.Bit when !columna.AdmiteNulos: respuesta.Byte(0x32); break;
                    case TipoColumna.Int: respuesta.Byte(0x26); respuesta.Byte(4); break;
                    case TipoColumna.BigInt: respuesta.Byte(0x26); respuesta.Byte(8); break;
                    case TipoColumna.Bit: respuesta.Byte(0x68); respuesta.Byte(1); break;
                    case TipoColumna.NVarChar: respuesta.Byte(0xE7); respuesta.UShort(8000); respuesta.Bytes(CollationPorDefecto); break;
                    case TipoColumna.NVarCharMax: respuesta.Byte(0xE7); respuesta.UShort(0xFFFF); respuesta.Bytes(CollationPorDefecto); break;
                }
                respuesta.BVarChar(columna.Nombre);
            }

            foreach (var fila in resultado.Filas)
            {
                respuesta.Byte(0xD1); // ROW
                for (var i = 0; i < resultado.Columnas.Count; i++)
                {
                    var valor = fila[i];
                    var columna = resultado.Columnas[i];
                    switch (columna.Tipo)
                    {
                        case TipoColumna.Int when !columna.AdmiteNulos:
                            respuesta.Int(Convert.ToInt32(valor));
                            break;
                        case TipoColumna.BigInt when !columna.AdmiteNulos:
                            respuesta.Long(Convert.ToInt64(valor));
                            break;
                        case TipoColumna.Bit when !columna.AdmiteNulos:
                            respuesta.Byte((bool)valor ? (byte)1 : (byte)0);
                            break;
                        case TipoColumna.Int:
                            if (valor is null) respuesta.Byte(0);
                            else { respuesta.Byte(4); respuesta.Int(Convert.ToInt32(valor)); }
                            break;
                        case TipoColumna.BigInt:
                            if (valor is null) respuesta.Byte(0);
                            else { respuesta.Byte(8); respuesta.Long(Convert.ToInt64(valor)); }
                            break;
                        case TipoColumna.Bit:
                            if (valor is null) respuesta.Byte(0);
                            else { respuesta.Byte(1); respuesta.Byte((bool)valor ? (byte)1 : (byte)0); }
                            break;
                        case TipoColumna.NVarChar:
                            if (valor is null) respuesta.UShort(0xFFFF);
                            else { var bytes = Encoding.Unicode.GetBytes((string)valor); respuesta.UShort(bytes.Length); respuesta.Bytes(bytes); }
                            break;
                        case TipoColumna.NVarCharMax:
                            respuesta.Plp(valor is null ? null : Encoding.Unicode.GetBytes((string)valor));
                            break;
                    }
                }
            }

            respuesta.Done(0xFF, 0x0011, 0x00C1, resultado.Filas.Count); // DONEINPROC: MORE | COUNT, SELECT
        }

        #endregion

        private class Lector
        {
            private readonly byte[] _datos;
            private int _posicion;

            public Lector(byte[] datos) => _datos = datos;

            public bool Fin => _posicion >= _datos.Length;
            public byte Mirar() => _datos[_posicion];
            public void Saltar(int n) => _posicion += n;
            public byte Byte() => _datos[_posicion++];
            public ushort UShort() { var v = BitConverter.ToUInt16(_datos, _posicion); _posicion += 2; return v; }
            public int Int() { var v = BitConverter.ToInt32(_datos, _posicion); _posicion += 4; return v; }
            public long Long() { var v = BitConverter.ToInt64(_datos, _posicion); _posicion += 8; return v; }

            public byte[] Bytes(int n)
            {
                var v = new byte[n];
                Buffer.BlockCopy(_datos, _posicion, v, 0, n);
                _posicion += n;
                return v;
            }

            public string Unicode(int caracteres) => Encoding.Unicode.GetString(Bytes(caracteres * 2));

            // Largo de 2 bytes, 0xFFFF = NULL
            public byte[] VarBytes()
            {
                var largo = UShort();
                return largo == 0xFFFF ? null : Bytes(largo);
            }

            // PLP: largo total de 8 bytes (todo 1 = NULL) y trozos con largo de 4 bytes hasta uno de 0
            public byte[] Plp()
            {
                if ((ulong)Long() == ulong.MaxValue)
                    return null;
                var valor = new MemoryStream();
                int trozo;
                while ((trozo = Int()) != 0)
                    valor.Write(Bytes(trozo), 0, trozo);
                return valor.ToArray();
            }
        }

        private class Escritor
        {
            private readonly MemoryStream _datos = new MemoryStream();

            public int Largo => (int)_datos.Length;
            public byte[] ToArray() => _datos.ToArray();

            public void Byte(byte v) => _datos.WriteByte(v);
            public void Bytes(byte[] v) => _datos.Write(v, 0, v.Length);
            public void UShort(int v) => Bytes(BitConverter.GetBytes((ushort)v));
            public void UShortBE(int v) { Byte((byte)(v >> 8)); Byte((byte)v); }
            public void Int(int v) => Bytes(BitConverter.GetBytes(v));
            public void Long(long v) => Bytes(BitConverter.GetBytes(v));

            public void BVarChar(string v)
            {
                Byte((byte)v.Length);
                Bytes(Encoding.Unicode.GetBytes(v));
            }

            public void USVarChar(string v)
            {
                UShort(v.Length);
                Bytes(Encoding.Unicode.GetBytes(v));
            }

            public void Plp(byte[] v)
            {
                if (v is null)
                {
                    Long(-1);
                    return;
                }
                Long(v.Length);
                if (v.Length > 0)
                {
                    Int(v.Length);
                    Bytes(v);
                }
                Int(0);
            }

            // DONE (0xFD), DONEPROC (0xFE), DONEINPROC (0xFF)
            public void Done(byte token, int estado, int comando, long filas)
            {
                Byte(token);
                UShort(estado);
                UShort(comando);
                Long(filas);
            }

            public void EnvChangeTexto(byte tipo, string nuevo, string anterior)
            {
                Byte(0xE3);
                UShort(1 + 1 + nuevo.Length * 2 + 1 + anterior.Length * 2);
                Byte(tipo);
                BVarChar(nuevo);
                BVarChar(anterior);
            }

            public void EnvChangeBytes(byte tipo, byte[] nuevo, byte[] anterior)
            {
                Byte(0xE3);
                UShort(1 + 1 + nuevo.Length + 1 + anterior.Length);
                Byte(tipo);
                Byte((byte)nuevo.Length);
                Bytes(nuevo);
                Byte((byte)anterior.Length);
                Bytes(anterior);
            }

            public void Error(int numero, byte severidad, string mensaje, string servidor, string procedimiento)
            {
                var cuerpo = new Escritor();
                cuerpo.Int(numero);
                cuerpo.Byte(1); // State
                cuerpo.Byte(severidad);
                cuerpo.USVarChar(mensaje);
                cuerpo.BVarChar(servidor);
                cuerpo.BVarChar(procedimiento.Length > 128 ? procedimiento.Substring(0, 128) : procedimiento);
                cuerpo.Int(1); // línea
                Byte(0xAA);
                UShort(cuerpo.Largo);
                Bytes(cuerpo.ToArray());
            }
        }
    }
}
