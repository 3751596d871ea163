using Microsoft.EntityFrameworkCore;

namespace Pelbefen.DataAccess.Entities.Helpers;

public static class QueryLockExtensions
{
    /// <summary>
    /// Reads the table with its rows locked for update until the current transaction ends
    /// (FOR UPDATE on PostgreSQL, UPDLOCK/ROWLOCK on SQL Server); further LINQ composes over it.
    /// </summary>
    public static IQueryable<T> ForUpdate<T>(this DbSet<T> set, DbContext context) where T : class
    {
        var entityType = context.Model.FindEntityType(typeof(T))!;
        var schema = entityType.GetSchema();
        var table = entityType.GetTableName();
        if (context.Database.IsNpgsql())
            return set.FromSqlRaw($"SELECT * FROM {(schema == null ? "" : $"\"{schema}\".")}\"{table}\" FOR UPDATE");
        return set.FromSqlRaw($"SELECT * FROM {(schema == null ? "" : $"[{schema}].")}[{table}] WITH (UPDLOCK, ROWLOCK)");
    }
}
