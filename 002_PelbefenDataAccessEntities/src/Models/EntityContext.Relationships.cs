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
        // Connections) and names the remote interface through RemoteNetworkHostEFId.
        modelBuilder.Entity<NetworkHostInterfaceConnectionEF>(entity =>
        {
            entity.HasOne(e => e.RemoteNetworkHostInterfaceEF)
                .WithMany()
                .HasForeignKey(e => e.RemoteNetworkHostEFId);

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
