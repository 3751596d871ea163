/*
 * Turns a stored attribute value into display text. The value must parse as a GUID. The
 * attribute's system code then picks which repository lookup resolves it. If no lookup applies, or
 * the lookup returns null, the attribute's dictionary definition values are searched instead.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Services.Core.Documents;

public class DocumentAttributeValueMapper
{
    private DAOContext context;

    public DocumentAttributeValueMapper(DAOContext context)
    {
        this.context = context;
    }

    /// <summary>
    /// Returns null when the value is not a GUID (for example "abc"), or when neither the system
    /// lookup nor the dictionary yields a value.
    /// </summary>
    public async Task<string> GetAttributeValueText(AttributeDefinition attribute, string valueId)
    {
        if (!Guid.TryParse(valueId, out var parsedId)) return null;

        // Several codes share a lookup. Sender and recipient both resolve to a person's full name,
        // and four organization codes all resolve to an organization name. Any code not listed
        // gives null, which leads to the dictionary fallback.
        var value = attribute.SystemAttributeCode switch
        {
            var c when c == SystemAttributeCode.DocumentSender =>
                await context.PersonDAORepository.GetPersonFullName(parsedId),
            var c when c == SystemAttributeCode.DocumentRecipient =>
                await context.PersonDAORepository.GetPersonFullName(parsedId),
            var c when c == SystemAttributeCode.DocumentType =>
                await context.DocumentTypeRepository.GetDocumentTypeName(parsedId),
            var c when c == SystemAttributeCode.DocumentSenderOrganization =>
                await context.OrganizationsRepository.GetOrganizationName(parsedId),
            var c when c == SystemAttributeCode.DocumentRecipientOrganization =>
                await context.OrganizationsRepository.GetOrganizationName(parsedId),
            var c when c == SystemAttributeCode.DocumentAttachments =>
                await context.FileRepositoryDAORepository.GetFileName(parsedId),
            var c when c == SystemAttributeCode.DocumentSLADefinition =>
                await context.SLADefinitionRepository.GetSLAName(parsedId),
            var c when c == SystemAttributeCode.DocumentStatus =>
                await context.DocumentStatusRepository.GetDocumentStatusName(parsedId),
            var c when c == SystemAttributeCode.DocumentContractingOrganization =>
                await context.OrganizationsRepository.GetOrganizationName(parsedId),
            var c when c == SystemAttributeCode.DocumentContractorOrganization =>
                await context.OrganizationsRepository.GetOrganizationName(parsedId),
            var c when c == SystemAttributeCode.DocumentContractingOrganizationContact =>
                await context.ContactRepository.GetContactName(parsedId),
            var c when c == SystemAttributeCode.DocumentContractorOrganizationContact =>
                await context.ContactRepository.GetContactName(parsedId),
            var c when c == SystemAttributeCode.DocumentCostCenters =>
                await context.CostCenterRepository.GetCostCenterName(parsedId),
            var c when c == SystemAttributeCode.DocumentOrganizationalStructure =>
                await context.OrganizationalStructuresRepository.GetOUName(parsedId),
            var c when c == SystemAttributeCode.DocumentLocationStructure =>
                await context.LocationStructureRepository.GetName(parsedId),
            var c when c == SystemAttributeCode.DocumentParentDocument =>
                await context.DocumentRepository.GetDocumentNumberOrName(parsedId),
            _ => null
        };

        // The fallback also runs when a listed system code matched but its lookup returned null,
        // as long as a dictionary definition id is set.
        if (value == null && attribute.DictionaryDefinitionId.HasValue)
        {
            // The definition is loaded with its Values included, so the search below can run over
            // them. A missing result or empty Data leaves the definition null.
            var definition = (await context.DictionaryDefinitionRepository.GetAsync(attribute.DictionaryDefinitionId.Value, new DataQuery().AddWith("Values")))?.Data.FirstOrDefault();
            // Finds the dictionary entry whose Id equals the parsed GUID. If there is no match,
            // the result stays null.
            value = definition?.Values?.FirstOrDefault(x => x.Id == parsedId)?.Value;
        }

        return value;
    }

}
