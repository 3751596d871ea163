/*
 * Immutable record carrying a configuration item's Id, Name and a non-nullable DeploymentDate.
 */
using System;

namespace Pelbefen.Domain.Entities.CMDB.ConfigurationItems
{
    public record ConfigurationItemForReportMetrics(Guid Id, string Name, DateTime DeploymentDate);
}
