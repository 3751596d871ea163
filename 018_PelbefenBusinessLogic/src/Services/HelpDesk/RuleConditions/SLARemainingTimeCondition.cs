/*
 * Compares the remaining time of an issue's response or resolution SLA with a threshold, and
 * builds matching filters. The left operand string selects which SLA is used. CheckConditionAsync
 * first confirms the issue has any SLA, then loads the selected record and compares duration minus
 * elapsed seconds with the threshold. GetDataQueryOnTrue and GetDataQueryOnFalse express the same
 * test, and its complement, as query filters. GetIssueSLAFilter packages the threshold and sign
 * for filtering.
 */
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.DataAccess.Core.Context;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.Shared;
using Pelbefen.Shared.DataFilters;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

public class SLARemainingTimeCondition :
	IssueCondition,
	ISubjectCondition
{
	private DAOContext context;

	/// <summary>
	/// The threshold is compared directly with remaining seconds in CheckConditionAsync and in both
	/// query methods.
	/// </summary>
	protected int thresholdValue { get; private set; }

	/// <summary>
	/// Any left operand containing "Response" selects Response. Every other left operand selects
	/// Resolve.
	/// </summary>
	public SLADefinitionAction SLAType =>
		leftOperandValue.Contains( "Response" )
			? SLADefinitionAction.Response
			: SLADefinitionAction.Resolve;

	/// <summary>
	/// This is the threshold times 60, so 5 gives 300.
	/// </summary>
	protected int ThresholdValueMin => thresholdValue * 60;

	/// <summary>
	/// Only "&gt;" maps to GreaterThen. Every other operator, including "&lt;", maps to LessThen.
	/// </summary>
	protected IssueSlaFilterSign Operator => _operator.ToUpper() == ">"
		? IssueSlaFilterSign.GreaterThen
		: IssueSlaFilterSign.LessThen;

	public SLARemainingTimeCondition( Issue issue, SLARemainingTimeConditionParams _params, DAOContext context ) : base( issue, _params.Operator, _params.LeftOperandValue )
	{
		this.thresholdValue = _params.ThresholdValue;
		this.context = context;
	}

	public bool CheckCondition( ) => CheckConditionAsync().GetAwaiter().GetResult();

	public async Task<bool> CheckConditionAsync( )
	{
		// Issues without any SLA give false before any record is loaded.
		var issueSLAExist = await context.IssueRepository.AnySLA( issue.Id );

		if( !issueSLAExist )
		{
			return false;
		}

		IssueSLA issueSLA = null;

		// The left operand picks which record to load. If it names neither path, issueSLA stays
		// null and the result is false.
		if( leftOperandValue.Contains( "IssueSLA.Response.RemainingTime.Seconds" ) )
		{
			issueSLA = await context.IssueRepository.GetIssueSLAResponseElapsedTimeAndDuration( issue.Id );
		}
		else if( leftOperandValue.Contains( "IssueSLA.Resolution.RemainingTime.Seconds" ) )
		{
			issueSLA = await context.IssueRepository.GetIssueSLAResolutionElapsedTimeAndDuration( issue.Id );
		}

		if( issueSLA == null )
		{
			return false;
		}

		// Example: duration 3600 and elapsed 3000 give 600, which passes "> 300" and fails "<
		// 300".
		var remaining = issueSLA.DurationInSeconds - issueSLA.ElapsedTimeInSeconds;

		// Only ">" and "<" can give true, and any other operator gives false.
		return _operator.ToUpper() == ">"
			? remaining > thresholdValue
			: _operator.ToUpper() == "<"
				? remaining < thresholdValue
				: false;
	}

	/// <summary>
	/// Builds the filter from the raw threshold and the mapped sign, with the unit set to minutes.
	/// </summary>
	public IssueSlaFilter GetIssueSLAFilter( )
	{
		return new IssueSlaFilter()
		{
			Value = thresholdValue,
			Sign = Operator,
			Unit = IssueSlaFilterUnit.Minutes
		};
	}

	/// <summary>
	/// Keeps issues that have a running SLA record of the selected action (one with no StopDate)
	/// whose remaining seconds are beyond the threshold in the operator's direction. A left operand
	/// naming neither path returns the query unchanged.
	/// </summary>
	public override IQueryable<IssueEF> GetDataQueryOnTrue( IQueryable<IssueEF> q )
	{
		if( leftOperandValue.Contains( "IssueSLA.Response.RemainingTime.Seconds" ) )
		{
			// IssueSlaFilterSign.LessThen = 0, IssueSlaFilterSign.GreaterThen = 1;
			var time = thresholdValue;

			q = Operator == IssueSlaFilterSign.LessThen
				? q.Where( c => c.IssueSLA.Any( x => x.SLADefinition.SLAAction == SLADefinitionAction.Response && x.StopDate == null && (( x.DurationInSeconds - x.ElapsedTimeInSeconds ) < time) ) )
				: q.Where( c => c.IssueSLA.Any( x => x.SLADefinition.SLAAction == SLADefinitionAction.Response && x.StopDate == null && (( x.DurationInSeconds - x.ElapsedTimeInSeconds ) > time) ) );
		}
		else if( leftOperandValue.Contains( "IssueSLA.Resolution.RemainingTime.Seconds" ) )
		{
			// IssueSlaFilterSign.LessThen = 0, IssueSlaFilterSign.GreaterThen = 1;
			var time = thresholdValue;

			q = Operator == IssueSlaFilterSign.LessThen
				? q.Where( c => c.IssueSLA.Any( x => x.SLADefinition.SLAAction == SLADefinitionAction.Resolve && x.StopDate == null && (( x.DurationInSeconds - x.ElapsedTimeInSeconds ) < time) ) )
				: q.Where( c => c.IssueSLA.Any( x => x.SLADefinition.SLAAction == SLADefinitionAction.Resolve && x.StopDate == null && (( x.DurationInSeconds - x.ElapsedTimeInSeconds ) > time) ) );
		}

		return q;
	}

	/// <summary>
	/// Uses the inverse comparisons (&gt;= for LessThen, &lt;= for GreaterThen) but still requires
	/// a running record of the selected action. Issues lacking such a record therefore pass neither
	/// this filter nor the true filter.
	/// </summary>
	public override IQueryable<IssueEF> GetDataQueryOnFalse( IQueryable<IssueEF> q )
	{
		if( leftOperandValue.Contains( "IssueSLA.Response.RemainingTime.Seconds" ) )
		{
			// IssueSlaFilterSign.LessThen = 0, IssueSlaFilterSign.GreaterThen = 1;
			var time = thresholdValue;

			q = Operator == IssueSlaFilterSign.LessThen
				? q.Where( c => c.IssueSLA.Any( x => x.SLADefinition.SLAAction == SLADefinitionAction.Response && x.StopDate == null && (( x.DurationInSeconds - x.ElapsedTimeInSeconds ) >= time) ) )
				: q.Where( c => c.IssueSLA.Any( x => x.SLADefinition.SLAAction == SLADefinitionAction.Response && x.StopDate == null && (( x.DurationInSeconds - x.ElapsedTimeInSeconds ) <= time) ) );
		}
		else if( leftOperandValue.Contains( "IssueSLA.Resolution.RemainingTime.Seconds" ) )
		{
			// IssueSlaFilterSign.LessThen = 0, IssueSlaFilterSign.GreaterThen = 1;
			var time = thresholdValue;

			q = Operator == IssueSlaFilterSign.LessThen
				? q.Where( c => c.IssueSLA.Any( x => x.SLADefinition.SLAAction == SLADefinitionAction.Resolve && x.StopDate == null && (( x.DurationInSeconds - x.ElapsedTimeInSeconds ) >= time) ) )
				: q.Where( c => c.IssueSLA.Any( x => x.SLADefinition.SLAAction == SLADefinitionAction.Resolve && x.StopDate == null && (( x.DurationInSeconds - x.ElapsedTimeInSeconds ) <= time) ) );
		}

		return q;
	}
}
