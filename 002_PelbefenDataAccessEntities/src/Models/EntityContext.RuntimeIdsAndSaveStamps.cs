/*
 * Before each async save, stamps change data onto tracked entities and issues, then lets the base
 * context write the changes. Added and modified entities that implement IModificationInformation
 * get the current person's user identity id, short name and a UTC time. Each issue touched by the
 * save gets a new Stamp through a direct database update, and knowledge base post ratings get a
 * LastUpdatedDate. The person id given to the constructor drives the two lookup queries, so the
 * context must be built with the right person for the audit values to be correct.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Entities.ModelPartials;
using Pelbefen.Shared;
using Pelbefen.Utilities;

namespace Pelbefen.DataAccess.Entities.Models;

public partial class EntityContext : DbContext
{
    /// <summary>
    /// The ids, language and tenancy mode are fixed for the life of the context, and the private
    /// setters leave only this class able to change them.
    /// </summary>
    public EntityContext(
        DbContextOptions<EntityContext> options,
        Guid webhostRuntimeId,
        Guid dralaDexId,
        Guid? personId,
        LanguageCode languageCode,
        DatabaseTenancyMode tenancyMode)
        : base(options)
    {
        WebhostRuntimeId = webhostRuntimeId;
        DralaDexId = dralaDexId;
        PersonId = personId;
        UserLanguage = languageCode;
        TenancyMode = tenancyMode;
    }

    public Guid WebhostRuntimeId { get; private set; }
    public Guid DralaDexId { get; private set; }
    public Guid? PersonId { get; private set; }
    public LanguageCode UserLanguage { get; private set; }

    /// <summary>
    /// The three handlers run first so the values they set on tracked entities are part of what the
    /// base save writes. The issue stamp update is sent to the database during this step, before
    /// the tracked changes.
    /// </summary>
    public override async Task<int> SaveChangesAsync(CancellationToken cancellationToken = default)
    {
        await HandleIModificationInformation();
        await HandleIIssueUpdatingComponent();
        HandleKnowledgeBasePostRatingUpdate();

        return await base.SaveChangesAsync(cancellationToken);
    }

    //We can't audit the audit table, right
    bool AuditedTable(string tableName) => tableName != "AuditWebhostRuntime" && tableName != "DralaDex";

    /// <summary>
    /// Both lookups run only when at least one added or modified entry exists. Otherwise no
    /// database round trip is made.
    /// </summary>
    private async Task HandleIModificationInformation()
    {
        Guid? userIdentityId = null;
        var personFullName = string.Empty;
        var addedEntities = ChangeTracker.Entries().Where(x => x.Entity is IModificationInformation && x.State == EntityState.Added);
        var updatedEntities = ChangeTracker.Entries().Where(x => x.Entity is IModificationInformation && x.State == EntityState.Modified);
        //Retrieve the userIdentityId and person full name from the database
        if (addedEntities.Any() || updatedEntities.Any())
        {
            userIdentityId = await QueryUserIdentityId();
            personFullName = await QueryPersonFullName();
        }
        //Update the UserIdentityId for the changed entries
        foreach (var entry in addedEntities)
        {
            // A CreatedBy value that is already set is kept, but CreatedByUserId and CreatedDate
            // are always overwritten.
            if (string.IsNullOrWhiteSpace((entry.Entity as IModificationInformation).CreatedBy))
                (entry.Entity as IModificationInformation).CreatedBy = personFullName;
            (entry.Entity as IModificationInformation).CreatedByUserId = userIdentityId;
            (entry.Entity as IModificationInformation).CreatedDate = DateTime.UtcNow;
        }
        // Modified entries always get the current name, even when it is empty because no person
        // was found.
        foreach (var entry in updatedEntities)
        {
            (entry.Entity as IModificationInformation).UpdatedBy = personFullName;
            (entry.Entity as IModificationInformation).UpdatedByUserId = userIdentityId;
            (entry.Entity as IModificationInformation).UpdatedDate = DateTime.UtcNow;
        }
    }

    private async Task HandleIIssueUpdatingComponent()
    {
        var addedEntities = ChangeTracker.Entries().Where(x => (x.Entity is IIssueUpdatingComponent || x.Entity is AttributeValueEF<IssueEF>) && x.State == EntityState.Added).Select(x => x.Entity);
        // Every added and modified match is looked at, so each issue they belong to gets a new
        // stamp in this save.
        var modifiedEntities = ChangeTracker.Entries().Where(x => (x.Entity is IIssueUpdatingComponent || x.Entity is AttributeValueEF<IssueEF>) && x.State == EntityState.Modified).Select(x => x.Entity);
        // Ids come from the component's GetIssueId or from an issue attribute value's ParentId.
        // One issue may be listed several times, which Contains below tolerates.
        var issueIds = new List<Guid?>();
        foreach (var addedEntity in addedEntities)
        {
            if (addedEntity is IIssueUpdatingComponent)
                issueIds.Add((addedEntity as IIssueUpdatingComponent).GetIssueId());
            else if (addedEntity is AttributeValueEF<IssueEF>)
                issueIds.Add((addedEntity as AttributeValueEF<IssueEF>).ParentId);
        }
        foreach (var modifiedEntity in modifiedEntities)
        {
            if (modifiedEntity is IIssueUpdatingComponent)
                issueIds.Add((modifiedEntity as IIssueUpdatingComponent).GetIssueId());
            else if (modifiedEntity is AttributeValueEF<IssueEF>)
                issueIds.Add((modifiedEntity as AttributeValueEF<IssueEF>).ParentId);
        }
        // Entries with no issue, null or Guid.Empty, are dropped so they don't match any row.
        issueIds.RemoveAll(x => x is null || x == Guid.Empty);
        // Without any issue id, the bulk update is skipped.
        if (issueIds.Count == 0) return;
        await this.Issue.Where(x => issueIds.Contains(x.Id)).ExecuteUpdateAsync(x => x.SetProperty(y => y.Stamp, y => Guid.NewGuid()));//We cannot save the issueEF otherwise we would mix up the actual update with modifying the stamp.
    }
    /// <summary>
    /// Added and modified ratings are treated alike, so LastUpdatedDate ends up as the UTC time of
    /// the latest save.
    /// </summary>
    void HandleKnowledgeBasePostRatingUpdate()
    {
        var addedEntities = ChangeTracker.Entries().Where(x => x.Entity is KnowledgeBasePostRatingEF && x.State == EntityState.Added);
        var updatedEntities = ChangeTracker.Entries().Where(x => (x.Entity is KnowledgeBasePostRatingEF) && x.State == EntityState.Modified);
        foreach (var entry in addedEntities)
        {
            ((KnowledgeBasePostRatingEF)entry.Entity).LastUpdatedDate = DateTime.UtcNow;
        }
        foreach (var entry in updatedEntities)
        {
            ((KnowledgeBasePostRatingEF)entry.Entity).LastUpdatedDate = DateTime.UtcNow;
        }
    }

    public async Task<Guid?> QueryUserIdentityId()
    {
        var val = await UserIdentity.Where(x => x.PersonId == this.PersonId).Select(x => x.Id).FirstOrDefaultAsync();
        // FirstOrDefaultAsync gives Guid.Empty when no identity matches, and that is returned as
        // null.
        if (val == default) return null;
        return val;
    }
    public async Task<string> QueryPersonFullName()
    {
        // The name is built in the query. For example "Ana", "Maria", "Kovac" gives "Ana Maria
        // K.", and "Ana", "", "Kovac" gives "Ana  K.", which the Replace turns into "Ana K.".
        // Without a matching person the result is an empty string.
        return await Person.Where(x => x.Id == this.PersonId).Select(x => (x.FirstName + " " + x.MidName + " " + (x.LastName != null ? x.LastName.Substring(0, 1) + "." : "")).Replace("  ", " ").Trim()).FirstOrDefaultAsync() ?? string.Empty;
    }
}
