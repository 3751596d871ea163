/*
 * Assembles a new configuration item step by step. The constructor fixes its Id and DralaDexId,
 * and chained calls set the CI type, the asset and the attribute values. BuildAsync resolves each
 * supplied value against loaded attribute definitions and applies it to the item.
 */
using Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;


namespace Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;

public class ConfigurationItemBuilder
{
    private readonly DAOContext context;
    /// <summary>
    /// One instance is created per builder, and BuildAsync returns this same instance each time.
    /// </summary>
    private Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem ci;
    /// <summary>
    /// Stays null unless AddAttributes is called, in which case BuildAsync skips attribute mapping.
    /// </summary>
    private List<AttributeValueForManipulationDto> attributes;

    public ConfigurationItemBuilder(DAOContext context)
    {
        this.context = context;
        // A fresh Guid is assigned at construction, so each builder yields a distinct item id.
        this.ci = new()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId
        };
    }

    public ConfigurationItemBuilder AddCiType(Guid ciType)
    {
        ci.CITypeId = ciType;
        return this;
    }

    public ConfigurationItemBuilder AddAsset(Guid? assetId)
    {
        ci.AssetId = assetId;
        return this;
    }

    public ConfigurationItemBuilder AddAttributes(List<AttributeValueForManipulationDto> attributes)
    {
        this.attributes = attributes;
        return this;
    }

    public async Task<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem> BuildAsync()
    {
        if (attributes != null)
        {
            await MapAttributes(ci, attributes);
        }

        return ci;
    }

    private async Task MapAttributes(Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem ci, List<AttributeValueForManipulationDto> attributeValues)
    {
        // The AssetOrganizationalStructure definition is appended to the fetched list, so values
        // for it can match even if that call does not return it.
        var ciAttributes = (await context.AttributeDefinitionDAORepository.GetAllAsync(1, 9, new Utilities.DataQueries.DataQuery())).Data;
        ciAttributes.Add(await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.AssetOrganizationalStructure));

        foreach (var value in attributeValues)
        {
            // Values whose AttributeId matches no loaded definition are skipped without an error.
            var attribute = ciAttributes.FirstOrDefault(x => x.Id == value.AttributeId);
            if (attribute != null)
            {
                ci.UpdateAttributeValue(attribute, value);
            }
        }
    }
}
