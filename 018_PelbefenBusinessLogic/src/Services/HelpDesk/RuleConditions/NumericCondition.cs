/*
 * Compares a numeric attribute of an issue with a threshold using >, <, >=, <= or =.
 * CheckConditionAsync takes the value from the issue object or from the issue repository, and
 * CheckCondition blocks on that task.
 */
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.DataAccess.Core.Context;
using System.Linq;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

public class NumericCondition :
	IssueCondition,
	ISubjectCondition
{
	private DAOContext context;

	private Guid? leftOperandAttriuteId;

	public double thresholdValue { get; private set; }

	public NumericCondition( Issue issue, NumericConditionParams _params, DAOContext context ) :
		base( issue, _params.Operator, _params.LeftOperandValue )
	{
		this.context = context;
		this.thresholdValue = _params.ThresholdValue;
		this.leftOperandAttriuteId = _params.LeftOperandAttriuteId;
	}

	public bool CheckCondition( ) => CheckConditionAsync().GetAwaiter().GetResult();

	public async Task<bool> CheckConditionAsync( )
	{
		// Without a configured attribute there is nothing to compare, so the condition is false.
		if( leftOperandAttriuteId == null )
		{
			return false;
		}

		var issueId = issue.Id;

		double? value;

		// With an empty issue id, the value comes from the issue's own attribute values. Otherwise
		// the repository is asked for it by issue id and attribute id.
		if( issueId == Guid.Empty )
		{
			value = issue.AttributeValues
				.FirstOrDefault( a => a.AttributeId == leftOperandAttriuteId )?.NumericValue;
		}
		else
		{
			value = await context.IssueRepository.GetNumericAttributeValue( issueId, leftOperandAttriuteId.Value );
		}

		// An absent attribute or a null value gives false for every operator.
		if( !value.HasValue )
		{
			return false;
		}

		// Any other operator string falls through to false. Example: value 5 with threshold 5
		// passes only for >=, <= and =.
		if( _operator == ">" && value > thresholdValue )
			return true;
		else if( _operator == "<" && value < thresholdValue )
			return true;
		else if( _operator == ">=" && value >= thresholdValue )
			return true;
		else if( _operator == "<=" && value <= thresholdValue )
			return true;
		else if( _operator == "=" && value == thresholdValue )
			return true;

		return false;
	}
}
