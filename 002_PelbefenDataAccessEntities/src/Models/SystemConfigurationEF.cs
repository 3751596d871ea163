/*
 * Sealed key–value entity for system configuration. Key and Value are both nullable strings.
 */
using Pelbefen.DataAccess.Entities.ModelPartials;

namespace Pelbefen.DataAccess.Entities.Models;

public sealed class SystemConfigurationEF : EntityBase
{
    public string? Key { get; set; }
    public string? Value { get; set; }
}
