/*
 * Adds an AutoMapper mapping option that syncs a destination collection with a source collection
 * by matching Id, rather than replacing it. The destination member is skipped by normal mapping
 * and reconciled in an AfterMap step. Unmatched destination items are removed, unmatched source
 * items are mapped and added, and matched items are mapped onto the existing destination
 * instances.
 */
using AutoMapper;
using Pelbefen.Utilities.Others;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Helpers
{
    public static class MapperExtensions
    {
        public static IMappingExpression<TFROM, TTO> AddCollectionMap<TFROM, TTO, TCollectionFromItem, TCollectionToItem>(
                this IMappingExpression<TFROM, TTO> mapping,
                Func<TFROM, IEnumerable<TCollectionFromItem>> collectionFromMapping,
                Expression<Func<TTO, IEnumerable<TCollectionToItem>>> collectionToMappingExpression,
                Func<TCollectionFromItem, TCollectionToItem> customMapper = null
            )
            where TCollectionFromItem : IIdentifiable<Guid>
            where TCollectionToItem : IIdentifiable<Guid>
        {

            // The destination expression must be a direct property access with a public setter
            // whose type accepts a List of target items; otherwise this line throws when the map
            // is configured.
            var destCollectionSetter = (typeof(TTO).GetProperty((((MemberExpression)collectionToMappingExpression.Body).Member.Name)).GetSetMethod().CreateDelegate(typeof(Action<TTO, List<TCollectionToItem>>))) as Action<TTO, List<TCollectionToItem>>;
            var collectionToMapping = collectionToMappingExpression.Compile();

            mapping.ForMember(collectionToMappingExpression, m => m.Ignore()).AfterMap((from, to, context) =>
            {
                // The source collection is copied into a List; a null source is treated as empty.
                var fromCollection = collectionFromMapping(from)?.ToList() ?? new List<TCollectionFromItem>();
                // A null destination, or one that is not an ICollection, is replaced by a freshly
                // mapped list.
                var toCollection = collectionToMapping(to) as ICollection<TCollectionToItem>;

                if (toCollection == null)
                {
                    destCollectionSetter(to, context.Mapper.Map<List<TCollectionToItem>>(fromCollection));
                    return;
                }

                // Matching is by Id only; source Ids {1,2} against destination {2,3} give add 1,
                // remove 3, update 2.
                var itemsToAdd = fromCollection.Where(f => !toCollection.Any(t => t.Id.Equals(f.Id))).ToList();
                var itemsToRemove = toCollection.Where(f => !fromCollection.Any(t => t.Id.Equals(f.Id))).ToList();
                var itemsToUpdate = toCollection.Where(f => fromCollection.Any(t => t.Id.Equals(f.Id))).ToList();

                foreach (var toRemove in itemsToRemove)
                {
                    toCollection.Remove(toRemove);
                }

                foreach (var itemToAdd in itemsToAdd)
                {
                    // The custom mapper applies only to new items; matched items always go through
                    // context.Mapper.
                    if (customMapper != null)
                    {
                        toCollection.Add(customMapper(itemToAdd));
                    }
                    else
                    {
                        toCollection.Add(context.Mapper.Map<TCollectionToItem>(itemToAdd));
                    }

                }
                foreach (var item in itemsToUpdate)
                {
                    var destItem = toCollection.First(c => c.Id.Equals(item.Id));
                    var sourceItem = fromCollection.FirstOrDefault(f => f.Id.Equals(item.Id));

                    // Maps onto the existing instance, so its reference in the collection is kept.
                    context.Mapper.Map(sourceItem, destItem);
                }
            });
            return mapping;
        }
    }
}
