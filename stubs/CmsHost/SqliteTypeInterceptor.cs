/*
 * Part of the SQLite stand-in for the CMS site's SQL Server database. The add-on's migrations are
 * SQL Server's, and SQLite accepts all their column types but nvarchar(max); this rewrites that one
 * type name in each command before it reaches SQLite, on the sync and the async paths alike.
 */
using System.Data.Common;
using Microsoft.EntityFrameworkCore.Diagnostics;

namespace CmsHost;

public class SqliteTypeInterceptor : DbCommandInterceptor
{
    public override DbCommand CommandInitialized(CommandEndEventData eventData, DbCommand result)
    {
        result.CommandText = result.CommandText.Replace("nvarchar(max)", "nvarchar", StringComparison.OrdinalIgnoreCase);
        return result;
    }
}
