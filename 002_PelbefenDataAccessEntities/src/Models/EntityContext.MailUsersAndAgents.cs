/*
 * Configures the Entity Framework Core model for mailbox settings, user groups and their members,
 * agents, agent action definitions, issue approvals, workflow stage actions, license inventories
 * and contracts. Most entity blocks start with a global query filter that hides soft-removed rows.
 * In shared-database multi-tenant mode, that filter also limits rows to the context's DralaDexId.
 * The blocks then set column lengths, key generation, database defaults and foreign-key
 * relationships. Two context members are shared across all blocks: TenancyMode, read once while
 * the model is built, and DralaDexId, read on each query.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.DataAccess.Entities.Models.Licenses;

namespace Pelbefen.DataAccess.Entities.Models
{
    public partial class EntityContext : DbContext
    {
        /// <summary>
        /// Adds configuration for these entity types to the builder it is given. It returns
        /// nothing, so its effect is only the state it leaves on modelBuilder. The filters it adds
        /// capture this context instance, which lets them read DralaDexId at query time.
        /// </summary>
        private void OnModelCreatingMailUsersAndAgents(ModelBuilder modelBuilder)
        {
            #region MailBoxConfigurationEF

            modelBuilder.Entity<MailBoxConfigurationEF>(entity =>
            {
                // Apply DralaDex filtering for MultiTenant_SingleDatabase mode
                if (this.TenancyMode == DatabaseTenancyMode.MultiTenant_SingleDatabase)
                {
                    // The TenancyMode branch runs when the model is built. EF Core normally builds
                    // a model once and reuses it, so later contexts keep the filter chosen here.
                    // DralaDexId inside the lambda is different: EF Core reads it from the
                    // running context on every query. When that value is Guid.Empty, the horizon
                    // test passes for every row, and only removed rows are hidden.
                    entity.HasQueryFilter(e => 
                        e.RemovedById == null && 
                        (this.DralaDexId == Guid.Empty || e.DralaDexId == this.DralaDexId));
                }
                else
                {
                    // Outside shared-database mode there is no tenant test, so the filter only
                    // hides rows whose RemovedById is set. Those rows stay in the table and can be
                    // reached only through IgnoreQueryFilters.
                    entity.HasQueryFilter(e => e.RemovedById == null);
                }

        	    // This index supports the DralaDexId test in the filter above.
        	    entity.HasIndex(e => e.DralaDexId);

                // Neither EF Core nor the database generates this key, so the caller must assign
                // Id before the entity is added.
                entity.Property(e => e.Id).ValueGeneratedNever();

                // No facet is set here, so the property keeps its conventional column type and
                // nullability.
                entity.Property(e => e.IsIncomingMailServerEnabled);

                entity.Property(e => e.IncomingMailServer)
                    .HasMaxLength(255);

                entity.Property(e => e.IncomingMailServerSecurity);

                entity.Property(e => e.Name)
                    .HasMaxLength(255);

                entity.Property(e => e.IsOutgoingMailServerEnabled);

                entity.Property(e => e.OutgoingMailServer)
                    .HasMaxLength(255);

                entity.Property(e => e.OutgoingMailServerPassword)
                    .HasMaxLength(1024);

                entity.Property(e => e.SenderEmail)
                    .HasMaxLength(255);

                entity.Property(e => e.SenderName)
                    .HasMaxLength(255);

                // When the property holds its type's default value, EF Core leaves the column out
                // of the INSERT and the database writes 1. A value explicitly set to that default
                // is therefore stored as 1.
                entity.Property(e => e.IncomingMailSyncInterval)
                    .HasDefaultValue(1);

                entity.Property(e => e.OutgoingMailServerUsername)
                    .HasMaxLength(255);

                // Same mechanism as the sync interval: an unset value is stored as 24 by the
                // database.
                entity.Property(e => e.IncomingMailReadWindowHours)
                    .HasDefaultValue(24);
            });

            #endregion

            #region UserGroupEF

            modelBuilder.Entity<UserGroupEF>(entity =>
            {
                if (this.TenancyMode == DatabaseTenancyMode.MultiTenant_SingleDatabase)
                {
                    // Same filter shape as the mailbox block. For example, with the context's
                    // DralaDexId set to tenant A, a group owned by tenant B is excluded, and so is
                    // a tenant-A group whose RemovedById is set.
                    entity.HasQueryFilter(e => 
                        e.RemovedById == null && 
                        (this.DralaDexId == Guid.Empty || e.DralaDexId == this.DralaDexId));
                }
                else
                {
                    entity.HasQueryFilter(e => e.RemovedById == null);
                }

                // As with mailboxes, the key is caller-assigned and never generated.
                entity.Property(e => e.Id).ValueGeneratedNever();

                entity.Property(e => e.Name)
                    .HasMaxLength(255);

                entity.Property(e => e.Description)
                    .HasMaxLength(1024);

                entity.Property(e => e.DirectoryServiceDn)
                    .HasMaxLength(4000);

                entity.Property(e => e.DirectoryServiceObjectId)
                    .HasMaxLength(255);

                entity.Property(e => e.EmailAddress)
                    .HasMaxLength(255);

                entity.Property(e => e.DisplayName)
                    .HasMaxLength(255);

                entity.Property(e => e.DisplayValue)
                    .HasMaxLength(255);

                // WithMany() has no argument, so the role gets no collection of groups; the link
                // can only be navigated from the group side.
                entity.HasOne(d => d.DefaultRole)
                    .WithMany()
                    .HasForeignKey(d => d.DefaultRoleId);

                entity.HasOne(d => d.DralaDex)
                    .WithMany()
                    .HasForeignKey(d => d.DralaDexId);

                entity.HasOne(d => d.OrganizationalStructure)
                    .WithMany()
                    .HasForeignKey(d => d.OrganizationalStructureId);

                // Unlike the other group links, this one has an inverse collection, UserGroups, on
                // the multiplier entity.
                entity.HasOne(d => d.OrganizationContractBillingRateUnitMultiplier)
                    .WithMany(m => m.UserGroups)
                    .HasForeignKey(d => d.OrganizationContractBillingRateUnitMultiplierId);
            });

            #endregion

            #region UserGroupMemberEF

            modelBuilder.Entity<UserGroupMemberEF>(entity =>
            {
                // Member rows have no removal marker or tenant test of their own here. They are
                // hidden through their group: any member whose UserGroup has a non-null
                // RemovedById drops out of query results.
                modelBuilder.Entity<UserGroupMemberEF>()
                .HasQueryFilter(ugm => ugm.UserGroup.RemovedById == null);

                entity.Property(e => e.Id).ValueGeneratedNever();

                entity.HasOne(d => d.DralaDex)
                    .WithMany()
                    .HasForeignKey(d => d.DralaDexId);

                // Each member row joins one person to one group. Person.UserGroupMember and
                // UserGroup.UserGroupMember are the two inverse collections of this join.
                entity.HasOne(d => d.Person)
                    .WithMany(p => p.UserGroupMember)
                    .HasForeignKey(d => d.PersonId);

                entity.HasOne(d => d.UserGroup)
                    .WithMany(u => u.UserGroupMember)
                    .HasForeignKey(d => d.UserGroupId);
            });

            #endregion

            #region AgentEF

            modelBuilder.Entity<AgentEF>(entity =>
            {
                if (this.TenancyMode == DatabaseTenancyMode.MultiTenant_SingleDatabase)
                {
                    // Agents use the same RemovedById soft-delete and tenant test as groups. The
                    // Id has no ValueGeneratedNever here, so its key generation follows EF Core
                    // convention.
                    entity.HasQueryFilter(e => 
                        e.RemovedById == null && 
                        (this.DralaDexId == Guid.Empty || e.DralaDexId == this.DralaDexId));
                }
                else
                {
                    entity.HasQueryFilter(e => e.RemovedById == null);
                }

                // An agent type owns the Agent collection, and AgentTypeId is the foreign key
                // column on the agent row.
                entity.HasOne(d => d.AgentType)
                    .WithMany(p => p.Agent)
                    .HasForeignKey(d => d.AgentTypeId);

               entity.Property(x => x.AgentVersion).HasMaxLength(255);
               entity.Property(x => x.RegistrationPasswordHash).HasMaxLength(255);
               entity.Property(x => x.Name).HasMaxLength(255);
               entity.Property(x => x.Model).HasMaxLength(255);
               entity.Property(x => x.Vendor).HasMaxLength(255);
               entity.Property(x => x.IMEINo).HasMaxLength(255);
               entity.Property(x => x.SerialNo).HasMaxLength(255);
               entity.Property(x => x.MotherBoardManufacturer).HasMaxLength(255);
               entity.Property(x => x.MotherBoardModel).HasMaxLength(255);
               entity.Property(x => x.MotherBoardVersion).HasMaxLength(255);
               entity.Property(x => x.MotherBoardSerialNumber).HasMaxLength(255);
               entity.Property(x => x.CpuModel).HasMaxLength(255);
               entity.Property(x => x.OperatingSystem).HasMaxLength(255);
               entity.Property(x => x.OperatingSystemVersion).HasMaxLength(255);
               entity.Property(x => x.OperatingSystemBuildVersion).HasMaxLength(255);
               entity.Property(x => x.SecureAndroidId).HasMaxLength(255); 
               entity.Property(x => x.ConnectionGatewayIP).HasMaxLength(255);
               entity.Property(x => x.DNSServer1).HasMaxLength(255);
               entity.Property(x => x.DNSServer2).HasMaxLength(255);
               entity.Property(x => x.DHCPServer).HasMaxLength(255);
               entity.Property(x => x.MacAddress).HasMaxLength(255);
               entity.Property(x => x.FCMToken).HasMaxLength(4000);
               entity.Property(x => x.LoggedUser).HasMaxLength(255);
               entity.Property(x => x.LastLoggedUserLogin).HasMaxLength(255);
               entity.Property(x => x.TeamViewerId).HasMaxLength(255);
               entity.Property(x => x.DomainControllerName).HasMaxLength(255);
               // ITMAgentId is mapped as required, so its column is non-nullable and saving an
               // agent without it fails in the database.
               entity.Property(x => x.ITMAgentId).IsRequired(true);
               entity.Property(x => x.ExternalKey).HasMaxLength(255);
               entity.Property(x => x.HddType).HasMaxLength(255);
               entity.Property(x => x.MemoryMaxSize).HasMaxLength(255);
               entity.Property(x => x.MemorySlotsNumber).HasMaxLength(255);
               entity.Property(x => x.ChassisType).HasMaxLength(255);
               entity.Property(x => x.ChassisSerialNumber).HasMaxLength(255);

               // Attribute values point back to their agent through ParentId; Parent is the
               // reverse navigation.
               entity.HasMany(c => c.AttributeValues)
                   .WithOne(c => c.Parent)
                   .HasForeignKey(c => c.ParentId);
            });

            #endregion

            #region AgentActionDefinitionEF

            modelBuilder.Entity<AgentActionDefinitionEF>(entity =>
            {
                entity.Property(x => x.Name).HasMaxLength(255);
               entity.Property(x => x.Description).HasMaxLength(1024);

                // From this block on, removal is marked by RemovedDate rather than RemovedById.
                // Any non-null date hides the row, and the tenant test works as in the blocks
                // above.
                if (this.TenancyMode == DatabaseTenancyMode.MultiTenant_SingleDatabase)
                {
                    entity.HasQueryFilter(e => 
                        e.RemovedDate == null && 
                        (this.DralaDexId == Guid.Empty || e.DralaDexId == this.DralaDexId));
                }
                else
                {
                    entity.HasQueryFilter(e => e.RemovedDate == null);
                }
           });

            #endregion

            #region IssueApprovalEF

            modelBuilder.Entity<IssueApprovalEF>(entity =>
            {
                if (this.TenancyMode == DatabaseTenancyMode.MultiTenant_SingleDatabase)
                {
                    entity.HasQueryFilter(e => 
                        e.RemovedDate == null && 
                        (this.DralaDexId == Guid.Empty || e.DralaDexId == this.DralaDexId));
                }
                else
                {
                    entity.HasQueryFilter(e => e.RemovedDate == null);
                }

                // An approval belongs to one issue comment, which lists it in Approvals.
                entity.HasOne(d => d.IssueComment)
                    .WithMany(p => p.Approvals)
                    .HasForeignKey(d => d.IssueCommentId);
            });

            #endregion

            #region IssueWorkflowStageActionEF

            modelBuilder.Entity<IssueWorkflowStageActionEF>(entity =>
            {
                if (this.TenancyMode == DatabaseTenancyMode.MultiTenant_SingleDatabase)
                {
                    entity.HasQueryFilter(e => 
                        e.RemovedDate == null && 
                        (this.DralaDexId == Guid.Empty || e.DralaDexId == this.DralaDexId));
                }
                else
                {
                    // Workflow stage actions get only the filter; their columns and relationships
                    // follow convention.
                    entity.HasQueryFilter(e => e.RemovedDate == null);
                }
            });

            #endregion

            #region LicenseInventoryEF

            modelBuilder.Entity<LicenseInventoryEF>(entity =>
            {
                if (this.TenancyMode == DatabaseTenancyMode.MultiTenant_SingleDatabase)
                {
                    entity.HasQueryFilter(e => 
                        e.RemovedDate == null && 
                        (this.DralaDexId == Guid.Empty || e.DralaDexId == this.DralaDexId));
                }
                else
                {
                    // As in the other RemovedDate blocks, a license inventory is hidden once
                    // RemovedDate is set.
                    entity.HasQueryFilter(e => e.RemovedDate == null);
                }

                entity.Property(e => e.Name).HasMaxLength(255);
                entity.Property(e => e.SerialNo).HasMaxLength(255);
                entity.Property(e => e.InvoiceNo).HasMaxLength(255);
                entity.Property(e => e.InventoryNo).HasMaxLength(255);
                entity.Property(e => e.Vendor).HasMaxLength(255);
                entity.Property(e => e.Location).HasMaxLength(255);
                entity.Property(e => e.Description).HasMaxLength(2048);

                // Keys is the one-to-many side: each key row carries LicenseInventoryId and
                // navigates back through LicenseInventory.
                entity.HasMany(e => e.Keys)
                    .WithOne(x => x.LicenseInventory)
                    .HasForeignKey(e => e.LicenseInventoryId);
            });

            #endregion

            #region CRUContractEF

            modelBuilder.Entity<CRUContractEF>(entity =>
            {
                if (this.TenancyMode == DatabaseTenancyMode.MultiTenant_SingleDatabase)
                {
                    entity.HasQueryFilter(e => 
                        e.RemovedDate == null && 
                        (this.DralaDexId == Guid.Empty || e.DralaDexId == this.DralaDexId));
                }
                else
                {
                    // Contracts follow the same RemovedDate filter rule as the blocks above.
                    entity.HasQueryFilter(e => e.RemovedDate == null);
                }

                entity.Property(e => e.Number).HasMaxLength(255);
                entity.Property(e => e.JSFPDepartment).HasMaxLength(255);
                entity.Property(e => e.Subject).HasMaxLength(1500);
                entity.Property(e => e.SubjectValueDescription).HasMaxLength(4000);
                entity.Property(e => e.OxDepartment).HasMaxLength(255);
                entity.Property(e => e.OxLocation).HasMaxLength(255);

                // The organizational structure gets no inverse collection, so this link, like the
                // group links, is one-way from the contract.
                entity.HasOne(e => e.OxOrganizationalStructure)
                    .WithMany()
                    .HasForeignKey(e => e.OxOrganizationalStructureId);
            });

            #endregion
        }
    }
}
