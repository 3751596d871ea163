using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.DataAccess.Entities.Models.Credentials;
using Pelbefen.DataAccess.Entities.Models.Vulnerabilities;

namespace Pelbefen.DataAccess.Entities.Models;

public partial class EntityContext : DbContext
{
    /// <summary>
    /// Names the migrations use for tables, keys and indexes that the conventions would name
    /// otherwise, so the model and the schema the migrations build agree.
    /// </summary>
    private void OnModelCreatingMigrationNames(ModelBuilder modelBuilder)
    {
        // The SNMP credentials table is "CredentialSNMP" (Add_NetworkHostEF_SnmpWindowsCredentials
        // points its foreign key at it); PostgreSQL tells the spellings apart.
        modelBuilder.Entity<CredentialSnmpEF>().ToTable("CredentialSNMP");

        // A relation row belongs to its conditional group through AgentConditionalGroupId
        // (Add_AgentRelation_Migration).
        modelBuilder.Entity<AgentConditionalGroupEF>()
            .HasMany(e => e.AgentRelation)
            .WithOne()
            .HasForeignKey(e => e.AgentConditionalGroupId)
            .HasConstraintName("FK_AgentRelation_AgentConditionalGroupId");

        // The indexes AddedVulnerabilities makes and FixedVulnerabilitiesCveRecord renames.
        modelBuilder.Entity<VulnerabilitiesCveRecordEF>().HasIndex(e => e.CveId).IsUnique();
        modelBuilder.Entity<VulnerabilitiesCpeMatchEF>().HasIndex(e => e.Cpe23Uri);
    }
}
