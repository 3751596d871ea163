/*
 * Expands issue placeholders in a mask into a user group name, then looks up the ids of groups
 * with that exact name, or the ids of their members. Both methods take the same path: a blank mask
 * returns an empty list, IssueAction fills in placeholders for the given issue in the calling
 * user's language, an empty result returns an empty list, and otherwise the repository is queried.
 */
namespace Pelbefen.BusinessLogic.Services.Core;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;

public class UserGroupService
{
	private readonly DAOContext context;
	private ICallingUserService callingUserService;

	public UserGroupService(DAOContext context, ICallingUserService callingUserService)
	{
		this.context = context;
		this.callingUserService = callingUserService;
	}

	public async Task<List<Guid>> GetUserGroupIdsByMask(Guid issueId, string mask, UserGroupType? userGroupType = null)
	{
		if (string.IsNullOrWhiteSpace(mask))
		{
			return new List<Guid>();
		}

		IssueAction action = new IssueAction(issueId, this.context);

		// Only Contents carries the mask, and To and Subject are empty, so the replacement pass
		// only changes the mask.
		var fieldsWithPlaceholders = new FieldsWithPlaceholders { To = "", Subject = "", Contents = mask };
		var fieldsWithPlaceholdersWithReplacements = await action.ReplacePlaceholderFields(fieldsWithPlaceholders, callingUserService.UserLanguage);
		var userGroupName = fieldsWithPlaceholdersWithReplacements.Contents;

		// A mask that expands to an empty string gives an empty list without querying, but a
		// whitespace-only result still reaches the repository.
		if (string.IsNullOrEmpty(userGroupName))
		{
			return new List<Guid>();
		}

		var userGroupIds = await context.UserGroupRepository.GetUserGroupIdsByNameEqualsPhraseAsync(userGroupName, userGroupType);
		return userGroupIds;
	}

	/// <summary>
	/// Returns the members of every group whose name matches, and unlike GetUserGroupIdsByMask it
	/// takes no group type filter.
	/// </summary>
	public async Task<List<Guid>> GetMembersOfUserGroupsByMask(Guid issueId, string mask)
	{
		if (string.IsNullOrWhiteSpace(mask))
		{
			return new List<Guid>();
		}

		IssueAction action = new IssueAction(issueId, this.context);

		var fieldsWithPlaceholders = new FieldsWithPlaceholders { To = "", Subject = "", Contents = mask };
		var fieldsWithPlaceholdersWithReplacements = await action.ReplacePlaceholderFields(fieldsWithPlaceholders, callingUserService.UserLanguage);
		var userGroupName = fieldsWithPlaceholdersWithReplacements.Contents;

		if (string.IsNullOrEmpty(userGroupName))
		{
			return new List<Guid>();
		}

		var memberIds = await context.UserGroupRepository.GetMembersOfUserGroupByNameEqualsPhraseAsync(userGroupName);
		return memberIds;
	}
}
