/*
 * Builds CIRelationHistory entries for relation attribute changes. One path maps a list of
 * attribute changes into entries, replacing raw identifiers with display text through the value
 * mapper. The other path builds a single entry from explicit old and new values, stamping the date
 * and user for the kind of change. Both only build entries and do not add them to the context.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;

public class CIRelationHistoryService
{
    private readonly DAOContext context;
    private readonly BusinessLogic.Common.Services.ICallingUserService callingUser;
    private readonly ConfigurationItemAttributeValueMapper valueMapper;

    public CIRelationHistoryService(DAOContext context, BusinessLogic.Common.Services.ICallingUserService callingUser, ConfigurationItemAttributeValueMapper valueMapper)
    {
        this.context = context;
        this.callingUser = callingUser;
        this.valueMapper = valueMapper;
    }

    /// <summary>
    /// Each mapping is awaited before the next begins, so entries come back in the same order as
    /// attributeChanges.
    /// </summary>
    public async Task<List<CIRelationHistory>> GetCIRelationHistory(CIRelation ciRelation, List<Pelbefen.Domain.Entities.CMDB.Attributes.AttributeChange> attributeChanges, List<AttributeDefinition> avalaibleAttributes)
    {
        List<CIRelationHistory> result = new List<CIRelationHistory>();
        
        // Map attribute changes to history entries
        foreach(var change in attributeChanges.Select(c => MapAttributeChange(ciRelation, c, callingUser.IdentityId, avalaibleAttributes)))
            result.Add(await change);
        
        // Return the list of CI history entries
        return result;
    }

    private async Task<CIRelationHistory> MapAttributeChange(CIRelation ciRelation, Pelbefen.Domain.Entities.CMDB.Attributes.AttributeChange change, Guid? userId, List<AttributeDefinition> avalaibleAttributes)
    {
        var entry = CIRelationHistory.FromConfigurationItemHistoryAttributeChange(ciRelation, change, userId, avalaibleAttributes);

        // First throws if no available definition matches the entry's attribute, so
        // avalaibleAttributes must cover every changed attribute.
        var attribute = avalaibleAttributes.First(a => a.Id == entry.AttributeDefinitionId);
        // When no id is set and the mapper resolves the text, the raw text is taken as the id and
        // the resolved text replaces it; new Guid throws FormatException if that text is not in
        // Guid form. Blank text gives a null id.
        if(entry.OldValueId is null)
        {
            var oldVal = await valueMapper.GetAttributeValueText(attribute, entry.OldValueText);
            if(oldVal is not null)
            {
                entry.OldValueId = string.IsNullOrWhiteSpace(entry.OldValueText) ? null : new Guid(entry.OldValueText);
                entry.OldValueText = oldVal;
            }
        }

        // Same conversion for the new value, done separately so that one side can resolve while
        // the other keeps its text.
        if(entry.NewValueId is null)
        {
            var newText = await valueMapper.GetAttributeValueText(attribute, entry.NewValueText);
            if(newText is not null)
            {
                entry.NewValueId = string.IsNullOrWhiteSpace(entry.NewValueText) ? null : new Guid(entry.NewValueText);
                entry.NewValueText = newText;
            }
        }

        return entry;
    }

    public async Task<CIRelationHistory> PrepareCIRelationHistoryDO(Guid ciRelationId, Guid attributeSystemCode, Guid? oldId, string oldText, Guid? newId, string newText, AttributeChangeType changeType)
    {
        Guid? userId = null;
        // Using the null-forgiving operator with .Value on an empty IdentityId throws
        // InvalidOperationException; catching it leaves the entry without a user, so anonymous
        // calls still produce history.
        try
        {
            userId = callingUser.IdentityId!.Value;
        }
        catch(Exception)
        {
            userId = null;
        }
        
        // The attribute is looked up by its system code, and its Id becomes the entry's
        // AttributeDefinitionId.
        var attributeDefinition = await context.AttributeDefinitionDAORepository.GetBySystemCode(attributeSystemCode);

        // Only the date and user pair matching changeType is filled in. For example, an Update
        // sets ModifiedAt to the current UTC time and ModifiedById to the user, while the Created
        // and Removed fields stay null.
        var entry = new CIRelationHistory
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            RelationId = ciRelationId,
            AttributeDefinitionId = attributeDefinition.Id,
            OldValueText = oldText,
            OldValueId = oldId,
            NewValueText = newText,
            NewValueId = newId,
            CreatedDate = changeType == Pelbefen.Shared.AttributeChangeType.Create ? DateTime.UtcNow : null,
            RemovedDate = changeType == Pelbefen.Shared.AttributeChangeType.Delete ? DateTime.UtcNow : null,
            ModifiedAt = changeType == Pelbefen.Shared.AttributeChangeType.Update ? DateTime.UtcNow : null,
            CreatedById = changeType == (AttributeChangeType.Create) ? userId : null,
            RemovedById = changeType == (AttributeChangeType.Delete) ? userId : null,
            ModifiedById = changeType == (AttributeChangeType.Update) ? userId : null
        };

        return entry;
    }
}
