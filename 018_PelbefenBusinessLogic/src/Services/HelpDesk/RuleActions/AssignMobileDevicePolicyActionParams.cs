/*
 * Carries a single policy id for a mobile device policy action.
 */
namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class AssignMobileDevicePolicyActionParams
{
	public Guid PolicyId { get; set; }

}
