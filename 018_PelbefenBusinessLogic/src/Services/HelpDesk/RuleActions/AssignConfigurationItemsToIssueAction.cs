/*
 * Links configuration items to a ticket as a rule action, taking those listed in the parameters
 * and, if enabled, those connected to the ticket's category. Items already linked are skipped,
 * each new link carries an attribute id, and all links are saved in one commit.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

/// <summary>
/// A null ConfigurationItemIds counts as empty; a null IssueConfigurationItemAttributeId falls back
/// to the system configuration-items attribute.
/// </summary>
public class AssignConfigurationItemsToIssueActionParams
{
	public List<Guid>? ConfigurationItemIds { get; set; }
	public bool UseCategoryConnectedCIs { get; set; }
	public Guid? IssueConfigurationItemAttributeId { get; set; }
}

public class AssignConfigurationItemsToIssueAction : IssueAction, IRuleAction
{
	/// <summary>
	/// Holds all parameters for the action that were specified by the user
	/// </summary>
	protected AssignConfigurationItemsToIssueActionParams _params { get; private set; }

	public AssignConfigurationItemsToIssueAction(Guid issueId, AssignConfigurationItemsToIssueActionParams _params, DAOContext context) : base(issueId, context)
	{
		this._params = _params;
	}
	public bool IsQueuable { get; set; }
	public Task AddToQueueAsync()
	{
		return null;
	}
	public async Task DoActionAsync()
	{
		List<Guid> ciIDs = _params.ConfigurationItemIds ?? new List<Guid>();
		if (_params.UseCategoryConnectedCIs)
		{
			Guid? issueCategoryId = await context.IssueRepository.GetIssueCategoryId(issueId);
			// A ticket with no category adds nothing from this source.
			if (issueCategoryId != null)
			{
				List<Guid> ciIdsFromCategory = await context.IssueCategoryRelation.GetConnectedConfigurationItemIds(issueCategoryId.Value);
				ciIDs.AddRange(ciIdsFromCategory);
			}
		}
		// Distinct removes an item given both ways, e.g. list [A, B] plus category [B, C] gives A,
		// B, C.
		foreach (Guid ciId in ciIDs.Distinct())
		{
			bool exists = await context.IssueRelationRepository.ExistsIssueConfigurationItemRelation(issueId, ciId);
			if (exists)
				continue; // no duplicates

			// With no attribute id given, the system attribute is looked up again for every new
			// link.
			Guid? attributeId = _params.IssueConfigurationItemAttributeId ?? (await context.AttributeDefinitionDAORepository.GetSystemAttributeBySystemCode(SystemAttributeCode.IssueConfigurationItems)).Id;

			await context.IssueRelationRepository.AddAsync(new IssueRelation()
			{
				IssueId = issueId,
				ConfigurationItemId = ciId,
				CreatedDate = DateTime.UtcNow,
				AttributeId = attributeId
			});
		}
		// Runs even when no link was added.
		await context.CommitAsync();
	}
}
