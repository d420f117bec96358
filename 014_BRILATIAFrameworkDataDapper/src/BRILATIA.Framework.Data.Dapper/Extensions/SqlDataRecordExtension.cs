/*
 * Extension methods that fill one column of a SqlDataRecord, the row type used for table-valued
 * parameters, from a value that may be missing. Each method calls either the typed setter or
 * SetDBNull. The string overloads also treat an empty string as missing and parse any other text,
 * so the record's column must be declared with the matching SQL type.
 */
using Microsoft.Data.SqlClient;
using Microsoft.Data.SqlClient.Server;

namespace BRILATIA.Framework.Data.Dapper.Extensions;

public static class SqlDataRecordExtension
{
    public static void SetNullableInt32(this SqlDataRecord rec, int index, int? value)
    {
        if (value != null)
        {
            rec.SetInt32(index, value.GetValueOrDefault());
        }
        else
        {
            rec.SetDBNull(index);
        }
    }

    public static void SetNullableInt32(this SqlDataRecord rec, int index, string? value)
    {
        // Null and "" both become DBNull. Other text is parsed in the current culture: "12" stores
        // 12, "12.5" or "abc" throws FormatException, and "3000000000" throws OverflowException.
        if (!String.IsNullOrEmpty(value))
        {
            var intValue = int.Parse(value);
            rec.SetInt32(index, intValue);
        }
        else
        {
            rec.SetDBNull(index);
        }
    }

    public static void SetNullableInt64(this SqlDataRecord rec, int index, long? value)
    {
        if (value != null)
        {
            rec.SetInt64(index, value.GetValueOrDefault());
        }
        else
        {
            rec.SetDBNull(index);
        }
    }

    public static void SetNullableDateTime(this SqlDataRecord rec, int index, DateTime? value)
    {
        if (value != null)
        {
            rec.SetDateTime(index, value.GetValueOrDefault());
        }
        else
        {
            rec.SetDBNull(index);
        }
    }

    public static void SetNullableBoolean(this SqlDataRecord rec, int index, bool? value)
    {
        if (value != null)
        {
            rec.SetBoolean(index, value.GetValueOrDefault());
        }
        else
        {
            rec.SetDBNull(index);
        }
    }

    public static void SetNullableDecimal(this SqlDataRecord rec, int index, decimal? value)
    {
        if (value != null)
        {
            rec.SetDecimal(index, value.GetValueOrDefault());
        }
        else
        {
            rec.SetDBNull(index);
        }
    }

    public static void SetNullableDecimal(this SqlDataRecord rec, int index, string? value)
    {
        // This follows the same rule as the Int32 text overload. decimal.Parse uses the current
        // culture, so "1.5" can read differently where the comma is the decimal separator.
        if (!String.IsNullOrEmpty(value))
        {
            var intValue = decimal.Parse(value);
            rec.SetDecimal(index, intValue);
        }
        else
        {
            rec.SetDBNull(index);
        }
    }

    public static void SetNullableString(this SqlDataRecord rec, int index, string? value)
    {
        // Empty text is stored as DBNull, so no column receives "" through this method. Whitespace
        // such as " " is written as it is.
        if (!String.IsNullOrEmpty(value))
        {
            rec.SetString(index, value);
        }
        else
        {
            rec.SetDBNull(index);
        }
    }

    public static void SetNullableString(this SqlDataRecord rec, int index, int? value)
    {
        if (value != null)
        {
            // An int never formats to an empty string, so the string overload always reaches
            // SetString here; for example, 42 is stored as "42".
            var doubleValue = value.ToString();
            SetNullableString(rec, index, doubleValue);
        }
        else
        {
            rec.SetDBNull(index);
        }
    }
}
