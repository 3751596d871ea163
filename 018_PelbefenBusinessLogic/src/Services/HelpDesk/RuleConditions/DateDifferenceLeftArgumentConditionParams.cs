using System;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

/// <summary>
/// Describes the two date operands of a subtraction. Each side is an entity field name, an
/// attribute id, or the current time.
/// </summary>
public class DateDifferenceLeftArgumentConditionParams
{
	/// <summary>
	/// Persistable entity name
	/// </summary>
	public string LeftSubstractionFieldName { get; set; }

	/// <summary>
	/// Attribute id
	/// </summary>
	public Guid? LeftSubstractionAttributeId { get; set; }

	/// <summary>
	/// Attribute value is considered DateTime.Now
	/// </summary>
	public bool LeftSubstractionAttributeDateTimeNow { get; set; }



	/// <summary>
	/// Persistable entity name
	/// </summary>
	public string RightSubstractionFieldName { get; set; }

	/// <summary>
	/// Attribute id
	/// </summary>
	public Guid? RightSubstractionAttributeId { get; set; }

	/// <summary>
	/// Attribute value is considered DateTime.Now
	/// </summary>
	public bool RightSubstractionAttributeDateTimeNow { get; set; }
}
