/*
 * Holds the left operand of a date-time attribute condition, given as a field name or an attribute
 * id.
 */
using System;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

public class DateTimeAttributesLeftArgumentConditionParams
{
	public string LeftSubstractionFieldName { get; set; }

	public Guid? LeftSubstractionAttributeId { get; set; }
}
