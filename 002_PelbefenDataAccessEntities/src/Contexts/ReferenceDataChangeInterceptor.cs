/*
 * Collects reference-data changes from EF Core saves and reports them once they are committed.
 * Before each save, CaptureAsync records the affected objects for that context in Saving, and
 * after a save that wrote rows, SavedAsync folds them into Pending. Pending is published at once
 * when no transaction is open, on commit of the transaction it was captured under, or dropped on
 * that transaction's rollback. State lives in a ConditionalWeakTable keyed by DbContext, so it
 * goes away with the context. Organizational-unit changes only invalidate
 * OrganizationalStructureTreeCache, and every other kind goes to the item change hub.
 */
using System.Data.Common;
using System.Runtime.CompilerServices;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Microsoft.Extensions.Logging;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Dictionaries;
using Pelbefen.DataAccess.Entities.Models.Translations;
using DictionaryValueUserConditionalGroupEF = Pelbefen.DataAccess.Entities.Models.DictionaryValueUserConditionalGroupEF;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.DataAccess.Entities.Contexts;

public sealed class ReferenceDataChangeInterceptor : DbTransactionInterceptor, ISaveChangesInterceptor
{
    private readonly IItemChangeHubService itemChangeHub;
    private readonly ILogger<ReferenceDataChangeInterceptor> logger;
    private readonly ConditionalWeakTable<DbContext, Changes> changes;

    public ReferenceDataChangeInterceptor(IItemChangeHubService itemChangeHub, ILogger<ReferenceDataChangeInterceptor> logger)
    {
        this.itemChangeHub = itemChangeHub;
        this.logger = logger;
        changes = new();
    }

    public InterceptionResult<int> SavingChanges(DbContextEventData eventData, InterceptionResult<int> result)
    {
        // With async false, CaptureAsync queries through ToList, so the blocking wait here covers
        // no asynchronous database call.
        CaptureAsync(eventData.Context!, async: false, default).GetAwaiter().GetResult();
        return result;
    }

    public async ValueTask<InterceptionResult<int>> SavingChangesAsync(DbContextEventData eventData,
                                                                       InterceptionResult<int> result,
                                                                       CancellationToken cancellationToken = default)
    {
        await CaptureAsync(eventData.Context!, async: true, cancellationToken).ConfigureAwait(false);
        return result;
    }

    public int SavedChanges(SaveChangesCompletedEventData eventData, int result)
    {
        SavedAsync(eventData.Context!, result).GetAwaiter().GetResult();
        return result;
    }

    public async ValueTask<int> SavedChangesAsync(SaveChangesCompletedEventData eventData,
                                                  int result,
                                                  CancellationToken cancellationToken = default)
    {
        await SavedAsync(eventData.Context!, result).ConfigureAwait(false);
        return result;
    }

    public override void TransactionCommitted(DbTransaction transaction, TransactionEndEventData eventData)
    {
        CommittedAsync(eventData).GetAwaiter().GetResult();
    }

    public override Task TransactionCommittedAsync(DbTransaction transaction,
                                                   TransactionEndEventData eventData,
                                                   CancellationToken cancellationToken = default)
    {
        return CommittedAsync(eventData);
    }

    public override void TransactionRolledBack(DbTransaction transaction, TransactionEndEventData eventData)
    {
        // Pending is cleared only when the rollback belongs to the transaction the changes were
        // captured under.
        if (eventData.Context != null
            && changes.TryGetValue(eventData.Context, out var state)
            && state.TransactionId == eventData.TransactionId)
            state.Pending.Clear();
    }

    public override Task TransactionRolledBackAsync(DbTransaction transaction,
                                                    TransactionEndEventData eventData,
                                                    CancellationToken cancellationToken = default)
    {
        TransactionRolledBack(transaction, eventData);
        return Task.CompletedTask;
    }

    private async Task CaptureAsync(DbContext context, bool async, CancellationToken cancellationToken)
    {
        var state = changes.GetOrCreateValue(context);
        var transactionId = context.Database.CurrentTransaction?.TransactionId;
        // A different transaction, or none, means any Pending left from an earlier transaction
        // that never committed or rolled back here is discarded rather than published with
        // unrelated work.
        if (state.TransactionId != transactionId)
        {
            state.Pending.Clear();
            state.TransactionId = transactionId;
        }

        // Saving holds only the save in progress and is rebuilt from the change tracker on every
        // call.
        state.Saving.Clear();
        var entries = context.ChangeTracker.Entries()
                             .Where(entry => entry.State is EntityState.Added or EntityState.Modified or EntityState.Deleted)
                             .ToArray();
        var valueIds = new HashSet<Guid>();
        foreach (var entry in entries)
        {
            // The default arm cannot be reached after the filter above but keeps the switch total.
            var change = entry.State switch
            {
                EntityState.Added => ItemChangeType.Create,
                EntityState.Modified => ItemChangeType.Update,
                EntityState.Deleted => ItemChangeType.Delete,
                _ => ItemChangeType.Update
            };

            switch (entry.Entity)
            {
                case DictionaryDefinitionEF definition:
                    Merge(state.Saving, BusinessObjectType.DictionaryDefinition, definition.Id, change);
                    break;
                case DictionaryValueEF value:
                    // A value change counts as an update of its owning definition; when the value
                    // moved, the definition it left, read from OriginalValues, is updated too.
                    // Added entries have no earlier owner.
                    Merge(state.Saving, BusinessObjectType.DictionaryDefinition, value.DictionaryDefinitionId, ItemChangeType.Update);
                    if (entry.State != EntityState.Added)
                        Merge(state.Saving, BusinessObjectType.DictionaryDefinition, (Guid)entry.OriginalValues[nameof(DictionaryValueEF.DictionaryDefinitionId)]!, ItemChangeType.Update);
                    break;
                case DictionaryValueUserConditionalGroupEF rule:
                    // Rules carry only a value id, so their owning definitions are resolved after
                    // the loop.
                    valueIds.Add(rule.DictionaryValueId);
                    if (entry.State != EntityState.Added)
                        valueIds.Add((Guid)entry.OriginalValues[nameof(DictionaryValueUserConditionalGroupEF.DictionaryValueId)]!);
                    break;
                case AttributeDefinitionEF attribute:
                    // A set RemovedDate reports a Delete even when the row itself was only
                    // modified.
                    Merge(state.Saving, BusinessObjectType.AttributeDefinition, attribute.Id, attribute.RemovedDate == null ? change : ItemChangeType.Delete);
                    break;
                case TranslationEF translation:
                    Merge(state.Saving, BusinessObjectType.Translation, translation.Id, change);
                    break;
                case TranslationEntryEF translation:
                    Merge(state.Saving, BusinessObjectType.Translation, translation.TranslationId, ItemChangeType.Update);
                    if (entry.State != EntityState.Added)
                        Merge(state.Saving, BusinessObjectType.Translation, (Guid)entry.OriginalValues[nameof(TranslationEntryEF.TranslationId)]!, ItemChangeType.Update);
                    break;
                case OrganizationalStructureEF unit:
                    Merge(state.Saving, BusinessObjectType.OrganizationalUnit, unit.Id, change);
                    break;
            }
        }

        if (valueIds.Count == 0)
            return;

        // Tracked values are resolved first, including unsaved ones, and each match is removed
        // from valueIds so only untracked ids reach the database query.
        foreach (var entry in context.ChangeTracker.Entries<DictionaryValueEF>())
        {
            if (!valueIds.Remove(entry.Entity.Id))
                continue;

            Merge(state.Saving, BusinessObjectType.DictionaryDefinition, entry.Entity.DictionaryDefinitionId, ItemChangeType.Update);
            if (entry.State != EntityState.Added)
                Merge(state.Saving, BusinessObjectType.DictionaryDefinition, entry.Property(value => value.DictionaryDefinitionId).OriginalValue, ItemChangeType.Update);
        }

        if (valueIds.Count == 0)
            return;

        var query = context.Set<DictionaryValueEF>()
                           .Where(value => valueIds.Contains(value.Id))
                           .Select(value => value.DictionaryDefinitionId)
                           .Distinct();
        // The sync path uses ToList so that SavingChanges does not block on an asynchronous query.
        var definitionIds = async
            ? await query.ToListAsync(cancellationToken).ConfigureAwait(false)
            : query.ToList();
        foreach (var definitionId in definitionIds)
            Merge(state.Saving, BusinessObjectType.DictionaryDefinition, definitionId, ItemChangeType.Update);
    }

    private static void Merge(Dictionary<(BusinessObjectType Type, Guid Id), ItemChangeType> target,
                              BusinessObjectType type,
                              Guid id,
                              ItemChangeType change)
    {
        // An empty id, such as an unset foreign key, is ignored.
        if (id == Guid.Empty)
            return;

        var key = (type, id);
        // Delete always wins, an existing entry is replaced only when it is an Update, and a new
        // key is always added. For example, Create then Update stays Create, Create then Delete
        // becomes Delete, and Delete then Update stays Delete.
        if (!target.TryGetValue(key, out var existing) || change == ItemChangeType.Delete || existing == ItemChangeType.Update)
            target[key] = change;
    }

    private async Task SavedAsync(DbContext context, int result)
    {
        if (!changes.TryGetValue(context, out var state))
            return;

        // result is the row count from SaveChanges; a zero count adds nothing to Pending, yet
        // Saving is cleared either way.
        if (result > 0)
        {
            foreach (var change in state.Saving)
                Merge(state.Pending, change.Key.Type, change.Key.Id, change.Value);
        }

        state.Saving.Clear();
        // Inside a transaction, publishing waits for TransactionCommitted; outside one, the save
        // is already committed.
        if (context.Database.CurrentTransaction == null)
            await PublishAsync(state).ConfigureAwait(false);
    }

    private async Task PublishAsync(Changes state)
    {
        // Pending is copied and emptied before any await, so changes merged during the
        // notifications stay for the next publish.
        var pending = state.Pending.ToArray();
        state.Pending.Clear();
        if (pending.Any(change => change.Key.Type == BusinessObjectType.OrganizationalUnit))
            OrganizationalStructureTreeCache.Invalidate();

        // Each change is sent separately; a failure is logged, the rest still go out, and the
        // failed change is not retried.
        foreach (var change in pending.Where(change => change.Key.Type != BusinessObjectType.OrganizationalUnit))
        {
            try
            {
                await itemChangeHub.NotiffyItemChanged(change.Key.Type, change.Key.Id, change.Value).ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                logger.LogError(exception, "Unable to notify a reference data change for {ObjectType} {ItemId}", change.Key.Type, change.Key.Id);
            }
        }
    }

    private Task CommittedAsync(TransactionEndEventData eventData)
    {
        // A commit publishes only the changes captured under that same transaction id.
        return eventData.Context != null
               && changes.TryGetValue(eventData.Context, out var state)
               && state.TransactionId == eventData.TransactionId
                   ? PublishAsync(state)
                   : Task.CompletedTask;
    }

    /// <summary>
    /// Per-context state: TransactionId is the transaction seen at the last capture, Saving holds
    /// the current save's changes, and Pending holds the changes awaiting commit.
    /// </summary>
    private sealed class Changes
    {
        public Guid? TransactionId;
        public Dictionary<(BusinessObjectType Type, Guid Id), ItemChangeType> Saving = new();
        public Dictionary<(BusinessObjectType Type, Guid Id), ItemChangeType> Pending = new();
    }
}
