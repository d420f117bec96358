/*
 * Turns a list of NotificacionFiltroAjuste into a DataTable with a generated 1-based Id column, an
 * identifier column and three generic identifier and value slots per data type. The column names
 * match the slot properties in IMensaje. The overload without a name passes an empty string, which
 * leaves the table's default name.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace BRILATIA.Melvanix.Core.Entities.Extensions
{
    public static class NotificacionFiltroAjusteExtensions
    {
        private const string ID_COLUM_NAME = "Id";

        /// <summary>
        /// Devuelve los elementos de una lista de tipo NotificacionFiltroAjuste en un DataTable con una columna del tipo (int) con nombre Id
        /// </summary>
        /// <param name="ajustes"></param>
        /// <param name="tableName">Nombre para el DataTable</param>
        /// <returns></returns>
        public static DataTable ToDataTable(this List<NotificacionFiltroAjuste> ajustes, String tableName)
        {
            DataTable data = new DataTable();
            // A null or empty name is skipped, so the DataTable keeps its default TableName.
            if (!String.IsNullOrEmpty(tableName))
            {
                data.TableName = tableName;
            }
            // The Id column is not read from the items; it is filled from a counter below.
            data.Columns.Add(ID_COLUM_NAME, typeof(int));
            // The order of the columns added here must match the order of the values in the
            // Rows.Add call, because that call fills the columns by position. Any change to one
            // must be made to the other, or values land in the wrong column or fail type
            // conversion.
            data.Columns.Add("Identificador", typeof(string));
            data.Columns.Add("Identificador1", typeof(int));
            data.Columns.Add("Identificador2", typeof(int));
            data.Columns.Add("Identificador3", typeof(int));
            data.Columns.Add("ValorInt1", typeof(int));
            data.Columns.Add("ValorInt2", typeof(int));
            data.Columns.Add("ValorInt3", typeof(int));
            data.Columns.Add("ValorBigInt1", typeof(long));
            data.Columns.Add("ValorBigInt2", typeof(long));
            data.Columns.Add("ValorBigInt3", typeof(long));
            data.Columns.Add("ValorVarchar1", typeof(string));
            data.Columns.Add("ValorVarchar2", typeof(string));
            data.Columns.Add("ValorVarchar3", typeof(string));
            data.Columns.Add("ValorDecimal1", typeof(decimal));
            data.Columns.Add("ValorDecimal2", typeof(decimal));
            data.Columns.Add("ValorDecimal3", typeof(decimal));
            data.Columns.Add("ValorFecha1", typeof(DateTime));
            data.Columns.Add("ValorFecha2", typeof(DateTime));
            data.Columns.Add("ValorFecha3", typeof(DateTime));
            // The bit slots are typed as byte columns, so each value passed to them must convert
            // to byte.
            data.Columns.Add("ValorBit1", typeof(byte));
            data.Columns.Add("ValorBit2", typeof(byte));
            data.Columns.Add("ValorBit3", typeof(byte));
            data.Columns.Add("ValorJson1", typeof(String));
            data.Columns.Add("ValorJson2", typeof(String));
            data.Columns.Add("ValorJson3", typeof(String));
            // A null list returns a table that has all the columns but no rows.
            if (ajustes != null)
            {
                // The counter numbers the rows by their position in the list, so three items get
                // Ids 1, 2 and 3 whatever their own identifiers are.
                int id = 1;
                foreach (NotificacionFiltroAjuste ajuste in ajustes)
                {
                    // A null element in the list throws NullReferenceException here when its
                    // properties are read.
                    data.Rows.Add(id, ajuste.Identificador, ajuste.Identificador1, ajuste.Identificador2, ajuste.Identificador3, ajuste.ValorInt1, ajuste.ValorInt2, ajuste.ValorInt3, ajuste.ValorBigInt1, ajuste.ValorBigInt2, ajuste.ValorBigInt3, ajuste.ValorVarchar1, ajuste.ValorVarchar2, ajuste.ValorVarchar3, ajuste.ValorDecimal1, ajuste.ValorDecimal2, ajuste.ValorDecimal3, ajuste.ValorFecha1, ajuste.ValorFecha2, ajuste.ValorFecha3, ajuste.ValorBit1, ajuste.ValorBit2, ajuste.ValorBit3, ajuste.ValorJson1, ajuste.ValorJson2, ajuste.ValorJson3);
                    id++;
                }
            }
            return data;
        }
        /// <summary>
        /// Devuelve los elementos de una lista de tipo NotificacionFiltroAjuste en un DataTable con una columna del tipo (int) con nombre Id
        /// </summary>
        /// <param name="ajustes"></param>
        /// <returns></returns>
        public static DataTable ToDataTable(this List<NotificacionFiltroAjuste> ajustes)
        {
            // String.Empty lands in the IsNullOrEmpty check, so the table keeps its default name.
            return ToDataTable(ajustes, String.Empty);
        }
    }
}
