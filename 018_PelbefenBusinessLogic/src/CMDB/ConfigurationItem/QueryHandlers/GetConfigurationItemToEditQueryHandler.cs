/*
 * Builds the edit view of a configuration item: it fetches the edit data from the repository,
 * loads every dictionary definition once, and fills each dictionary-backed string attribute's
 * StringValue with display text. The objects inside the returned result are changed in place.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;

namespace Pelbefen.BusinessLogic.CMDB.ConfigurationItem.QueryHandlers;

public class GetConfigurationItemToEditQueryHandler(DAOContext context, UserConditionalGroupService conditionalService, AutoMapper.IMapper mapper)
    : GetQueryHandler<GetConfigurationItemToEditQuery, Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem, ConfigurationItemToEditDto>(context, mapper)
{
    private readonly UserConditionalGroupService conditionalService = conditionalService;

    /// <summary>
    /// Supplies the configuration item repository to the generic GetQueryHandler base.
    /// </summary>
    protected override IReadDAORepository<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem> GetReadDAORepository()
        => this._context.ConfigurationItemRepository;

    public override async Task<ICommandResult> Handle(GetConfigurationItemToEditQuery request, CancellationToken cancellationToken)
    {
        var command = new CommandResult(await _context.ConfigurationItemRepository.GetConfigurationItemToEditAsync(request.Id));
        // Data must be a List<ConfigurationItemToEdit>; otherwise items is null and the loop below
        // throws.
        var items = command.Data as List<ConfigurationItemToEdit>;
        var query = new DataQuery();
        query.AddWith("Values");
        // Dictionaries are fetched in one call for all items and attributes rather than once per
        // lookup.
        var allDictionaries = (await _context.DictionaryDefinitionRepository.GetAllAsync(query)).Data;
        foreach (var ci in items!)
        {
            ci.MapDictionaryAttributes();
            // For a single-valued string attribute, the text is found by dictionary definition id
            // and then by value id; it becomes null if either lookup finds nothing.
            foreach (var attribute in ci.AttributeValues.Where(x => x.Attribute.DataType == AttributeDataType.String && x.DictionaryValueId.HasValue).ToList())
            {
                attribute.StringValue = allDictionaries!.FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId)?.Values?.FirstOrDefault(y => y.Id == attribute.DictionaryValueId)?.Value;
            }

            foreach (var attribute in ci.AttributeValues.Where(x => x.Attribute.DataType == AttributeDataType.String && (x.Attribute.ControlType == AttributeControlType.SingleSelect || x.Attribute.ControlType == AttributeControlType.RadioButtonGroup)))
            {
                var values = allDictionaries!.FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId)?.Values ?? [];
                attribute.StringValue = string.Join(',', (attribute.DictionaryValueIds ?? []).Join(values, id => id, val => val.Id, (id, val) => val.Value));
            }

            foreach (var attribute in ci.AttributeValues.Where(x => x.Attribute.DataType == AttributeDataType.String && (x.Attribute.ControlType == AttributeControlType.SingleSelect || x.Attribute.ControlType == AttributeControlType.RadioButtonGroup)))
            {
                attribute.StringValue = string.Join(",", attribute.StringValueList ?? []);
            }
        }

        // Returns the same result object, whose items now carry the filled-in strings.
        return command;
    }
}
