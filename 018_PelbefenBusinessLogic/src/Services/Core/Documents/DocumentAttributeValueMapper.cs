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

    public async Task<string> GetAttributeValueText(AttributeDefinition attribute, string valueId)
    {
        // An id that does not parse as a Guid yields null without any lookup.
        if (!Guid.TryParse(valueId, out var parsedId)) return null;

        // Sender and recipient resolve to person names, and the four organization codes share the
        // organization lookup; any other code falls through to the dictionary lookup below.
        var value = attribute.SystemAttributeCode switch
        {
            SystemAttributeCode.DocumentSender =>
                await context.PersonDAORepository.GetPersonFullName(parsedId),
            SystemAttributeCode.DocumentRecipient =>
                await context.PersonDAORepository.GetPersonFullName(parsedId),
            SystemAttributeCode.DocumentType =>
                await context.DocumentTypeRepository.GetDocumentTypeName(parsedId),
            SystemAttributeCode.DocumentSenderOrganization =>
                await context.OrganizationsRepository.GetOrganizationName(parsedId),
            SystemAttributeCode.DocumentRecipientOrganization =>
                await context.OrganizationsRepository.GetOrganizationName(parsedId),
            SystemAttributeCode.DocumentAttachments =>
                await context.FileRepositoryDAORepository.GetFileName(parsedId),
            SystemAttributeCode.DocumentSLADefinition =>
                await context.SLADefinitionRepository.GetSLAName(parsedId),
            SystemAttributeCode.DocumentStatus =>
                await context.DocumentStatusRepository.GetDocumentStatusName(parsedId),
            SystemAttributeCode.DocumentContractingOrganization =>
                await context.OrganizationsRepository.GetOrganizationName(parsedId),
            SystemAttributeCode.DocumentContractorOrganization =>
                await context.OrganizationsRepository.GetOrganizationName(parsedId),
            SystemAttributeCode.DocumentContractingOrganizationContact =>
                await context.ContactRepository.GetContactName(parsedId),
            SystemAttributeCode.DocumentContractorOrganizationContact =>
                await context.ContactRepository.GetContactName(parsedId),
            SystemAttributeCode.DocumentCostCenters =>
                await context.CostCenterRepository.GetCostCenterName(parsedId),
            SystemAttributeCode.DocumentOrganizationalStructure =>
                await context.OrganizationalStructuresRepository.GetOUName(parsedId),
            SystemAttributeCode.DocumentLocationStructure =>
                await context.LocationStructureRepository.GetName(parsedId),
            SystemAttributeCode.DocumentParentDocument =>
                await context.DocumentRepository.GetDocumentNumberOrName(parsedId),
            _ => null
        };

        // The dictionary is consulted only when the system lookup gave nothing, which also covers
        // a system lookup that finds no record.
        if (value == null && attribute.DictionaryDefinitionId.HasValue)
        {
            // The definition is loaded with its values included, so the match below needs no
            // further query.
            var definition = (await context.DictionaryDefinitionRepository.GetAsync(attribute.DictionaryDefinitionId.Value, new DataQuery().AddWith("Values")))?.Data.FirstOrDefault();
            value = definition?.Values?.FirstOrDefault(x => x.Id == parsedId)?.Value;
        }

        // Null means the id matched neither a system entity nor a dictionary value.
        return value;
    }

}
