// Stands in for EFCore.BulkExtensions.DbContextBulkExtensions: BulkInsert and BulkUpdate hand on
// to EF Core, adding or attaching the rows as modified and saving them in one SaveChanges. Like the
// bulk operations, they leave the rows untracked afterwards.
using Microsoft.EntityFrameworkCore;

namespace EFCore.BulkExtensions;

public static class DbContextBulkExtensions
{
    /// <summary>
    /// Inserts the rows and saves them. The rows may be of any mapped entity type, also mixed.
    /// </summary>
    public static void BulkInsert<T>(this DbContext context, IList<T> entities) where T : class
    {
        if (entities.Count == 0)
            return;
        context.AddRange(entities.Cast<object>());
        context.SaveChanges();
        Detach(context, entities);
    }

    /// <summary>
    /// Writes every column of the rows over the stored rows with the same key and saves them.
    /// </summary>
    public static void BulkUpdate<T>(this DbContext context, IList<T> entities) where T : class
    {
        if (entities.Count == 0)
            return;
        context.UpdateRange(entities.Cast<object>());
        context.SaveChanges();
        Detach(context, entities);
    }

    private static void Detach<T>(DbContext context, IList<T> entities) where T : class
    {
        foreach (var entity in entities)
            context.Entry((object)entity).State = EntityState.Detached;
    }
}
