/*
 * Loads one configuration item by id and returns Forbidden when the item exists but falls outside
 * the caller's data access levels. Otherwise it fills each attribute value's StringValue with
 * display text built from dictionary definitions or string lists, editing the loaded entities in
 * place.
 */
using AutoMapper;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Specifications.ConfigurationItems;

namespace Pelbefen.BusinessLogic.CMDB.ConfigurationItem.QueryHandlers
{
    public class GetConfigurationItemQueryHandler(DAOContext context, UserConditionalGroupService conditionalService, IMapper mapper) : GetQueryHandler<GetConfigurationItemQuery, Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem, ConfigurationItemDto>(context, mapper)
    {
        private readonly UserConditionalGroupService conditionalService = conditionalService;

        /// <summary>
        /// Supplies the configuration item repository to the generic base handler.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem> GetReadDAORepository()
        {
            return _context.ConfigurationItemRepository;
        }
        public override async Task<ICommandResult> Handle(GetConfigurationItemQuery request, CancellationToken cancellationToken)
        {
            // The request is passed both as the id source and as the query options, and the
            // result's Data is read back below as a list of entities.
            var commandResult = new CommandResult(await _context.ConfigurationItemRepository.GetAsync(request.Id, request));

            var resultData = commandResult.Data as List<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem>;
            // An item that the caller's data access levels keep out of the list is refused here too.
            List<ConfigurationItemDataAccessLevel> dataAccessLevel = await conditionalService.GetConfigurationItemDataAccessLevel(false);
            // The access check runs only when something was found, so an unknown id returns the
            // empty result rather than Forbidden.
            if (resultData.Any() && !await _context.ConfigurationItemRepository.Any(request.Id, new ConfigurationItemAccessibleSpecification(dataAccessLevel)))
                return new CommandResult(Utilities.ResultStatus.Forbidden);
            // Every dictionary definition is loaded once, with its Values, and serves as the
            // lookup for all attributes of all items.
            var dictionaryDefinitions = _context.DictionaryDefinitionRepository.GetAllAsync(new DataQuery().AddWith("Values")).Result.Data;
            foreach (var conf in resultData)
            {
                conf.MapDictionaryAttributes();
                // For a single dictionary reference, a missing definition or value leaves
                // StringValue null.
                foreach (var attribute in conf.AttributeValues.Where(x => x.Attribute.DataType == Shared.AttributeDataType.DictionaryValue && x.DictionaryValueId != null))
                {
                    attribute.StringValue = dictionaryDefinitions.FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId)?.Values.FirstOrDefault(y => y.Id == attribute.DictionaryValueId)?.Value;
                }
                // This loop runs after the one above and covers select-style dictionary attributes
                // too, so for those its joined text replaces the single value written before.
                foreach (var attribute in conf.AttributeValues.Where(x => x.Attribute.DataType == Shared.AttributeDataType.DictionaryValue && (x.Attribute.ControlType == Shared.AttributeControlType.MultiSelect || x.Attribute.ControlType == Shared.AttributeControlType.CheckBoxGroup || x.Attribute.ControlType == Shared.AttributeControlType.SingleSelect)))
                {
                     List<DictionaryValue> values = dictionaryDefinitions.FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId)?.Values ?? [];
                    // The join keeps the order of DictionaryValueIds and drops ids with no
                    // matching value; ids [A, B] where only A maps to "Red" give "Red", and a null
                    // id list gives an empty string.
                    attribute.StringValue = string.Join(",", (attribute.DictionaryValueIds ?? new List<Guid>()).Join(values, id => id, val => val.Id, (id, val) => val.Value));
                }
                foreach (var attribute in conf.AttributeValues.Where(x => x.Attribute.DataType == Shared.AttributeDataType.String && (x.Attribute.ControlType == Shared.AttributeControlType.MultiSelect || x.Attribute.ControlType == Shared.AttributeControlType.CheckBoxGroup || x.Attribute.ControlType == Shared.AttributeControlType.SingleSelect)))
                {
                    // A null list gives an empty string; ["x", "y"] gives "x,y".
                    attribute.StringValue = string.Join(",", attribute.StringValueList ?? new List<string>());
                }
            }
            // The entities inside this result have been modified in place, so the caller receives
            // the filled StringValues.
            return commandResult;
        }
    }
}
