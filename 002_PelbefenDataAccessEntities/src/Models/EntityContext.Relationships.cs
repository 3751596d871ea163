using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Entities.Models.Network;

namespace Pelbefen.DataAccess.Entities.Models;

public partial class EntityContext : DbContext
{
    /// <summary>
    /// Relationships that EF Core cannot tell apart by convention or by attributes.
    /// </summary>
    private void OnModelCreatingRelationships(ModelBuilder modelBuilder)
    {
        // An interface connection joins the interfaces it was seen on (many-to-many through
        // Connections) and names the two interfaces it links through NetworkHostInterface1Id
        // and NetworkHostInterface2Id.
        modelBuilder.Entity<NetworkHostInterfaceConnectionEF>(entity =>
        {
            entity.HasOne(e => e.NetworkHostInterface1)
                .WithMany()
                .HasForeignKey(e => e.NetworkHostInterface1Id);

            entity.HasOne(e => e.NetworkHostInterface2)
                .WithMany()
                .HasForeignKey(e => e.NetworkHostInterface2Id);

            entity.HasMany(e => e.HostInterfaces)
                .WithMany(e => e.Connections);
        });

        // A rule owns its conditions through RuleId; StartingConditionId names the root of the
        // condition tree among them.
        modelBuilder.Entity<RuleDefinitionEF>(entity =>
        {
            entity.HasMany(e => e.RuleConditionDefinition)
                .WithOne(e => e.Rule)
                .HasForeignKey(e => e.RuleId);

            entity.HasOne(e => e.StartingCondition)
                .WithMany()
                .HasForeignKey(e => e.StartingConditionId);
        });

        // A condition's action relation names its action and its condition through ActionId and
        // ConditionId.
        modelBuilder.Entity<RuleConditionActionRelationEF>(entity =>
        {
            entity.HasOne(e => e.RuleAction).WithMany(e => e.RuleConditionActionRelation).HasForeignKey(e => e.ActionId);
            entity.HasOne(e => e.RuleCondition).WithMany(e => e.RuleConditionActionRelation).HasForeignKey(e => e.ConditionId);
        });

        // A node's ChildConnections lead to the nodes after it, its ParentConnections come from
        // the nodes before it.
        modelBuilder.Entity<Workflow.WorkflowNodeConnectionEF>(entity =>
        {
            entity.HasOne(e => e.ParentNode)
                .WithMany(e => e.ChildConnections)
                .HasForeignKey(e => e.ParentNodeId);

            entity.HasOne(e => e.ChildNode)
                .WithMany(e => e.ParentConnections)
                .HasForeignKey(e => e.ChildNodeId);
        });

        // The agent points at its latest scans and readings by key only; the scans point back at
        // their agent through their own AgentId.
        modelBuilder.Entity<AgentsInventory.AgentEF>(entity =>
        {
            entity.HasOne(e => e.LastScanSoftware).WithMany().HasForeignKey(e => e.LastScanSoftwareId);
            entity.HasOne(e => e.LastScanHardware).WithMany().HasForeignKey(e => e.LastScanHardwareId);
            entity.HasOne(e => e.LastScanMobileDeviceHardwareSIM).WithMany().HasForeignKey(e => e.LastScanMobileDeviceHardwareSIMId);
            entity.HasOne(e => e.LastMobileDeviceLocation).WithMany().HasForeignKey(e => e.LastMobileDeviceLocationId);
            entity.HasOne(e => e.MobileDeviceConnectivity).WithMany().HasForeignKey(e => e.MobileDeviceConnectivityId);
            entity.HasOne(e => e.LastMobileDeviceBatteryState).WithMany().HasForeignKey(e => e.LastMobileDeviceBatteryStateId);
        });
        modelBuilder.Entity<AgentsInventory.HardwareScans.ScanHardwareEF>()
            .HasOne(e => e.Agent).WithMany().HasForeignKey(e => e.AgentId);
        modelBuilder.Entity<AgentsInventory.Mobile.ScanMobileDeviceHardwareSIMEF>()
            .HasOne(e => e.Agent).WithMany().HasForeignKey(e => e.AgentId);
        modelBuilder.Entity<AgentsInventory.SoftwareScan.ScanSoftwareEF>()
            .HasOne(e => e.Agent).WithMany().HasForeignKey(e => e.AgentId);
        // A file scan holds many file details; each detail names its scan through ScanFileId.
        modelBuilder.Entity<AgentsInventory.SoftwareScan.ScanFileDetailEF>()
            .HasOne(e => e.ScanFile).WithMany().HasForeignKey(e => e.ScanFileId);

        // Permissions form a tree through ParentId.
        modelBuilder.Entity<Permissions.PermissionEF>()
            .HasOne(e => e.Parent).WithMany(e => e.Children).HasForeignKey(e => e.ParentId);

        // A view definition's configurations name it through UIViewDefinitionId.
        modelBuilder.Entity<UserSettings.UIViewDefinitionEF>()
            .HasMany(e => e.UIConfigurations).WithOne().HasForeignKey(e => e.UIViewDefinitionId);

        // Children that name their parent through an FK property of their own (the parent's
        // collection alone would give them a second, shadow key).
        modelBuilder.Entity<IssueTypeEF>().HasMany(e => e.IssueTypeStatus).WithOne().HasForeignKey(e => e.IssueTypeId);
        modelBuilder.Entity<IssueStatusEF>().HasMany(e => e.IssueTypeStatus).WithOne().HasForeignKey(e => e.IssueStatusId);
        modelBuilder.Entity<Dashboards.DashboardEF>().HasMany(e => e.Widgets).WithOne().HasForeignKey(e => e.DashboardId);
        modelBuilder.Entity<IssueEF>().HasMany(e => e.Tags).WithOne().HasForeignKey(e => e.IssueId);
        modelBuilder.Entity<IssueCommentEF>().HasMany(e => e.Attachments).WithOne().HasForeignKey(e => e.IssueCommentId);
        modelBuilder.Entity<IssueCommentEF>().HasMany(e => e.Mentions).WithOne().HasForeignKey(e => e.IssueCommentId);
        modelBuilder.Entity<ConfigurationItemNoteEF>().HasMany(e => e.Attachments).WithOne().HasForeignKey(e => e.ConfigurationItemNoteId);
        modelBuilder.Entity<Credentials.CredentialSnmpEF>().HasOne(e => e.CredentialEF).WithMany(e => e.CredentialSnmpEFs).HasForeignKey(e => e.CredentialId);
        modelBuilder.Entity<Credentials.CredentialWindowsEF>().HasOne(e => e.CredentialEF).WithMany().HasForeignKey(e => e.CredentialId);
        modelBuilder.Entity<TaskScheduler.TaskSchedulerDefinitionEF>().Navigation(e => e.RecurenceOptions).AutoInclude();

        // A removed issue or service category stays as a row with RemovedDate set (GetAllDeleted
        // reads those past this filter); queries see only the categories in use.
        modelBuilder.Entity<IssueCategoryEF>().HasQueryFilter(e => e.RemovedDate == null);
        modelBuilder.Entity<ServiceCategoryEF>().HasQueryFilter(e => e.RemovedDate == null);

        // Role links are keyed by the pair they join; RolePermission rows are found by
        // (RoleId, PermissionId).
        modelBuilder.Entity<UserIdentityRoleEF>().HasKey(e => new { e.UserIdentityId, e.RoleId });
        modelBuilder.Entity<Roles.RolePermissionEF>().HasKey(e => new { e.RoleId, e.PermissionId });

        // The two ContinueWith columns hold the condition checked next on a true or a false
        // result. Their default constraint names are cut to the same text on PostgreSQL.
        modelBuilder.Entity<RuleConditionDefinitionEF>(entity =>
        {
            entity.HasOne(e => e.ContinueWithCheckIfTrueNavigation)
                .WithMany(e => e.InverseContinueWithCheckIfTrueNavigation)
                .HasForeignKey(e => e.ContinueWithCheckIfTrue)
                .HasConstraintName("FK_RuleConditionDefinition_ContinueWithCheckIfTrue");

            entity.HasOne(e => e.ContinueWithCheckIfFalseNavigation)
                .WithMany(e => e.InverseContinueWithCheckIfFalseNavigation)
                .HasForeignKey(e => e.ContinueWithCheckIfFalse)
                .HasConstraintName("FK_RuleConditionDefinition_ContinueWithCheckIfFalse");
        });

        OnModelCreatingMigrationNames(modelBuilder);
    }
}
