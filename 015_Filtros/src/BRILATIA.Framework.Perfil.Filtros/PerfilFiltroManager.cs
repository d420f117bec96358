/*
 * Stores filters as JSON strings in the user profile through IPerfilManager and reads them back.
 * Every save ends in the string overload, which validates id and key, wraps the text in a
 * PropiedadValor and calls CrearAsync; typed saves then call SetHash. Reads fetch by user and key
 * and deserialize with the same options.
 */
using System;
using System.Text.Json;
using System.Threading.Tasks;
using BRILATIA.Framework.Perfil.Entidades;
using BRILATIA.Framework.Perfil.Entidades.Interfaces;
using BRILATIA.Framework.Perfil.Filtros.Interfaces;
using BRILATIA.Framework.Perfil.Interfaces;

namespace BRILATIA.Framework.Perfil.Filtros
{
    public class PerfilFiltroManager : IPerfilFiltroManager
    {
        private readonly IPerfilManager _perfilManager;
        /// <summary>
        /// Shared by saves and reads, so camelCase names written to the profile map back to the
        /// same members.
        /// </summary>
        private readonly JsonSerializerOptions _options = new JsonSerializerOptions
        {
            WriteIndented = false,
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase
        };

        public PerfilFiltroManager(IPerfilManager perfilManager)
        {
            _perfilManager = perfilManager;
        }

        public IPerfilGeneralConfig Config { get; set; }

        public async Task<bool> GuardarAsync(
            int usuarioId,
            string clave,
            string filtroData)
        {
            ValidarUsuarioId(usuarioId);
            ValidarClave(clave);

            PropiedadValor perfilPropiedad = new PropiedadValor
            {
                Propiedad = new Propiedad
                {
                    Nombre = clave,
                },
                UsuarioId = usuarioId,
                Valor = filtroData,
            };

            var result = await _perfilManager.CrearAsync(perfilPropiedad);

            // Only a null result counts as failure; exceptions from the profile manager propagate
            // to the caller.
            return result != null;
        }

        public async Task<bool> GuardarAsync<T>(
            int usuarioId,
            string clave,
            T filtro)
            where T : IFiltroAutoguardable
        {
            // Checked here as well, so a bad id or key throws before any serialization.
            ValidarUsuarioId(usuarioId);
            ValidarClave(clave);

            var serialize = JsonSerializer.Serialize(filtro, _options);
            var guardado = await GuardarAsync(usuarioId, clave, serialize);
            if (guardado)
            {
                // Taking the snapshot only after a successful write leaves the previous one in
                // place when saving fails.
                filtro.SetHash();
            }

            return guardado;
        }

        public async Task<bool> GuardarAsync<T>(T filtro)
            where T : IFiltroAutoguardable
        {
            var serialize = JsonSerializer.Serialize(filtro, _options);
            // A filter whose UsuarioId is 0, for example after FiltroAutoguardable.Reset, makes
            // the string overload throw ArgumentException.
            var guardado = await GuardarAsync(filtro.UsuarioId, filtro.FiltroPerfilClave, serialize);
            if (guardado)
            {
                filtro.SetHash();
            }

            return guardado;
        }

        public async Task<T> ObtenerAsync<T>(int usuarioId, string clave)
        {
            PropiedadValor propiedadValor = await _perfilManager.ObtenerPorUsuarioAsync(usuarioId, clave);
            // A missing entry or an empty value yields default(T), which is null for reference
            // types.
            if (string.IsNullOrEmpty(propiedadValor?.Valor))
            {
                return default(T);
            }

            return JsonSerializer.Deserialize<T>(propiedadValor.Valor, _options);
        }

        public async Task<T> ObtenerAsync<T>(int usuarioId)
            where T : IFiltroAutoguardable, new()
        {
            // A throwaway instance only supplies the key, which is why T needs a parameterless
            // constructor.
            return await ObtenerAsync<T>(usuarioId, new T().FiltroPerfilClave);
        }

        public async Task<T> ObtenerAsync<T>(T filtro) 
            where T : IFiltroAutoguardable
        {
            // The passed filter is left unchanged; a new deserialized instance, or default, is
            // returned.
            return await ObtenerAsync<T>(filtro.UsuarioId, filtro.FiltroPerfilClave);
        }

        private void ValidarUsuarioId(int usuarioId)
        {
            if (usuarioId <= 0)
            {
                throw new ArgumentException(
                    $"UsuarioId no valido (usuarioId = {usuarioId}");
            }
        }

        private void ValidarClave(string clave)
        {
            if (string.IsNullOrEmpty(clave))
            {
                throw new ArgumentException(
                    $"Clave/Nombre de la propiedad del perfil del usuario no valido (clave = " + clave);
            }
        }

    }
}
