/*
 * Builds history entries for assets and configuration items, either from attribute change records
 * or from explicit old and new values. The two list methods map each change into an entry, using
 * the supplied attribute definitions and the calling user's identity id. During mapping, a side
 * that has no value id is passed to the value mapper. If the mapper returns display text, the
 * stored text is parsed as the id and replaced by that display text. PrepareAssetHistoryDO looks
 * up the definition by system code and stamps the date and user that match the change type.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;

public class AssetHistoryService
{
	private readonly DAOContext context;
	private readonly ICallingUserService callingUser;
	private readonly ConfigurationItemAttributeValueMapper valueMapper;

	public AssetHistoryService(
		DAOContext context,
		ICallingUserService callingUser,
		ConfigurationItemAttributeValueMapper valueMapper)
	{
		this.context = context;
		this.callingUser = callingUser;
		this.valueMapper = valueMapper;
	}

	public async Task<List<AssetHistory>> GetAssetHistory(
		Asset ci,
		List<Domain.Entities.CMDB.Attributes.AttributeChange> attributeChanges,
		List<Domain.Entities.CMDB.Attributes.AttributeDefinition> avalaibleAttributes)
	{
		List<AssetHistory> result = new List<AssetHistory>();
		// Select is lazy, so each mapping task starts only when the loop reaches it and is awaited
		// before the next one starts. Changes are therefore mapped one at a time, and the output
		// keeps the input order; an empty list gives an empty result.
		foreach (Task<AssetHistory> mapping in attributeChanges.Select(c => MapAttributeChange(ci, c, callingUser.IdentityId, avalaibleAttributes)))
		{
			result.Add(await mapping);
		}
		return result;
	}
	
	public async Task<List<ConfigurationItemHistory>> GetCIHistory(
		ConfigurationItemToEdit ci,
		List<Domain.Entities.CMDB.Attributes.AttributeChange> attributeChanges,
		List<Domain.Entities.CMDB.Attributes.AttributeDefinition> avalaibleAttributes)
	{
		List<ConfigurationItemHistory> result = new List<ConfigurationItemHistory>();
		foreach (Task<ConfigurationItemHistory> mapping in attributeChanges.Select(c => MapCIAttributeChange(ci, c, callingUser.IdentityId, avalaibleAttributes)))
		{
			result.Add(await mapping);
		}
		return result;
	}

	private async Task<AssetHistory> MapAttributeChange(
		Asset ci,
		Domain.Entities.CMDB.Attributes.AttributeChange change,
		Guid? userId,
		List<Domain.Entities.CMDB.Attributes.AttributeDefinition> avalaibleAttributes)
	{
		AssetHistory entry = AssetHistory.FromConfigurationItemHistoryAttributeChange(ci, change, userId, avalaibleAttributes);
		// First throws InvalidOperationException if the definition id set on the entry is missing
		// from avalaibleAttributes.
		Domain.Entities.CMDB.Attributes.AttributeDefinition attribute = avalaibleAttributes.First(a => a.Id == entry.AttributeDefinitionId);

		// Only a side without an id is resolved. If the mapper returns text, the old text is taken
		// to be the id: blank text gives a null id, and otherwise new Guid parses it, throwing
		// FormatException if it is not a Guid. If the mapper returns null, the side is left as it
		// was.
		if (entry.OldValueId == null)
		{
			string? result = await valueMapper.GetAttributeValueText(attribute, entry.OldValueText);
			if (result != null)
			{
				entry.OldValueId = string.IsNullOrWhiteSpace(entry.OldValueText) ? null : new Guid(entry.OldValueText);
				entry.OldValueText = result;
				
			}
		}
		
		if (entry.NewValueId == null)
		{
			string? result = await valueMapper.GetAttributeValueText(attribute, entry.NewValueText);
			if (result != null)
			{
				entry.NewValueId = string.IsNullOrWhiteSpace(entry.NewValueText) ? null : new Guid(entry.NewValueText);
				entry.NewValueText = result;
			}
		}

		return entry;
	}
	
	/// <summary>
	/// Same steps as MapAttributeChange, applied to a configuration item history entry.
	/// </summary>
	private async Task<ConfigurationItemHistory> MapCIAttributeChange(
		ConfigurationItemToEdit ci,
		Domain.Entities.CMDB.Attributes.AttributeChange change,
		Guid? userId,
		List<Domain.Entities.CMDB.Attributes.AttributeDefinition> avalaibleAttributes)
	{
		ConfigurationItemHistory entry = ConfigurationItemHistory.FromConfigurationItemHistoryAttributeChange(ci, change, userId, avalaibleAttributes);
		Domain.Entities.CMDB.Attributes.AttributeDefinition attribute = avalaibleAttributes.First(a => a.Id == entry.AttributeDefinitionId);

		if (entry.OldValueId == null)
		{
			string? result = await valueMapper.GetAttributeValueText(attribute, entry.OldValueText);
			if (result != null)
			{
				entry.OldValueId = string.IsNullOrWhiteSpace(entry.OldValueText) ? null : new Guid(entry.OldValueText);
				entry.OldValueText = result;
				
			}
		}
		
		if (entry.NewValueId == null)
		{
			string? result = await valueMapper.GetAttributeValueText(attribute, entry.NewValueText);
			if (result != null)
			{
				entry.NewValueId = string.IsNullOrWhiteSpace(entry.NewValueText) ? null : new Guid(entry.NewValueText);
				entry.NewValueText = result;
			}
		}

		return entry;
	}


	public async Task<AssetHistory> PrepareAssetHistoryDO(
		Guid assetId,
		Guid attributeSystemCode,
		Guid? oldId,
		string? oldText,
		Guid? newId,
		string? newText,
		AttributeChangeType changeType)
	{
		Guid? userId = null;
		// If IdentityId is null, .Value throws InvalidOperationException; the empty catch absorbs
		// it and any other exception, so userId stays null.
		try
		{
			userId = callingUser.IdentityId!.Value;
		}
		catch (Exception)
		{
		}
		var definition = await context.AttributeDefinitionDAORepository.GetBySystemCode(attributeSystemCode);
		
		// Only the date and user pair that matches changeType is set. For example, Update sets
		// ModifiedAt and ModifiedById, while CreatedDate and RemovedDate stay DateTime.MinValue.
		// Any other change type leaves all three pairs at their defaults.
		var assetHistory = new AssetHistory()
		{
			Id = Guid.NewGuid(),
			DralaDexId = context.DralaDexId,
			AssetId = assetId,
			AttributeDefinitionId = definition.Id,
			OldValueText = oldText,
			OldValueId = oldId,
			NewValueText = newText,
			NewValueId = newId,
			CreatedDate = changeType == AttributeChangeType.Create ? DateTime.UtcNow : default(DateTime),
			RemovedDate = changeType == AttributeChangeType.Delete ? DateTime.UtcNow : default(DateTime),
			ModifiedAt = changeType == AttributeChangeType.Update ? DateTime.UtcNow : default(DateTime),
			CreatedById = changeType == AttributeChangeType.Create ? userId : null,
			RemovedById = changeType == AttributeChangeType.Delete ? userId : null,
			ModifiedById = changeType == AttributeChangeType.Update ? userId : null
		};
		// The entry is only built and returned; nothing here adds it to the context.
		return assetHistory;
	}
}
