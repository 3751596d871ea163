/*
 * Tests whether an agent's stored device name contains a searched phrase, ignoring case.
 * CheckConditionAsync loads the name through the agent repository. CheckCondition waits on it
 * synchronously. GetDataQuery narrows an agent query with the same contains test.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.Domain.Entities.AgentsInventory;
using System.Linq;
using System.Threading.Tasks;


namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;


/// <summary>
/// Mobile device name field
/// </summary>
public class MobileDeviceNameCondition :
	AgentCondition,
	ISubjectCondition
{
	private readonly DAOContext context;

	public string searchedPhrase { get; private set; }

	public MobileDeviceNameCondition( Agent agent, MobileDeviceTextFieldConditionParams _params, DAOContext context ) :
		base( agent, _params.Operator, _params.LeftOperandValue )
	{
		this.context = context;
		searchedPhrase = _params.SearchedPhrase;
	}

	public bool CheckCondition( ) => CheckConditionAsync().GetAwaiter().GetResult();

	public async Task<bool> CheckConditionAsync( )
	{
		var agentName = await context.AgentRepository.GetAgentName( agent.Id );

		// return false if device name is empty
		if( string.IsNullOrEmpty( agentName ) )
		{
			return false;
		}

		// CONTAINS is matched in any case, and every other operator gives false. Example: name
		// "Tab-01" with phrase "tab" compares "TAB-01" with "TAB" and is true.
		return _operator.ToUpper() == "CONTAINS"
			? agentName.ToUpper().Contains( searchedPhrase.ToUpper() )
			: false;
	}

	public override IQueryable<AgentEF> GetDataQuery( IQueryable<AgentEF> q )
	{
		q = q.Where( x => x.Name.ToUpper().Contains( searchedPhrase.ToUpper() ) );
		return q;
	}
}
