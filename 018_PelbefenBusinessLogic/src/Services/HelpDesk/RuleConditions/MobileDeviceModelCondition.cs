/*
 * Tests whether an agent's stored model contains a searched phrase, ignoring case.
 * CheckConditionAsync loads the model through the agent repository. CheckCondition blocks on that
 * task. GetDataQuery applies the same contains test to an agent query.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.Domain.Entities.AgentsInventory;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;


public class MobileDeviceModelCondition :
	AgentCondition,
	ISubjectCondition
{
	private readonly DAOContext context;

	public string searchedPhrase { get; private set; }

	public MobileDeviceModelCondition( Agent agent, MobileDeviceTextFieldConditionParams _params, DAOContext context ) :
		base( agent, _params.Operator, _params.LeftOperandValue )
	{
		this.context = context;
		searchedPhrase = _params.SearchedPhrase;
	}

	public bool CheckCondition( ) => CheckConditionAsync().GetAwaiter().GetResult();

	public async Task<bool> CheckConditionAsync( )
	{
		var agentModel = await context.AgentRepository.GetAgentModel( agent.Id );

		// return false if device Model is empty
		if( string.IsNullOrEmpty( agentModel ) )
		{
			return false;
		}

		// Only CONTAINS, in any case, can give true, and other operators give false. Example:
		// model "Pixel 7" with phrase "pix" compares "PIXEL 7" with "PIX" and matches.
		return _operator.ToUpper() == "CONTAINS"
			? agentModel.ToUpper().Contains( searchedPhrase.ToUpper() )
			: false;
	}

	public override IQueryable<AgentEF> GetDataQuery( IQueryable<AgentEF> q )
	{
		q = q.Where( x => x.Model.ToUpper().Contains( searchedPhrase.ToUpper() ) );
		return q;
	}
}
