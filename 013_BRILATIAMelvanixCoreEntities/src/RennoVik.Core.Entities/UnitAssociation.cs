namespace RennoVik.Core.Entities
{
    public class UnitAssociation
    {
        public string Unit { get; set; }
        public string Owner { get; set; }
        /// <summary>
        /// Description falls back to Unit when Alias is null or empty. The ?? "" yields an empty
        /// string only when Unit is also null.
        /// </summary>
        public string Alias { get; set; }

        /// <summary>
        /// Returns an alias and unit in the following format: '<strong>Alias</strong> (Unit)'.<br></br>
        /// Only unit will be returned if an alias is not specified.
        /// </summary>
        /// <returns>Specified alias and unit or only the unit if alias was not specified.</returns>
        public string Description
            => (string.IsNullOrEmpty(Alias) ? Unit : $"{Alias} ({Unit})") ?? "";
    }
}
