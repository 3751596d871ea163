/*
 * Rule action that records a worklog entry on a ticket. The minutes come either from the
 * configured text or from the ticket's work-time attribute, whose JSON may carry free text or
 * explicit start and stop dates. The worklog type and work date can likewise come from ticket
 * attributes. Before saving, the entry is checked against the ticket's age and a configured
 * maximum length, and a failed step logs a warning and returns without writing. After a commit
 * that wrote rows, rules for the RegisteredNewWorklog event run on a fresh context.
 */
using AutoMapper;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

using Newtonsoft.Json;

using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Helpers;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Shared.Helpdesk.FormAttributeValue;
using Pelbefen.Utilities.DataQueries;

using System.Net.Http.Json;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class AddIssueWorkTimeActionParams
{
	public Guid WorklogTypeId { get; set; }
	public string? WorkTimeStr { get; set; } // can contain a decimal, if so converted to minutes
	public int? WorkTime { get; set; } // original field, workTime in minutes
	public string? WorkTimeMode { get; set; } = "manual";
	public string? WorkLogTypeMode { get; set; } = "manual";
	public string? CreatedDateMode { get; set; } = "none";
	/// <summary>
	/// Converts WorkTimeStr to minutes: "1.5" or "1,5" gives 90, "1:30" gives 90, and a plain "2"
	/// counts as hours and gives 120. Both parts must parse as integers even in the decimal forms.
	/// Fractional minutes are cut off ("1.333" gives 79), and null, empty or unparsable text gives
	/// null.
	/// </summary>
	public int? GetWorkTimeFromStr()
	{
		if (WorkTimeStr?.Contains('.') == true)
		{
			var split = WorkTimeStr.Split('.');
			if (split.Length >= 2 && int.TryParse(split[0], out int hoursPart) && int.TryParse(split[1], out int minutesPart))
			{
				// The fraction is taken from the text as written, so leading zeros are kept:
				// "1.05" gives 63.
				double decimalMinutes = double.Parse($"0.{split[1].Trim()}", System.Globalization.CultureInfo.InvariantCulture) * 60;
				return (int)(hoursPart * 60 + decimalMinutes);
			}
		}
		// If a '.' form failed to parse, control still reaches the ',' and ':' checks and the
		// final integer parse, which then decide the result.
		if (WorkTimeStr?.Contains(',') == true)
		{
			var split = WorkTimeStr.Split(',');
			if (split.Length >= 2 && int.TryParse(split[0], out int hoursPart) && int.TryParse(split[1], out int minutesPart))
			{
				double decimalMinutes = double.Parse($"0.{split[1].Trim()}", System.Globalization.CultureInfo.InvariantCulture) * 60;
				return (int)(hoursPart * 60 + decimalMinutes);
			}
		}
		else if (WorkTimeStr?.Contains(':') == true)
		{
			var split = WorkTimeStr.Split(':');
			if (split.Length >= 2 && int.TryParse(split[0], out int hoursPart) && int.TryParse(split[1], out int minutesPart))
			{
				// Here the second part is whole minutes, not a fraction: "1:05" gives 65 while
				// "1.05" gives 63.
				return hoursPart * 60 + minutesPart;
			}
		}
		else if (int.TryParse(WorkTimeStr, out int hours))
		{
			return hours * 60;
		}
		return null;
	}
}
public class AddIssueWorkTimeAction : IssueAction, IRuleAction
{
	public bool IsQueuable { get; set; }

	private readonly AddIssueWorkTimeActionParams _params;
	private readonly ICallingUserService _callingUserService;
	private readonly IServiceProvider _serviceProvider;
	private readonly DAOContextFactory _contextFactory;
	private readonly ILogger<AddIssueWorkTimeAction> _logger;

	public AddIssueWorkTimeAction(Guid issueId, AddIssueWorkTimeActionParams @params, DAOContext context, ICallingUserService callingUserService, IServiceProvider serviceProvider) :
		base(issueId, context)
	{
		_params = @params;
		_callingUserService = callingUserService;
		_serviceProvider = serviceProvider;

		_contextFactory = serviceProvider.GetService<DAOContextFactory>();
		_logger = serviceProvider.GetService<ILogger<AddIssueWorkTimeAction>>();
	}

	/// <summary>
	/// Queuing runs the action at once on the current context.
	/// </summary>
	public Task AddToQueueAsync()
	{
		return DoActionAsync();
	}

	/// <summary>
	/// Adds a worklog entry for a ticket.
	/// </summary>
	/// <returns></returns>
	public async Task DoActionAsync()
	{
		var issue = (await context.IssueRepository.GetAsync(issueId)).Data.FirstOrDefault();
		// A closed or confirmed ticket only gets a warning, not an exception.
		if (issue.IsClosedOrConfirmed())
		{
			_logger.LogWarning($"[AddIssueWorkTimeAction] Cannot add worktime to closed issue '{issueId}'");
			return;
		}

		//Get the attribute of IssueWorkTime, if not found, log warning and return
		//If found, get the value of the attribute and check if it is a valid integer, 
		//if so, convert it to minutes and add to the work time in this rule action
		string workTimeAttributeValue = string.Empty;
		IssueWorkTimeValueParams? issueWorkTimeParams = null;
		var attributeIdWorkTime = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.IssueWorkTime);

		// In "attribute" mode the raw attribute string is used and in "manual" mode the configured
		// text; any other mode leaves the value empty and ends at the warning below.
		if (_params.WorkTimeMode == "attribute" && attributeIdWorkTime is not null)
		{
			var issueAttributeValue = await context.IssueAttributeValue.GetForIssue(attributeIdWorkTime.Value, issueId);
			workTimeAttributeValue = issueAttributeValue?.StringValue ?? string.Empty;
		}
		if (_params.WorkTimeMode == "manual")
		{
			workTimeAttributeValue = _params.WorkTimeStr;
		}

		if (_params.WorkTimeMode == "attribute" && !string.IsNullOrEmpty(workTimeAttributeValue))
		{
			// The attribute holds JSON. In free-text mode its WorkTimeStr replaces the raw value;
			// otherwise the parsed object is kept so its dates can be used when the text yields no
			// minutes.
			issueWorkTimeParams = JsonConvert.DeserializeObject<IssueWorkTimeValueParams>(workTimeAttributeValue);
			if (issueWorkTimeParams.Mode == (int)IssueWorkTimeValueMode.FreeText)
				workTimeAttributeValue = issueWorkTimeParams.WorkTimeStr;
		}

		if (string.IsNullOrEmpty(workTimeAttributeValue))
		{
			_logger.LogWarning($"[AddIssueWorkTimeAction] Attribute not found for issue '{issueId}'");
			return;
		}

		// This overwrites the action's own parameters, so WorkTime now reflects the chosen source.
		_params.WorkTimeStr = workTimeAttributeValue;
		_params.WorkTime = _params.GetWorkTimeFromStr();

		//IssueWorkLogType setting by attribute selection
		var workLogTypeId = this._params.WorklogTypeId;

		//Get the attribute of IssueWorkLogType
		//If not found, do not set any value (parameters from rule action will be used)
		//If found, get the value of the attribute and check if it is a valid guid to the workLogType, 
		//if so, add the worklog to the selected type
		var attributeIdWorkLogType = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.IssueWorkLogType);
		if (_params.WorkLogTypeMode == "attribute" && attributeIdWorkLogType is not null)
		{
			var issueAttributeValue = await context.IssueAttributeValue.GetForIssue(attributeIdWorkLogType.Value, issueId);
			// If the attribute value is missing or not a GUID, the configured type is kept.
			if (Guid.TryParse(issueAttributeValue?.StringValue, out var attributeWorkLogTypeId))
				workLogTypeId = attributeWorkLogTypeId;
		}

		// The entry belongs to the calling user and is created now; WorkDate, WorkStop and
		// WorkTime are filled in below.
		var dao = new IssueWorkLog
		{
			Id = Guid.NewGuid(),
			DralaDexId = context.DralaDexId,
			CreatedAt = DateTime.Now,
			PersonId = _callingUserService.UserId,
			WorklogTypeId = workLogTypeId,
			Description = "",
			IssueId = issueId
		};

		// Positive minutes win: 90 minutes gives a WorkDate of now and a WorkStop 90 minutes
		// later. Zero, negative or null minutes fall through to the attribute dates.
		if ((_params.WorkTime ?? 0) > 0)
		{
			dao.WorkTime = _params.WorkTime.Value;
			dao.WorkDate = DateTime.Now;
			dao.WorkStop = dao.WorkDate.AddMinutes(dao.WorkTime);
		}
		else if (issueWorkTimeParams != null)
		{
			// Both dates must be present, since .Value on a missing one throws. WorkTime is the
			// whole minutes between them, so 09:00 to 10:45 gives 105.
			dao.WorkDate = issueWorkTimeParams.WorkDate.Value;
			dao.WorkStop = issueWorkTimeParams.WorkStop.Value;
			dao.WorkTime = (int)(dao.WorkStop.Value - dao.WorkDate).TotalMinutes;
		}
		else
		{
			_logger.LogWarning($"[AddIssueWorkTimeAction] Work time could not be read for issue '{issueId}'");
			return;
		}

		var attributeIdCreatedDate = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.IssueWorkLogWorkDate);

		// A date attribute moves the start but keeps the length; without a value the start falls
		// back to now.
		if (_params.CreatedDateMode == "attribute" && attributeIdCreatedDate is not null)
		{
			var issueAttributeValue = await context.IssueAttributeValue.GetForIssue(attributeIdCreatedDate.Value, issueId);
			if (issueAttributeValue == null)
			{
				_logger.LogWarning($"[AddIssueWorkTimeAction] Attribute IssueWorkLogWorkDate for issue {issueId} was not found.");
			}
			var createdDate = issueAttributeValue?.DateTimeValue;
			dao.WorkDate = createdDate ?? DateTime.Now;
			dao.WorkStop = dao.WorkDate.AddMinutes(dao.WorkTime);
		}

		// Unless the setting is "true", an entry may not be longer than the ticket's age minus
		// five minutes, so a ticket created 60 minutes ago accepts at most 55 minutes.
		if (!bool.Parse(await context.Configuration.GetValueByKey(ConfigurationKey.AllowWorkLogEntryExceedingIssueDuration, "false")))
		{
			if ((dao.WorkStop - dao.WorkDate) > (DateTime.Now - issue.CreatedDate).Value.Add(-TimeSpan.FromMinutes(5)))
			{
				_logger.LogWarning("[AddIssueWorkTimeAction] Work time cannot be greater than issue duration!");
				return;
			}
		}

		//Check WorkLogMaxContinousWorkEntryMinutesClosing
		if (int.TryParse(await context.Configuration.GetValueByKey(ConfigurationKey.WorkLogMaxContinousWorkEntryMinutesClosing, "null"), out int workLogMaxContinousWorkEntryMinutesClosing))
		{
			if ((dao.WorkStop - dao.WorkDate) > TimeSpan.FromMinutes(workLogMaxContinousWorkEntryMinutesClosing))
			{
				_logger.LogWarning($"Work time cannot be greater than {workLogMaxContinousWorkEntryMinutesClosing} minutes!");
				return;
			}
		}

		await context.IssueWorkLogRepository.AddAsync(dao);

		// Follow-up rules run only when the commit wrote rows, on a second context for the same
		// DralaDexId that is disposed afterwards. The ticket and the new worklog are passed to
		// them.
		if (await context.CommitAsync() > 0)
		{
			using var context2 = _contextFactory.CreateContextForHorizon(context.DralaDexId);
			await new RulesInvoker(EventType.RegisteredNewWorklog, [issue, dao], context2, _serviceProvider).Invoke();
		}
	}
}
