/*
 * Keeps an in-memory parent/child map of organizational-structure rows for each database and
 * DralaDexId. GetAsync loads the map with one no-tracking query of Id and ParentId, and a Tree
 * then answers parent and descendant lookups without further queries. Invalidate bumps a shared
 * version counter, so a tree built under an older version is reloaded on its next request, and an
 * entry also expires after TimeToLive.
 */
using System.Collections.Concurrent;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Entities.Contexts;

/// <summary>
/// Caches one tree per data source/database and DralaDexId. An entry is reused only while its
/// version matches the global version and it is less than one day old.
/// </summary>
public static class OrganizationalStructureTreeCache
{
    public sealed class Tree
    {
        private readonly Dictionary<Guid, Guid?> parents;
        /// <summary>
        /// Inverse of parents, built once in the constructor; rows whose parent is null are roots
        /// and appear only as keys in parents.
        /// </summary>
        private readonly ILookup<Guid, Guid> children;

        internal long Version { get; }
        internal DateTime LoadedAt { get; } = DateTime.UtcNow;

        internal Tree(Dictionary<Guid, Guid?> parents, long version)
        {
            this.parents = parents;
            this.children = parents
                .Where(x => x.Value != null)
                .ToLookup(x => x.Value!.Value, x => x.Key);
            Version = version;
        }

        public Guid? GetParentId(Guid id)
        {
            // Returns null both for an unknown id and for a root, so a caller cannot tell the two
            // apart from this result.
            return parents.TryGetValue(id, out var parentId)
                ? parentId
                : null;
        }

        public List<Guid> GetDescendants(Guid id, bool includeSelf)
        {
            var result = new List<Guid>();
            // Seeding seen with the start id and skipping any child already seen stops the
            // breadth-first walk on cycles; for A→B→A, GetDescendants(A, false) yields only B.
            var seen = new HashSet<Guid>() { id };
            var queue = new Queue<Guid>();

            if (includeSelf)
                result.Add(id);

            queue.Enqueue(id);
            while (queue.Count > 0)
            {
                var parentId = queue.Dequeue();
                // An ILookup returns an empty sequence for a key with no children, so leaves need
                // no check.
                foreach (var childId in children[parentId])
                {
                    if (!seen.Add(childId))
                        continue;

                    result.Add(childId);
                    queue.Enqueue(childId);
                }
            }

            return result;
        }
    }

    private static readonly ConcurrentDictionary<(string Database, Guid DralaDexId), Tree> trees = new();
    private static readonly TimeSpan TimeToLive = TimeSpan.FromDays(1);
    private static long version;

    public static void Invalidate()
    {
        Interlocked.Increment(ref version);
    }

    public static async Task<Tree> GetAsync(EntityContext context)
    {
        var connection = context.Database.GetDbConnection();
        var key = (Database: $"{connection.DataSource}/{connection.Database}", context.DralaDexId);
        // The version is read before loading, so an Invalidate during the query leaves the new
        // tree tagged with the old number, and it is reloaded on the next call.
        var currentVersion = Interlocked.Read(ref version);

        if (trees.TryGetValue(key, out var cached) && cached.Version == currentVersion && DateTime.UtcNow - cached.LoadedAt < TimeToLive)
            return cached;

        var items = await context.OrganizationalStructure.AsNoTracking()
            .Select(x => new { x.Id, x.ParentId })
            .ToListAsync();

        // ToDictionary throws if the query returns the same Id twice.
        var tree = new Tree(items.ToDictionary(x => x.Id, x => x.ParentId), currentVersion);
        trees[key] = tree;
        return tree;
    }
}
