/*
 * Compares whether the issue repository finds any issue with the person as reporter against the
 * configured Value. CheckCondition waits synchronously on the async check.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Users;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

/// <summary>
/// Subject has any opened issue condition
/// </summary>
public class PersonHasAnyOpenedIssueCondition :
	PersonCondition,
	ISubjectCondition
{
	public bool Value { get; private set; }

	private readonly DAOContext context;

	public PersonHasAnyOpenedIssueCondition(
		Person person,
		PersonHasAnyOpenedIssueConditionParams _params,
		DAOContext context ) :
		base( person, _params.Operator, _params.LeftOperandValue )
	{
		this.context = context;

		Value = _params.Value;
	}

	public bool CheckCondition( ) => CheckConditionAsync().GetAwaiter().GetResult();

	public async Task<bool> CheckConditionAsync( )
	{
		var exist = await context.IssueRepository.AnyIssueWithPersonAsReporter( person.Id );

		// True when the lookup agrees with Value. Example: Value false and no such issue gives
		// true.
		return Value == exist;
	}
}
