/*
 * Creates an attribute definition once its name is known to be free, storing its label translation
 * and deriving fields from its datasource settings before the inherited create logic runs. A taken
 * name returns a Conflict result and nothing else happens. Otherwise the label is written through
 * the translation service under a key built from module, business object and name. Then at most
 * one of three branches is applied, checked in order: custom datasource, custom value datasource,
 * CI relation mapper data type. A request matching none reaches the base handler unchanged.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Shared.AttributeDefinition;

namespace Pelbefen.BusinessLogic.CMDB.AttributeDefinitions.CommandHandlers;

public class CreateAttributeDefinitionCommandHandler : CreateCommandHandler<CreateAttributeDefinitionCommand, AttributeDefinition>
{
    
    private readonly TranslationService translationService;
    public CreateAttributeDefinitionCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService) : base(context, mapper)
    {
        this.translationService = translationService;
    }

    protected override ICRUDDAORepository<AttributeDefinition> GetCRUDDAORepository() => _context.AttributeDefinitionDAORepository;

    public override async Task<ICommandResult> Handle(CreateAttributeDefinitionCommand request, CancellationToken cancellationToken)
    {
        // The name check runs before the translation write, so a duplicate leaves the stored
        // translations untouched.
        var exists = await _context.AttributeDefinitionDAORepository.ExistsCIAttributeNameAsync(request.Name);
        if (exists)
        {
            var result = new CommandResult() { CommandStatus = Utilities.ResultStatus.Conflict };
            // The empty first argument attaches the message to no particular field.
            result.AddErrorMessage("", $"CI Attribute with name {request.Name} already exists!");
            return result;
        }

        // The key depends on module, business object and name, so each combination of these gets
        // its own label entry.
        var label = await translationService.AddOrUpdate(request.Label, TranslationService.GetAttributeDefinitionLabelKey(request.Module,request.BusinessObject,request.Name));

        // When AddOrUpdate returns null, the LabelId sent by the caller is kept.
        request.LabelId = label != null ? label.Id : request.LabelId;

        if (request.CustomDatasourceType != null)
        {
            // Each of the five known datasource types maps to its matching system code; any other
            // value clears the code to null.
            request.SystemAttributeCode = request.CustomDatasourceType switch
            {
                (int)AttributeCustomDatasourceType.Assets => SystemAttributeCode.IssueAssets,
                (int)AttributeCustomDatasourceType.ConfigurationItems => SystemAttributeCode.IssueConfigurationItems,
                (int)AttributeCustomDatasourceType.Persons => SystemAttributeCode.IssuePersons,
                (int)AttributeCustomDatasourceType.LocationStructure => SystemAttributeCode.IssueLocationStructure,
                (int)AttributeCustomDatasourceType.OrganizationalStructure => SystemAttributeCode.IssueOrganizationalStructure,
                _ => null
            };

            // Location and organizational structure keep the caller's control type; for every
            // other datasource value the control is forced to single select.
            if (request.CustomDatasourceType != (int)AttributeCustomDatasourceType.LocationStructure && request.CustomDatasourceType != (int)AttributeCustomDatasourceType.OrganizationalStructure)
            {
                request.ControlType = (int)AttributeControlType.SingleSelect;
            }

            // A referenced datasource replaces any dictionary, so the dictionary link is cleared
            // and the data type becomes Reference.
            request.DictionaryDefinitionId = null;
            request.DataType = (int)AttributeDataType.Reference;
        }
        else if (request.CustomValueDatasourceType != null)
        {
            // Only IssueValue has a mapping here; any other value sets the system code to null.
            request.SystemAttributeCode = request.CustomValueDatasourceType switch
            {
                (int)AttributeCustomDictionarySource.IssueValue => SystemAttributeCode.IssueDepartment,

                _ => null
            };

            request.DictionaryDefinitionId = null;
            request.DataType = (int)AttributeDataType.DictionaryReference;
            request.ControlType = (int)AttributeControlType.SingleSelect;
        }
        else if (request.DataType == (int)AttributeDataType.CIRelationMapper)
        {
            // Reached only when neither custom datasource field is set.
            request.SystemAttributeCode = SystemAttributeCode.CIRelationMapper;
            request.ControlType = (int)AttributeControlType.SingleSelect;
        }


        // The inherited create logic receives the request with the fields adjusted above.
        return await base.Handle(request, cancellationToken);
    }



}
