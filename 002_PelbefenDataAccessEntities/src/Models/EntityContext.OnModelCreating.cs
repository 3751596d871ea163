using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Microsoft.Extensions.Logging;
using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Entities.Models
{
    public partial class EntityContext : DbContext
    {
        protected override void OnModelCreating(ModelBuilder b)
        {
            #region CustomConverter

            #region DateTimeKindConverter 

            /*
              Many Databases will store it as UTC
              But for the time being we make sure that everything comes and gets lifted no matter where as UTC

            */
            var datetimeConverter = new ValueConverter<DateTime, DateTime>(
                v => DateTime.SpecifyKind(v, DateTimeKind.Utc),
                v => DateTime.SpecifyKind(v, DateTimeKind.Utc)
            );

            // Null passes through unchanged in both directions.
            var nullableDateTimeConverter = new ValueConverter<DateTime?, DateTime?>(
                v => v == null ? null : DateTime.SpecifyKind(v.Value, DateTimeKind.Utc),
                v => v == null ? null : DateTime.SpecifyKind(v.Value, DateTimeKind.Utc)
            );

            // Only entity types already in the model at this point get the UTC converters. A type
            // first added by a later b.Entity call below is not covered.
            foreach (var et in b.Model.GetEntityTypes())
            {
                foreach (var p in null ?? et.ClrType.GetProperties())
                {
                    // Matches the type exactly, so DateTime and DateTime? each need their own
                    // converter. DateTimeOffset and other types are left alone.
                    if (p.PropertyType == typeof(DateTime))
                        b.Entity(et.ClrType).Property(p.Name).HasConversion(datetimeConverter);
                    else if (p.PropertyType == typeof(DateTime?))
                        b.Entity(et.ClrType).Property(p.Name).HasConversion(nullableDateTimeConverter);
                }
            }

            #endregion

            #endregion CustomConverter

            #region Entity Definitions
            // TenancyMode is read once, while the model is built, so the choice of filter is fixed
            // in the model. DralaDexId in the lambda is read from the current context
            // instance on every query. IgnoreQueryFilters drops the removal check and the tenant
            // check together.
            b.Entity<AttributeDefinitionEF>(entity =>
            {
                // Configure multi-tenancy query filter for AttributeDefinition
                if (this.TenancyMode == DatabaseTenancyMode.MultiTenant_SingleDatabase)
                {
                    // Filter by both RemovedDate == null and DralaDexId == DralaDexId
                    // if DralaDexId is not set (Guid.Empty), only filter by RemovedDate
                    entity.HasQueryFilter(e => e.RemovedDate == null && (DralaDexId == Guid.Empty || e.DralaDexId == DralaDexId));
                }
                else
                {
                    // Single tenant: just filter by RemovedDate
                    entity.HasQueryFilter(e => e.RemovedDate == null);
                }

                // Id is never generated, so the caller must set it before saving. A second row
                // with the same Id fails on the key.
                entity.HasKey(e => e.Id)
                    .IsClustered(false);

                entity.Property(e => e.Id)
                    .ValueGeneratedNever();

                entity.Property(e => e.Name)
                    .IsRequired()
                    .HasMaxLength(255);

                entity.Property(e => e.DataType).IsRequired();

                entity.Property(e => e.Required).HasDefaultValue(false);

                entity.Property(e => e.AvailableForForm).HasDefaultValue(true);

                entity.Property(e => e.Unique).HasDefaultValue(false);

                entity.Property(e => e.UserDefined).HasDefaultValue(false);

                entity.Property(e => e.Module).HasDefaultValue(0);

                entity.Property(e => e.BusinessObject).HasDefaultValue(0);

                entity.Property(e => e.IsVisibleOutsideForm).HasDefaultValue(true);

                entity.Property(e => e.ToolTip).HasMaxLength(4000);

                entity.Property(e => e.Mask).HasMaxLength(4000);

                entity.Property(e => e.Regex).HasMaxLength(4000);

                entity.Property(e => e.ValueDisplayTemplate).HasMaxLength(4000);

                entity.Property(e => e.ExternalKey).HasMaxLength(255);
            });


            b.Entity<ConfigurationItemRelationEF>(entity =>
            {
                // Configure multi-tenancy query filter for ConfigurationItemRelation
                if (this.TenancyMode == DatabaseTenancyMode.MultiTenant_SingleDatabase)
                {
                    // Filter by both RemovedDate == null and DralaDexId == DralaDexId
                    // if DralaDexId is not set (Guid.Empty), only filter by RemovedDate
                    entity.HasQueryFilter(e => e.RemovedDate == null && (DralaDexId == Guid.Empty || e.DralaDexId == DralaDexId));
                }
                else
                {
                    // Single tenant: just filter by RemovedDate
                    entity.HasQueryFilter(e => e.RemovedDate == null);
                }

                entity.HasKey(e => e.Id)
                    .IsClustered(false);

                // These indexes cover lookups by each foreign key.
                entity.HasIndex(e => e.ChildConfigurationItemId);

                entity.HasIndex(e => e.ConfigurationItemRelationTypeId);

                entity.HasIndex(e => e.ParentConfigurationItemId);

                entity.Property(e => e.Id)
                    .ValueGeneratedNever();

                // Deleting a configuration item does not remove its relations. EF nulls the key
                // only on relations it is tracking, and the database takes no action. Any
                // untracked row that still references the item makes the delete fail.
                entity.HasOne(d => d.ChildConfigurationItem)
                    .WithMany(p => p.ConfigurationItemRelationChildConfigurationItem)
                    .HasForeignKey(d => d.ChildConfigurationItemId)
                    .OnDelete(DeleteBehavior.ClientSetNull);

                entity.HasOne(d => d.ConfigurationItemRelationType)
                    .WithMany(p => p.ConfigurationItemRelation)
                    .HasForeignKey(d => d.ConfigurationItemRelationTypeId)
                    .OnDelete(DeleteBehavior.ClientSetNull);

                entity.HasOne(d => d.ParentConfigurationItem)
                    .WithMany(p => p.ConfigurationItemRelationParentConfigurationItem)
                    .HasForeignKey(d => d.ParentConfigurationItemId)
                    .OnDelete(DeleteBehavior.ClientSetNull);

                entity.Property(x => x.CreatedBy).HasMaxLength(255);
                entity.Property(x => x.RemovedBy).HasMaxLength(255);
                entity.Property(x => x.DisabledBy).HasMaxLength(255);
            });

            // Removal on this type and on FormDefinitionEF is marked by RemovedById, not by
            // RemovedDate as on the two types above.
            b.Entity<ContactEF>(entity =>
            {
                // Configure multi-tenancy query filter for Contact
                if (this.TenancyMode == DatabaseTenancyMode.MultiTenant_SingleDatabase)
                {
                    // Filter by both RemovedById == null and DralaDexId == DralaDexId
                    // if DralaDexId is not set (Guid.Empty), only filter by RemovedById
                    entity.HasQueryFilter(e => e.RemovedById == null && (DralaDexId == Guid.Empty || e.DralaDexId == DralaDexId));
                }
                else
                {
                    // Single tenant: just filter by RemovedById
                    entity.HasQueryFilter(e => e.RemovedById == null);
                }

                entity.HasKey(e => e.Id)
                    .IsClustered(false);

                entity.Property(e => e.Id)
                    .ValueGeneratedNever();

                entity.Property(e => e.AddressCity)
                    .HasMaxLength(4000);

                entity.Property(e => e.AddressCountry)
                    .HasMaxLength(4000);

                entity.Property(e => e.AddressProvince)
                    .HasMaxLength(4000);

                entity.Property(e => e.AddressStreet)
                    .HasMaxLength(4000);

                entity.Property(e => e.AddressZipCode)
                    .HasMaxLength(4000);

                entity.Property(e => e.Description)
                    .HasMaxLength(2048);

                entity.Property(e => e.EmailAddress)
                    .HasMaxLength(255);

                entity.Property(e => e.ProxyEmailAddresses)
                    .HasMaxLength(4000);

                entity.Property(e => e.MobilePhone)
                    .HasMaxLength(255);

                entity.Property(e => e.FaxNumber)
                    .HasMaxLength(255);

                entity.Property(e => e.WWWAddress)
                    .HasMaxLength(255);

                entity.Property(e => e.Name)
                    .IsRequired()
                    .HasMaxLength(255);

                entity.Property(e => e.StationaryPhone)
                    .HasMaxLength(255);

                entity.Property(e => e.DirectoryServiceDn)
                    .HasMaxLength(4000);

                entity.Property(e => e.DirectoryServiceObjectId)
                    .HasMaxLength(255);

                // Deleting the tenant row is not cascaded to its contacts. Only tracked contacts
                // get their DralaDexId cleared.
                entity.HasOne(d => d.DralaDex)
                    .WithMany()
                    .HasForeignKey(d => d.DralaDexId)
                    .OnDelete(DeleteBehavior.ClientSetNull);

                // No delete behavior is set here, so EF's convention applies. It cascades when
                // ParentId is required and uses ClientSetNull when ParentId is optional.
                entity.HasMany(c => c.AttributeValues)
                    .WithOne(c => c.Parent)
                    .HasForeignKey(c => c.ParentId);
            });

            b.Entity<FormDefinitionEF>(entity =>
            {
                // Configure multi-tenancy query filter for FormDefinition
                if (this.TenancyMode == DatabaseTenancyMode.MultiTenant_SingleDatabase)
                {
                    // Filter by both RemovedById == null and DralaDexId == DralaDexId
                    // if DralaDexId is not set (Guid.Empty), only filter by RemovedById
                    entity.HasQueryFilter(e => e.RemovedById == null && (DralaDexId == Guid.Empty || e.DralaDexId == DralaDexId));
                }
                else
                {
                    // Single tenant: just filter by RemovedById
                    entity.HasQueryFilter(e => e.RemovedById == null);
                }

                // No HasKey is given, so the key comes from convention, and on SQL Server it is
                // clustered, unlike the other three types.
                entity.Property(e => e.Id)
                    .ValueGeneratedNever();

                entity.Property(e => e.Name)
                    .IsRequired()
                    .HasMaxLength(255);

                entity.Property(e => e.SystemFormCode);

                entity.Property(e => e.IsWorkflowForm).HasDefaultValue(false);

                entity.Property(e => e.Agent).HasDefaultValue(false);

                entity.Property(e => e.User).HasDefaultValue(false);

                // No delete behavior is set here either, so the convention depends on whether
                // DralaDexId is nullable.
                entity.HasOne(d => d.DralaDex)
                    .WithMany()
                    .HasForeignKey(d => d.DralaDexId);
            });

            // The other pieces of the model configuration (EntityContext.AssetsAndKnowledgeBase.cs,
            // .IssuesStructuresAndPersons.cs, .MailUsersAndAgents.cs).
            OnModelCreatingAssetsAndKnowledgeBase(b);
            OnModelCreatingIssuesStructuresAndPersons(b);
            OnModelCreatingMailUsersAndAgents(b);
            OnModelCreatingRelationships(b);
        }
        #endregion
    }
}
