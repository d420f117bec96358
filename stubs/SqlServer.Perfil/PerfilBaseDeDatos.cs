// Stand-in for SQL Server running the perfil.* procedures of 007's schema (Datos/Scripts/perfil.sql):
// the tables [perfil].[UsuarioPropiedad] and [perfil].[UsuarioPropiedadValor], kept in memory, and the four
// procedures doing what the script's T-SQL does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SqlServer.Perfil
{
    public enum TipoColumna { Int, BigInt, Bit, NVarChar, NVarCharMax }

    public class Columna
    {
        public Columna(string nombre, TipoColumna tipo, bool admiteNulos)
        {
            Nombre = nombre;
            Tipo = tipo;
            AdmiteNulos = admiteNulos;
        }

        public string Nombre { get; }
        public TipoColumna Tipo { get; }
        public bool AdmiteNulos { get; }
    }

    public class Resultado
    {
        public List<Columna> Columnas { get; } = new List<Columna>();
        public List<object[]> Filas { get; } = new List<object[]>();
    }

    /// <summary>
    /// Error como los que levanta SQL Server (número, severidad, mensaje)
    /// </summary>
    public class ErrorSql : Exception
    {
        public ErrorSql(int numero, byte severidad, string mensaje) : base(mensaje)
        {
            Numero = numero;
            Severidad = severidad;
        }

        public int Numero { get; }
        public byte Severidad { get; }
    }

    public class PerfilBaseDeDatos
    {
        private class FilaPropiedad
        {
            public int PropiedadId;
            public string Nombre;
        }

        private class FilaPropiedadValor
        {
            public int PropiedadValorId;
            public int PropiedadId;
            public int UsuarioId;
            public string Valor;
        }

        // Parámetro declarado del procedimiento: nombre y si tiene valor por defecto (= NULL)
        private class Procedimiento
        {
            public string[] Parametros;
            public string[] Opcionales;
            public Func<Dictionary<string, object>, Resultado> Cuerpo;
        }

        // Collation CI_AS: los nombres se comparan sin distinguir mayúsculas
        private static readonly StringComparer Collation = StringComparer.OrdinalIgnoreCase;

        private readonly object _bloqueo = new object();
        private readonly List<FilaPropiedad> _propiedades = new List<FilaPropiedad>();
        private readonly List<FilaPropiedadValor> _valores = new List<FilaPropiedadValor>();
        private int _identidadPropiedad;
        private int _identidadValor;
        private readonly Dictionary<string, Procedimiento> _procedimientos;

        public PerfilBaseDeDatos()
        {
            _procedimientos = new Dictionary<string, Procedimiento>(StringComparer.OrdinalIgnoreCase)
            {
                ["perfil.UsuarioPropiedad_Guardar"] = new Procedimiento { Parametros = new[] { "@Nombre" }, Opcionales = new string[0], Cuerpo = UsuarioPropiedadGuardar },
                ["perfil.UsuarioPropiedad_Obtener"] = new Procedimiento { Parametros = new[] { "@Nombre" }, Opcionales = new string[0], Cuerpo = UsuarioPropiedadObtener },
                ["perfil.UsuarioPropiedadValor_Guardar"] = new Procedimiento { Parametros = new[] { "@PropiedadNombre", "@UsuarioId", "@Valor" }, Opcionales = new string[0], Cuerpo = UsuarioPropiedadValorGuardar },
                ["perfil.UsuarioPropiedadValor_Obtener"] = new Procedimiento { Parametros = new[] { "@PropiedadNombre", "@PropiedadId", "@UsuarioId" }, Opcionales = new[] { "@PropiedadNombre", "@PropiedadId" }, Cuerpo = UsuarioPropiedadValorObtener },
            };
        }

        /// <summary>
        /// Ejecuta el procedimiento con los parámetros recibidos (nombre con @ → valor, null = NULL)
        /// </summary>
        public Resultado Ejecutar(string nombreProcedimiento, Dictionary<string, object> parametros)
        {
            var nombre = NombreCompleto(nombreProcedimiento);
            if (!_procedimientos.TryGetValue(nombre, out var procedimiento))
                throw new ErrorSql(2812, 16, $"Could not find stored procedure '{nombreProcedimiento}'.");

            var valores = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (var parametro in parametros)
            {
                if (!procedimiento.Parametros.Contains(parametro.Key, StringComparer.OrdinalIgnoreCase))
                    throw new ErrorSql(8145, 16, $"{parametro.Key} is not a parameter for procedure {nombre.Split('.')[1]}.");
                valores[parametro.Key] = parametro.Value;
            }
            foreach (var declarado in procedimiento.Parametros)
            {
                if (!valores.ContainsKey(declarado))
                {
                    if (!procedimiento.Opcionales.Contains(declarado))
                        throw new ErrorSql(201, 16, $"Procedure or function '{nombre.Split('.')[1]}' expects parameter '{declarado}', which was not supplied.");
                    valores[declarado] = null;
                }
            }

            // Every call runs one at a time under a single lock, whereas SQL Server runs separate
            // sessions side by side.
            lock (_bloqueo)
            {
                return procedimiento.Cuerpo(valores);
            }
        }

        // "[perfil].[X]", "perfil.X", "Base.perfil.X" → "perfil.X"; sin esquema → dbo
        private static string NombreCompleto(string nombre)
        {
            var partes = nombre.Split('.').Select(p => p.Trim().TrimStart('[').TrimEnd(']')).ToArray();
            // The database part of a three-part name is dropped, so any database name reaches
            // these same tables, whereas SQL Server resolves the name in the database it gives; an
            // unqualified name also skips the caller's default schema, which SQL Server tries
            // before dbo.
            return partes.Length == 1 ? "dbo." + partes[0] : partes[partes.Length - 2] + "." + partes[partes.Length - 1];
        }

        private Resultado UsuarioPropiedadGuardar(Dictionary<string, object> p)
        {
            var propiedad = ObtenerOCrearPropiedad(Texto(p["@Nombre"]));
            return RespuestaGenerica(propiedad.PropiedadId);
        }

        private Resultado UsuarioPropiedadObtener(Dictionary<string, object> p)
        {
            var nombre = Texto(p["@Nombre"]);
            var resultado = new Resultado();
            resultado.Columnas.Add(new Columna("PropiedadId", TipoColumna.Int, false));
            resultado.Columnas.Add(new Columna("Nombre", TipoColumna.NVarChar, false));
            foreach (var propiedad in _propiedades.Where(x => nombre != null && Collation.Equals(x.Nombre, nombre)))
                resultado.Filas.Add(new object[] { propiedad.PropiedadId, propiedad.Nombre });
            return resultado;
        }

        private Resultado UsuarioPropiedadValorGuardar(Dictionary<string, object> p)
        {
            var propiedad = ObtenerOCrearPropiedad(Texto(p["@PropiedadNombre"]));
            var usuarioId = Entero(p["@UsuarioId"]);
            if (usuarioId is null)
                throw new ErrorSql(515, 16, "Cannot insert the value NULL into column 'UsuarioId', table 'perfil.UsuarioPropiedadValor'; column does not allow nulls. INSERT fails.");

            var valor = _valores.FirstOrDefault(x => x.PropiedadId == propiedad.PropiedadId && x.UsuarioId == usuarioId);
            if (valor is null)
            {
                valor = new FilaPropiedadValor { PropiedadValorId = ++_identidadValor, PropiedadId = propiedad.PropiedadId, UsuarioId = usuarioId.Value };
                _valores.Add(valor);
            }
            valor.Valor = Texto(p["@Valor"]);

            return RespuestaGenerica(propiedad.PropiedadId);
        }

        private Resultado UsuarioPropiedadValorObtener(Dictionary<string, object> p)
        {
            var propiedadNombre = Texto(p["@PropiedadNombre"]);
            var propiedadId = Entero(p["@PropiedadId"]);
            var usuarioId = Entero(p["@UsuarioId"]);

            var resultado = new Resultado();
            resultado.Columnas.Add(new Columna("PropiedadValorId", TipoColumna.Int, false));
            resultado.Columnas.Add(new Columna("PropiedadId", TipoColumna.Int, false));
            resultado.Columnas.Add(new Columna("UsuarioId", TipoColumna.Int, false));
            resultado.Columnas.Add(new Columna("Valor", TipoColumna.NVarCharMax, true));

            var filas = from v in _valores
                        join pr in _propiedades on v.PropiedadId equals pr.PropiedadId
                        where v.UsuarioId == usuarioId
                              && (propiedadId != null
                                  ? pr.PropiedadId == propiedadId
                                  : propiedadNombre != null && Collation.Equals(pr.Nombre, propiedadNombre))
                        select v;
            foreach (var v in filas)
                resultado.Filas.Add(new object[] { v.PropiedadValorId, v.PropiedadId, v.UsuarioId, v.Valor });
            return resultado;
        }

        private FilaPropiedad ObtenerOCrearPropiedad(string nombre)
        {
            if (nombre is null)
                throw new ErrorSql(515, 16, "Cannot insert the value NULL into column 'Nombre', table 'perfil.UsuarioPropiedad'; column does not allow nulls. INSERT fails.");

            // Names that differ only by trailing spaces count as different here, while the = of
            // SQL Server ignores trailing spaces and would match the existing row.
            var propiedad = _propiedades.FirstOrDefault(x => Collation.Equals(x.Nombre, nombre));
            if (propiedad is null)
            {
                propiedad = new FilaPropiedad { PropiedadId = ++_identidadPropiedad, Nombre = nombre };
                _propiedades.Add(propiedad);
            }
            return propiedad;
        }

        private static Resultado RespuestaGenerica(int id)
        {
            var resultado = new Resultado();
            resultado.Columnas.Add(new Columna("Id", TipoColumna.BigInt, true));
            resultado.Columnas.Add(new Columna("Exito", TipoColumna.Bit, true));
            resultado.Columnas.Add(new Columna("Mensaje", TipoColumna.NVarChar, true));
            resultado.Filas.Add(new object[] { (long)id, true, null });
            return resultado;
        }

        private static string Texto(object valor) => valor is null ? null : Convert.ToString(valor);

        private static int? Entero(object valor) => valor is null ? (int?)null : Convert.ToInt32(valor);
    }
}
