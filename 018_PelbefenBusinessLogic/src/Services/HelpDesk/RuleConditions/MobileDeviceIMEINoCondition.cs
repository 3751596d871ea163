/*
 * Tests whether an agent's stored IMEI number contains a searched phrase, ignoring case.
 * CheckConditionAsync loads the value through the agent repository. CheckCondition blocks on that
 * task for synchronous callers. GetDataQuery adds the same contains test as a filter on an agent
 * query.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.Domain.Entities.AgentsInventory;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

public class MobileDeviceIMEINoCondition :
	AgentCondition,
	ISubjectCondition
{
	private readonly DAOContext context;

	public string searchedPhrase { get; private set; }

	public MobileDeviceIMEINoCondition( Agent agent, MobileDeviceTextFieldConditionParams _params, DAOContext context ) :
		base( agent, _params.Operator, _params.LeftOperandValue )
	{
		this.context = context;
		searchedPhrase = _params.SearchedPhrase;
	}

	public bool CheckCondition( ) => CheckConditionAsync().GetAwaiter().GetResult();

	public async Task<bool> CheckConditionAsync( )
	{
		var agentIMEINo = await context.AgentRepository.GetAgentIMEINo( agent.Id );

		// return false if device IMEINo is empty
		if( string.IsNullOrEmpty( agentIMEINo ) )
		{
			return false;
		}

		// Only the CONTAINS operator, in any case, can give true, and any other operator gives
		// false. Example: IMEI "35ab" with phrase "AB" compares "35AB" with "AB" and matches.
		return _operator.ToUpper() == "CONTAINS"
			? agentIMEINo.ToUpper().Contains( searchedPhrase.ToUpper() )
			: false;
	}

	public override IQueryable<AgentEF> GetDataQuery( IQueryable<AgentEF> q )
	{
		q = q.Where( x => x.IMEINo.ToUpper().Contains( searchedPhrase.ToUpper() ) );
		return q;
	}
}
