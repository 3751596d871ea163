/*
 * Lets parameter types list allowed organizational units and optionally apply a hierarchy level
 * alongside a flag that switches it on.
 */
namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;
using System.Collections.Generic;

public interface IOrganizationalUnitHierarchyControllable
{
	List<Guid> AllowedOrganizationalUnits { get; set; }
	bool UseOrganizationalUnitHierarchyLevel { get; set; }
	int OrganizationalUnitHierarchyLevel { get; set; }
}
