/*
 * Builds the Entity Framework Core model for issues, organizational structures, location
 * structures and persons: query filters, indexes, column sizes, defaults and foreign-key
 * relationships. A single private method holds all four configurations. It reads TenancyMode while
 * the model is built, and that value picks which query filter goes into the model. DralaDexId, in
 * contrast, is read from the context each time a query runs. Each entity gets a soft-delete filter
 * on RemovedById, and in the shared-database mode also a tenant filter.
 */
using Microsoft.EntityFrameworkCore;
using System;

namespace Pelbefen.DataAccess.Entities.Models
{
    /// <summary>
    /// Provides the Entity Framework context for accessing and managing application data stored in the database.
    /// </summary>
    /// <remarks>
    /// EntityContext supports multiple database tenancy configurations, including single-tenant,
    /// and shared schema models.
    /// All interactions with entity sets should be performed through this context instance.
    /// </remarks>
    public partial class EntityContext : DbContext
    {
        /// <summary>
        /// Configures the model's entity types, relationships, and constraints for the current database context.
        /// </summary>
        /// <remarks>
        /// This method defines multi-tenant query filters, property constraints, default values, and other metadata for
        /// each entity based on the application's tenancy mode. It should be called as part of the context's model
        /// configuration process and is typically invoked internally by Entity Framework Core during context
        /// initialization or model creation.
        /// </remarks>
        /// <param name="modelBuilder">The builder used to construct the entity model for the context. Cannot be null.</param>
        private void OnModelCreatingIssuesStructuresAndPersons(ModelBuilder modelBuilder)
        {
            // Issue has the widest setup: seven single-column indexes, string limits, and 26
            // relationships (25 references plus the AttributeValues collection). None of the Issue
            // relationships sets OnDelete, so EF Core convention decides their delete behavior
            // based on whether each foreign key is nullable.
            modelBuilder.Entity<IssueEF>(entity =>
            {
                // TenancyMode is tested once, while the model is built and not per query, so it
                // fixes which filter expression is stored. The same test is repeated for each of
                // the four entities below.
                if (this.TenancyMode == DatabaseTenancyMode.MultiTenant_SingleDatabase)
                {
                    // DralaDexId is read from this context instance each time a query runs,
                    // not when the model is built, so every context filters by its own tenant.
                    // When it equals Guid.Empty the tenant test passes for every row and only
                    // soft-deleted issues are hidden. Rows with RemovedById set are left out of
                    // all queries and navigation loads unless IgnoreQueryFilters is used.
                    entity.HasQueryFilter(e => e.RemovedById == null && (this.DralaDexId == Guid.Empty || e.DralaDexId == this.DralaDexId));
                }
                else
                {
                    // Outside the shared-database mode only soft deletion is filtered and
                    // DralaDexId plays no part in reads, so rows of every tenant in the database
                    // are returned.
                    entity.HasQueryFilter(e => e.RemovedById == null);
                }

                // Each HasIndex call creates its own non-unique single-column index; none of them
                // is composite.
                entity.HasIndex(x => x.CreatedDate);
                entity.HasIndex(x => x.UpdatedDate);
                entity.HasIndex(x => x.ArchivedDate);
                entity.HasIndex(x => x.Number);
                entity.HasIndex(x => x.IsTemplate);
                entity.HasIndex(x => x.RemovedById);
                entity.HasIndex(x => x.ReporterId);

                // ValueGeneratedNever means EF Core neither generates nor expects a generated key,
                // so the caller must set Id before adding an issue.
                entity.Property(e => e.Id).ValueGeneratedNever();

                entity.Property(e => e.ClosedDate);
                entity.Property(e => e.CreatedDate);
                entity.Property(e => e.DueDate);
                // HasMaxLength sets the column width, for example 255 characters for Number; a
                // longer value is rejected by the database on save rather than shortened by EF
                // Core.
                entity.Property(e => e.Number).HasMaxLength(255);
                entity.Property(e => e.ChangeNumber).HasMaxLength(255);
                entity.Property(e => e.Subject).HasMaxLength(512);
                entity.Property(e => e.ReporterEmail).HasMaxLength(255);
                entity.Property(e => e.ReporterPhoneNumber).HasMaxLength(255);
                entity.Property(e => e.ReporterDepartment).HasMaxLength(255);
                entity.Property(e => e.ReporterJobTitle).HasMaxLength(255);
                entity.Property(e => e.AuthorJobTitle).HasMaxLength(255);
                entity.Property(e => e.ReporterLocation).HasMaxLength(255);
                entity.Property(e => e.ReporterCompany).HasMaxLength(255);
                entity.Property(e => e.ReporterCostCenter).HasMaxLength(255);
                // ValueGeneratedNever overrides the convention that treats a property with a
                // database default as generated on add, so EF Core always writes the entity's own
                // value on insert. The default of false then only applies to rows inserted without
                // this column.
                entity.Property(e => e.IsTemplate).ValueGeneratedNever().HasDefaultValue(false);
                entity.Property(e => e.IsQuestionnaireFill).ValueGeneratedNever().HasDefaultValue(false);
                entity.Property(e => e.ExternalKey).HasMaxLength(255);
                entity.Property(e => e.ExternalKeyTemporary).HasMaxLength(255);
                entity.Property(e => e.JiraIssueId).HasMaxLength(255);
                entity.Property(e => e.RecipientEmail).HasMaxLength(4096);
                entity.Property(e => e.RecipientMails).HasMaxLength(4096);
                entity.Property(e => e.RecipientMailsCc).HasMaxLength(4096);
                entity.Property(e => e.RecipientMailsBcc).HasMaxLength(4096);

                // WithMany() without an argument, used here and in several references below, maps
                // the link with no collection on the principal side, so it can only be navigated
                // from the issue.
                entity.HasOne(d => d.ReporterOrganizationalStructure)
                    .WithMany(x => x.Issue)
                    .HasForeignKey(d => d.ReporterOrganizationalStructureId);

                entity.HasOne(d => d.ReporterLocationStructure)
                    .WithMany()
                    .HasForeignKey(d => d.ReporterLocationStructureId);

                entity.HasOne(d => d.CommunicationChannel)
                    .WithMany(p => p.Issue)
                    .HasForeignKey(d => d.CommunicationChannelId);

                entity.HasOne(d => d.IssueCategory)
                    .WithMany(p => p.Issue)
                    .HasForeignKey(d => d.IssueCategoryId);

                entity.HasOne(d => d.IssueImpact)
                    .WithMany(p => p.Issue)
                    .HasForeignKey(d => d.IssueImpactId);

                entity.HasOne(d => d.IssueUrgency)
                    .WithMany(p => p.Issue)
                    .HasForeignKey(d => d.IssueUrgencyId);

                entity.HasOne(d => d.IssuePriority)
                    .WithMany(p => p.Issue)
                    .HasForeignKey(d => d.IssuePriorityId);

                entity.HasOne(d => d.JiraIssuePriority)
                    .WithMany(p => p.Issue)
                    .HasForeignKey(d => d.JiraIssuePriorityId);

                // Reporter and Author name distinct inverse collections, IssueReporter and
                // IssueAuthor. This keeps each collection limited to the issues linked through its
                // own foreign key.
                entity.HasOne(d => d.Reporter)
                    .WithMany(p => p.IssueReporter)
                    .HasForeignKey(d => d.ReporterId);

                entity.HasOne(d => d.Author)
                    .WithMany(p => p.IssueAuthor)
                    .HasForeignKey(d => d.AuthorId);

                entity.HasOne(d => d.ReporterOrganization)
                    .WithMany(p => p.IssueReporter)
                    .HasForeignKey(d => d.ReporterOrganizationId);

                entity.HasOne(d => d.AssigneeGroup)
                    .WithMany(p => p.Issue)
                    .HasForeignKey(d => d.AssigneeGroupId);

                entity.HasOne(d => d.ObserverGroup)
                    .WithMany()
                    .HasForeignKey(d => d.ObserverGroupId);

                entity.HasOne(d => d.DralaDex)
                    .WithMany()
                    .HasForeignKey(d => d.DralaDexId);

                // AttributeValues is the only collection configured from the Issue side; each
                // value's ParentId points back to its issue.
                entity.HasMany(c => c.AttributeValues)
                    .WithOne(c => c.Parent)
                    .HasForeignKey(c => c.ParentId);

                // RemovedById is also the soft-delete marker tested by the filter above. Setting
                // it hides the issue from ordinary queries while the row stays in the table.
                entity.HasOne(d => d.RemovedBy)
                    .WithMany(p => p.RemovedIssues)
                    .HasForeignKey(d => d.RemovedById);

                entity.HasOne(d => d.ServiceRecipient)
                    .WithMany(p => p.IssueServiceRecipient)
                    .HasForeignKey(d => d.ServiceRecipientId);

                entity.HasOne(d => d.ReporterUserGroup)
                    .WithMany()
                    .HasForeignKey(d => d.ReporterUserGroupId);

                entity.HasOne(d => d.UnconfirmedBy)
                    .WithMany()
                    .HasForeignKey(d => d.UnconfirmedById);
                // This call and the other bare Property calls add no facet; those columns keep
                // their conventional mapping.
                entity.Property(e => e.UnconfirmedDate);

                entity.HasOne(d => d.ResumedBy)
                    .WithMany()
                    .HasForeignKey(d => d.ResumedById);

                entity.HasOne(d => d.CanceledBy)
                    .WithMany()
                    .HasForeignKey(d => d.CanceledById);

                entity.HasOne(d => d.ServiceRecipientLocationStructure)
                    .WithMany()
                    .HasForeignKey(d => d.ServiceRecipientLocationStructureId);

                entity.HasOne(d => d.ServiceRecipientOrganizationalStructure)
                    .WithMany()
                    .HasForeignKey(d => d.ServiceRecipientOrganizationalStructureId);

                entity.HasOne(x => x.JiraIssueStatus)
                    .WithMany(x => x.Issue)
                    .HasForeignKey(d => d.JiraIssueStatusId);

                entity.HasOne(d => d.JiraTransferredBy)
                    .WithMany()
                    .HasForeignKey(d => d.JiraTransferredById);

                entity.HasOne(d => d.JiraProject)
                    .WithMany()
                    .HasForeignKey(d => d.JiraProjectId);

                entity.Property(e => e.PlannedChangeDate);
            });
            // Organizational structures use the same tenant-aware soft-delete filter, and add
            // Restrict deletes and a self-referencing parent link.
            modelBuilder.Entity<OrganizationalStructureEF>(entity =>
            {
                if (this.TenancyMode == DatabaseTenancyMode.MultiTenant_SingleDatabase)
                {
                    entity.HasQueryFilter(e => e.RemovedById == null && (this.DralaDexId == Guid.Empty || e.DralaDexId == this.DralaDexId));
                }
                else
                {
                    entity.HasQueryFilter(e => e.RemovedById == null);
                }

                // IsClustered(false) is specific to SQL Server: the primary key is created as a
                // nonclustered index, so it does not fix the physical row order.
                entity.HasKey(e => e.Id).IsClustered(false);

                entity.Property(e => e.Id).ValueGeneratedNever();

                entity.Property(e => e.Description).HasMaxLength(255);
                // Name is required, so it maps to a non-nullable column and saving a structure
                // with a null Name fails.
                entity.Property(e => e.Name).IsRequired().HasMaxLength(255);
                entity.Property(e => e.FullPathName).HasMaxLength(4000);
                entity.Property(e => e.DirectoryServiceDn).HasMaxLength(4000);
                entity.Property(e => e.DirectoryServiceObjectId).HasMaxLength(255);

                // With Restrict, deleting a tenant or organization fails while any structure still
                // references it; the structures are neither deleted nor nulled.
                entity.HasOne(d => d.DralaDex)
                    .WithMany()
                    .HasForeignKey(d => d.DralaDexId)
                    .OnDelete(DeleteBehavior.Restrict);

                entity.HasOne(d => d.Organization)
                    .WithMany(p => p.OrganizationalStructure)
                    .HasForeignKey(d => d.OrganizationId)
                    .OnDelete(DeleteBehavior.Restrict);

                // ParentId and InverseParent form a tree in which a node's children are reached
                // through InverseParent. The delete behavior of this self-reference is left to
                // convention.
                entity.HasOne(d => d.Parent)
                    .WithMany(p => p.InverseParent)
                    .HasForeignKey(d => d.ParentId);

                entity.Property(e => e.IdentificationNumber).HasMaxLength(255);

                // Disabled has a database default of false and is not marked ValueGeneratedNever.
                // EF Core may therefore omit a false value from the insert and let the default
                // fill it, which gives the same stored result.
                entity.Property(e => e.Disabled).HasDefaultValue(false);
            });
            // Location structures repeat the organizational structure setup. They add address
            // fields, a Restrict link to a type, and attribute values.
            modelBuilder.Entity<LocationStructureEF>(entity =>
            {

                if (this.TenancyMode == DatabaseTenancyMode.MultiTenant_SingleDatabase)
                {
                    entity.HasQueryFilter(e => e.RemovedById == null && (this.DralaDexId == Guid.Empty || e.DralaDexId == this.DralaDexId));
                }
                else
                {
                    entity.HasQueryFilter(e => e.RemovedById == null);
                }

                entity.HasKey(e => e.Id).IsClustered(false);

                entity.Property(e => e.Id).ValueGeneratedNever();

                entity.Property(e => e.Description).HasMaxLength(255);

                entity.Property(e => e.Name).IsRequired().HasMaxLength(255);

                entity.HasOne(d => d.DralaDex)
                    .WithMany()
                    .HasForeignKey(d => d.DralaDexId)
                    .OnDelete(DeleteBehavior.Restrict);

                entity.HasOne(d => d.Organization)
                    .WithMany(p => p.LocationStructure)
                    .HasForeignKey(d => d.OrganizationId)
                    .OnDelete(DeleteBehavior.Restrict);

                entity.HasOne(d => d.Parent)
                    .WithMany(p => p.InverseParent)
                    .HasForeignKey(d => d.ParentId);

                entity.Property(e => e.AddressCity).HasMaxLength(255);

                entity.Property(e => e.AddressStreet).HasMaxLength(255);

                entity.Property(e => e.AddressZipCode).HasMaxLength(255);

                entity.Property(e => e.PhoneNumbers).HasMaxLength(255);
                entity.Property(e => e.TerritorialCode).HasMaxLength(255);

                entity.Property(e => e.IdentificationNumber).HasMaxLength(255);

                // LocationStructureType is also Restrict, so a type cannot be deleted while any
                // location structure refers to it.
                entity.HasOne(d => d.LocationStructureType)
                    .WithMany()
                    .HasForeignKey(d => d.LocationStructureTypeId)
                    .OnDelete(DeleteBehavior.Restrict);

                // As on Issue, attribute values point back to their location structure through
                // ParentId.
                entity.HasMany(c => c.AttributeValues)
                    .WithOne(c => c.Parent)
                    .HasForeignKey(c => c.ParentId);

            });
            // Persons use the same filter and a caller-assigned Id. No HasKey call is made here,
            // so the key is found by convention and keeps the default clustering.
            modelBuilder.Entity<PersonEF>(entity =>
            {

                if (this.TenancyMode == DatabaseTenancyMode.MultiTenant_SingleDatabase)
                {
                    entity.HasQueryFilter(e => e.RemovedById == null && (this.DralaDexId == Guid.Empty || e.DralaDexId == this.DralaDexId));
                }
                else
                {
                    entity.HasQueryFilter(e => e.RemovedById == null);
                }

                entity.Property(e => e.Id).ValueGeneratedNever();

                // FirstName and LastName are both required, so a person missing either one cannot
                // be saved.
                entity.Property(e => e.FirstName).IsRequired().HasMaxLength(255);

                entity.Property(e => e.LastName).IsRequired().HasMaxLength(255);

                entity.Property(e => e.DisplayName).HasMaxLength(255);

                entity.Property(e => e.DisplayValue).HasMaxLength(4000);

                entity.Property(e => e.IdentificationNumber).HasMaxLength(255);

                entity.Property(e => e.NationalIdNumber).HasMaxLength(255);

                entity.Property(e => e.DirectoryServiceDn).HasMaxLength(4000);

                entity.Property(e => e.DirectoryServiceObjectId).HasMaxLength(255);

                // Disabled and IsVIP take the integer 0 as their database default, not false; the
                // value is written into migrations as given.
                entity.Property(e => e.Disabled).HasDefaultValue(0);

                entity.Property(e => e.RedmineUserId).HasMaxLength(255);

                entity.HasOne(d => d.DralaDex)
                    .WithMany()
                    .HasForeignKey(d => d.DralaDexId)
                    .OnDelete(DeleteBehavior.Restrict);

                // One photo file resource can be shared by many persons through its Person
                // collection.
                entity.HasOne(d => d.PhotoFileResource)
                    .WithMany(p => p.Person)
                    .HasForeignKey(d => d.PhotoFileResourceId);

                entity.HasMany(c => c.AttributeValues)
                    .WithOne(c => c.Parent)
                    .HasForeignKey(c => c.ParentId);

                // OrganizationalStructures is a plain text column limited to 255 characters,
                // separate from the organizational structure entities configured above.
                entity.Property(e => e.OrganizationalStructures).HasMaxLength(255);

                entity.Property(e => e.ExternalKey).HasMaxLength(255);

                entity.Property(e => e.ExternalName).HasMaxLength(255);

                entity.Property(e => e.JiraUserId).HasMaxLength(255);

                entity.Property(e => e.EmploymentStart);

                entity.Property(e => e.Notes).HasMaxLength(4000);

                entity.Property(e => e.IsVIP).HasDefaultValue(0);
            });
        }
    }
}
