/*
 * Turns a stored attribute value, held as a string id, into readable display text. It parses the
 * id as a Guid and picks a repository lookup from the attribute's SystemAttributeCode, so persons,
 * organizations, locations, products and similar records resolve to their names. If that gives no
 * text and the attribute is bound to a dictionary, it then looks for a matching dictionary entry.
 * Every lookup goes through the one DAOContext passed in at construction.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;

public class ConfigurationItemAttributeValueMapper
{
    /// <summary>
    /// The lookup that runs for a given attribute code depends on which repository is used on this
    /// context.
    /// </summary>
    private DAOContext context;

    public ConfigurationItemAttributeValueMapper(DAOContext context)
    {
        this.context = context;
    }

    /// <summary>
    /// Returns null without touching the database when valueId is not a Guid. For example, "abc"
    /// fails TryParse and returns null at once, while a valid Guid goes through exactly one branch
    /// below.
    /// </summary>
    public async Task<string> GetAttributeValueText(AttributeDefinition attribute, string valueId)
    {
        string valueText = null;
        if (!Guid.TryParse(valueId, out var parsedId))
            return null;
            // Several codes share one lookup. AssetUsedBy, AssetManagedBy, AssetLiquidatedBy,
            // AssetArchivingBy and CIPerson all resolve through GetPersonFullName. Codes not
            // listed leave valueText null so that the dictionary fallback can run.
            if (attribute.SystemAttributeCode == SystemAttributeCode.AssetUsedBy)
                valueText = await context.PersonDAORepository.GetPersonFullName(parsedId);
            else if (attribute.SystemAttributeCode == SystemAttributeCode.AssetManagedBy)
                valueText = await context.PersonDAORepository.GetPersonFullName(parsedId);
            else if (attribute.SystemAttributeCode == SystemAttributeCode.AssetState)
                valueText = await context.AssetStateRepository.GetAssetStateName(parsedId);
            else if (attribute.SystemAttributeCode == SystemAttributeCode.AssetOrganizationalStructure)
                valueText = await context.OrganizationalStructuresRepository.GetOUName(parsedId);
            else if (attribute.SystemAttributeCode == SystemAttributeCode.AssetLocationStructure)
                valueText = await context.LocationStructureRepository.GetName(parsedId);
            else if (attribute.SystemAttributeCode == SystemAttributeCode.AssetProduct)
                valueText = await context.ProductRepository.GetProductName(parsedId);
            else if (attribute.SystemAttributeCode == SystemAttributeCode.AssetLicense)
                valueText = await context.LicenseRepository.GetLicenseName(parsedId);
            else if (attribute.SystemAttributeCode == SystemAttributeCode.AssetLiquidatedBy)
                valueText = await context.PersonDAORepository.GetPersonFullName(parsedId);
            else if (attribute.SystemAttributeCode == SystemAttributeCode.AssetArchivingBy)
                valueText = await context.PersonDAORepository.GetPersonFullName(parsedId);
            else if (attribute.SystemAttributeCode == SystemAttributeCode.AssetOrganization)
                valueText = await context.OrganizationsRepository.GetOrganizationName(parsedId);
            else if (attribute.SystemAttributeCode == SystemAttributeCode.AssetDistributorOrganization)
                valueText = await context.OrganizationsRepository.GetOrganizationName(parsedId);
            else if (attribute.SystemAttributeCode == SystemAttributeCode.CIAsset)
                valueText = await context.AssetRepository.GetAssetName(parsedId);
            else if (attribute.SystemAttributeCode == SystemAttributeCode.CIPerson)
                valueText = await context.PersonDAORepository.GetPersonFullName(parsedId);
            else if (attribute.SystemAttributeCode == SystemAttributeCode.CIDocument)
                valueText = await context.DocumentRepository.GetDocumentNumberOrName(parsedId);
            else if (attribute.SystemAttributeCode == SystemAttributeCode.CIOrganization)
                valueText = await context.OrganizationsRepository.GetOrganizationName(parsedId);
            else if (attribute.SystemAttributeCode == SystemAttributeCode.CIOrganizationalStructure)
                valueText = await context.OrganizationalStructuresRepository.GetOUName(parsedId);
            else if (attribute.SystemAttributeCode == SystemAttributeCode.CILocationStructure)
                valueText = await context.LocationStructureRepository.GetName(parsedId);
            else if (attribute.SystemAttributeCode == SystemAttributeCode.CIUserGroup)
                valueText = await context.UserGroupRepository.GetUserGroupName(parsedId);
            else
                valueText = null;

            // The fallback also runs when a listed code's lookup returns null, for example for an
            // id with no matching record. The definition is loaded with its Values included, and
            // the first returned definition is searched for an entry whose Id equals parsedId. Any
            // missing link in the null-conditional chain gives null.
            if (valueText == null && attribute.DictionaryDefinitionId != null)
                valueText = (await context.DictionaryDefinitionRepository.GetAsync((Guid)attribute.DictionaryDefinitionId, new Utilities.DataQueries.DataQuery().AddWith("Values")))?
                    .Data?.FirstOrDefault()?.Values?.FirstOrDefault(x => x.Id == parsedId)?.Value;
        // Null here means no branch and no dictionary entry produced text.
        return valueText;
    }
}
