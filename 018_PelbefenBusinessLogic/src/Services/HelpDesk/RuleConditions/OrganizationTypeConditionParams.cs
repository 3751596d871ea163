/*
 * Carries the list of organization type ids. The copying constructor keeps the base data and reads
 * OrganizationTypeIds from the JSON in RightOperandValue.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using System;
using System.Collections.Generic;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;


public class OrganizationTypeConditionParams : ConditionParams
{
	public List<Guid> OrganizationTypeIds { get; set; }

	public OrganizationTypeConditionParams( ) { }

	public OrganizationTypeConditionParams( ConditionParams c ) : base( c )
	{
		var _params = JsonConvert.DeserializeObject<OrganizationTypeConditionParams>( c.RightOperandValue );

		this.OrganizationTypeIds = _params.OrganizationTypeIds;
	}
}
