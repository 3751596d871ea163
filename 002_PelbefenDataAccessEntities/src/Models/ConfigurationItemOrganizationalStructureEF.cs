/*
 * Join row between a configuration item and an organizational structure. Both keys and the
 * creation date are nullable.
 */
using System;

namespace Pelbefen.DataAccess.Entities.Models;

public class ConfigurationItemOrganizationalStructureEF : HorizonEntityBase
{
    public Guid? ConfigurationItemId { get; set; }
    public Guid? OrganizationalStructureId { get; set; }
    public DateTime? CreatedDate { get; set; }

    public ConfigurationItemEF ConfigurationItem { get; set; }
    public OrganizationalStructureEF OrganizationalStructure { get; set; }
}
