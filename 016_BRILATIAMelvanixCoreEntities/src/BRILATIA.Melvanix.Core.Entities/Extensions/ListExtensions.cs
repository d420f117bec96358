using System;
using System.Collections.Generic;
using System.Data;

namespace BRILATIA.Melvanix.Core.Entities.Extensions
{
    public static class ListExtensions
    {
        private const string ID_COLUM_NAME = "Id";
        //int

        /// <summary>
        /// Devuelve los elementos de una lista de enteros en un DataTable con una columna del tipo (int) con nombre Id
        /// </summary>
        /// <param name="list"></param>
        /// <param name="tableName">Nombre para el DataTable</param>
        /// <returns></returns>
        public static DataTable ToDataTable(this List<int> list, String tableName)
        {
            DataTable data = new DataTable();
            // A null or empty name leaves the DataTable's default name untouched.
            if (!String.IsNullOrEmpty(tableName))
            {
                data.TableName = tableName;
            }
            data.Columns.Add(ID_COLUM_NAME, typeof(int));
            // A null list yields a table with the Id column and no rows. Duplicates in the list
            // become separate rows, kept in list order.
            if (list != null)
            {
                foreach (int valor in list)
                {
                    data.Rows.Add(valor);
                }
            }

            return data;
        }
        /// <summary>
        /// Devuelve los elementos de una lista de enteros en un DataTable con una columna del tipo (int) con nombre Id
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static DataTable ToDataTable(this List<int> list)
        {
            // This overload passes an empty name, so the table keeps its default name.
            return ToDataTable(list, String.Empty);
        }

        //long
        /// <summary>
        /// Devuelve los elementos de una lista de enteros largos en un DataTable con una columna del tipo (long) con nombre Id
        /// </summary>
        /// <param name="list"></param>
        /// <param name="tableName">Nombre para el DataTable</param>
        /// <returns></returns>
        public static DataTable ToDataTable(this List<long> list, String tableName)
        {
            DataTable data = new DataTable();
            if (!String.IsNullOrEmpty(tableName))
            {
                data.TableName = tableName;
            }
            // This works like the int version, but the Id column is typed long, so values are
            // stored without narrowing.
            data.Columns.Add(ID_COLUM_NAME, typeof(long));
            if (list != null)
            {
                foreach (long valor in list)
                {
                    data.Rows.Add(valor);
                }
            }

            return data;
        }
        /// <summary>
        /// Devuelve los elementos de una lista de enteros largos en un DataTable con una columna del tipo (long) con nombre Id
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static DataTable ToDataTable(this List<long> list)
        {
            return ToDataTable(list, String.Empty);
        }
    }
}
