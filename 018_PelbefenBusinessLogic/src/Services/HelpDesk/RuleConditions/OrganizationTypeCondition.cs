/*
 * Tests whether an organization's type id is, or is not, in a configured list of organization type
 * ids.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.Domain.Entities.Organizations;
using System;
using System.Collections.Generic;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

/// <summary>
/// Organization Type condition
/// </summary>
public class OrganizationTypeCondition :
	OrganizationCondition,
	ISubjectCondition
{
	public List<Guid> organizationTypeIds { get; private set; }

	public OrganizationTypeCondition(
		Organization organization,
		OrganizationTypeConditionParams _params ) :
		base( organization, _params.Operator, _params.LeftOperandValue )
	{
		this.organizationTypeIds = _params.OrganizationTypeIds;
	}

	public bool CheckCondition( )
	{
		// IN and NOT IN are matched in any case, and any other operator gives false. Example: with
		// list {A, B} and type B, IN gives true and NOT IN gives false.
		return _operator.ToUpper() == "IN"
			? organizationTypeIds.Contains( organization.OrganizationTypeId )
			: _operator.ToUpper() == "NOT IN"
				? !organizationTypeIds.Contains( organization.OrganizationTypeId )
				: false;
	}
}
