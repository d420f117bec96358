namespace RennoVik.Core.Entities.Util
{
    public static class StringUtil
    {

        /// <summary>
        /// Convierte la primer letra de un string en mayúscula
        /// </summary>
        public static string PrimeraLetraMayuscula(string cadena)
        {
            // Null and empty inputs come back unchanged, so null stays null. ToUpper uses the
            // current culture, and only the first character changes, so "zona norte" gives "Zona
            // norte".
            if (string.IsNullOrEmpty(cadena))
                return cadena;

            // Pasa la primer letra de la cadena a mayúscula 
            string primeraLetra = cadena[0].ToString().ToUpper();

            // Si la cadena tiene más de una letra, las concatena.
            if (cadena.Length > 1)
                return primeraLetra + cadena.Substring(1);

            return primeraLetra;
        }

    }
}
