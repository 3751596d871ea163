// Stands in for the DbSet bulk insert of Z.EntityFramework.Extensions, which declares its
// extensions in EF Core's own namespace. It hands on to EF Core: the rows are added batch by batch
// and saved with SaveChangesAsync.
using Microsoft.EntityFrameworkCore.Infrastructure;
using Z.BulkOperations;

namespace Microsoft.EntityFrameworkCore;

public static class DbSetBulkExtensions
{
    /// <summary>
    /// Inserts the rows and returns how many were written.
    /// </summary>
    public static async Task<int> BulkInsertAsync<T>(this DbSet<T> dbSet, IEnumerable<T> entities, Action<BulkOperation<T>> options, CancellationToken cancellationToken = default) where T : class
    {
        var operation = new BulkOperation<T>();
        options?.Invoke(operation);

        var context = dbSet.GetService<ICurrentDbContext>().Context;
        var entityType = context.Model.FindEntityType(typeof(T))!;
        var key = entityType.FindPrimaryKey()!;

        var rows = entities.ToList();
        if (operation.InsertIfNotExists)
        {
            var kept = new List<T>();
            foreach (var row in rows)
            {
                var keyValues = key.Properties.Select(p => context.Entry(row).Property(p.Name).CurrentValue).ToArray();
                // FindAsync returns an entity the context already tracks before it asks the
                // database, so here a row whose key is tracked counts as existing; the library's
                // InsertIfNotExists checks the table only.
                if (await dbSet.FindAsync(keyValues, cancellationToken) == null)
                    kept.Add(row);
            }
            rows = kept;
        }

        var previousTimeout = context.Database.GetCommandTimeout();
        if (operation.BatchTimeout > 0)
            context.Database.SetCommandTimeout(operation.BatchTimeout);
        try
        {
            var batchSize = operation.DefaultBatchSize > 0 ? operation.DefaultBatchSize : Math.Max(rows.Count, 1);
            var written = 0;
            foreach (var batch in rows.Chunk(batchSize))
            {
                foreach (var row in batch)
                {
                    var entry = context.Entry(row);
                    foreach (var column in operation.irgnoreColumns)
                        entry.Property(column).CurrentValue = entry.Property(column).Metadata.ClrType.IsValueType
                            ? Activator.CreateInstance(entry.Property(column).Metadata.ClrType)
                            : null;
                    if (operation.IncludeGraph)
                        dbSet.Add(row);
                    else
                        entry.State = EntityState.Added;
                }
                written += await context.SaveChangesAsync(cancellationToken);
                if (!operation.SetOutputIdentity)
                    foreach (var row in batch)
                        context.Entry(row).State = EntityState.Detached;
            }
            return written;
        }
        finally
        {
            context.Database.SetCommandTimeout(previousTimeout);
        }
    }
}
