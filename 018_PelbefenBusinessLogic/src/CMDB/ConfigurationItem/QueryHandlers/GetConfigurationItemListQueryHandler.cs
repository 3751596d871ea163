/*
 * Serves the configuration item list query and turns attribute values into display text. It first
 * gets the caller's configuration item data access level. If a hierarchy CI type is given, it
 * widens the type filter to that type and all its descendants. It then runs one repository query
 * filtered by the calling user and that access level. Only when the request asked for attribute
 * values does it load every dictionary definition and fill each attribute's StringValue in place.
 * The access level and the widened CiTypeIds must both be ready before the query runs.
 */
using AutoMapper;

using MediatR;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.ConfigurationItem.QueryHandlers
{
    public class GetConfigurationItemListQueryHandler : GetListQueryHandler<GetConfigurationItemListQuery, Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem, ConfigurationItemDto>
    {
        /// <summary>
        /// Supplies the data access level passed to the repository in Handle.
        /// </summary>
        private readonly UserConditionalGroupService conditionalService;
        private readonly ICallingUserService callingUserService;

        public GetConfigurationItemListQueryHandler(DAOContext context, UserConditionalGroupService conditionalService, ICallingUserService callingUserService, IMapper mapper)
            : base(context, mapper)
        {
            this.conditionalService = conditionalService;
            this.callingUserService = callingUserService;
        }

        protected override IReadDAORepository<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem> GetReadDAORepository()
        {
            return _context.ConfigurationItemRepository;
        }
        public override async Task<ICommandResult> Handle(GetConfigurationItemListQuery request, CancellationToken cancellationToken)
        {
            // Passes false for the forSelection parameter, whereas the person list handler passes
            // true.
            List<ConfigurationItemDataAccessLevel> dataAccessLevel = await conditionalService.GetConfigurationItemDataAccessLevel(false);
            // A null With gives false here, because the null-conditional result is compared with
            // true, so the dictionary step below is skipped.
            var usedWithAttribute = request.With?.Contains("AttributeValues.Attribute") == true || request.With?.Contains("AttributeValues") == true;
            // Any CiTypeIds sent by the caller are replaced. For a root A with descendants B and
            // C, the filter becomes [B, C, A], with the root appended last.
            if (request.HierarchyCITypeId.HasValue)
                request.CiTypeIds = _context.AssetCITypesRepository.GetChildsRecuresive(request.HierarchyCITypeId.Value).Data.Select(c => c.Id).Append(request.HierarchyCITypeId.Value).ToList();
            var commandResult = new CommandResult(await _context.ConfigurationItemRepository.GetAllAsync(request, callingUserService.UserId, dataAccessLevel));
            // The in-place edits below reach the caller only because resultData is the same list
            // that commandResult.Data holds.
            var resultData = commandResult.Data as List<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem>;
            if (usedWithAttribute) { 
                // Definitions and their Values are loaded once per request, so every lookup in the
                // loops runs in memory.
                var dictionaryDefinitions = _context.DictionaryDefinitionRepository.GetAllAsync(new DataQuery().AddWith("Values")).Result.Data;
                foreach (var conf in resultData)
                {
                    conf.MapDictionaryAttributes();
                    // For single-value dictionary attributes, StringValue becomes the matching
                    // value's text. It becomes null if either the definition or the value is not
                    // found.
                    foreach (var attribute in conf.AttributeValues.Where(x => x.Attribute.DataType == Shared.AttributeDataType.DictionaryValue && x.DictionaryValueId != null))
                    {
                        attribute.StringValue = dictionaryDefinitions.FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId)?.Values.FirstOrDefault(y => y.Id == attribute.DictionaryValueId)?.Value;
                    }
                    // This pass runs after the single-value pass, so for select-type dictionary
                    // attributes its result replaces the one set above. Ids are joined with the
                    // definition's values in id order, and ids with no match are dropped. For
                    // example, ids [x, y] with x→"Red" and y→"Blue" give "Red,Blue".
                    foreach (var attribute in conf.AttributeValues.Where(x => x.Attribute.DataType == Shared.AttributeDataType.DictionaryValue && (x.Attribute.ControlType == Shared.AttributeControlType.MultiSelect || x.Attribute.ControlType == Shared.AttributeControlType.CheckBoxGroup || x.Attribute.ControlType == Shared.AttributeControlType.SingleSelect)))
                    {
                        // An unknown definition yields an empty list, so StringValue becomes an
                        // empty string.
                        List<DictionaryValue> values = dictionaryDefinitions.FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId)?.Values ?? [];
                        attribute.StringValue = string.Join(",", (attribute.DictionaryValueIds ?? new List<Guid>()).Join(values, id => id, val => val.Id, (id, val) => val.Value));
                    }
                    // Plain string attributes shown as select controls get their StringValueList
                    // joined with commas. A null list gives an empty string.
                    foreach (var attribute in conf.AttributeValues.Where(x => x.Attribute.DataType == Shared.AttributeDataType.String && (x.Attribute.ControlType == Shared.AttributeControlType.MultiSelect || x.Attribute.ControlType == Shared.AttributeControlType.CheckBoxGroup || x.Attribute.ControlType == Shared.AttributeControlType.SingleSelect)))
                    {
                        attribute.StringValue = string.Join(",", attribute.StringValueList ?? new List<string>());
                    }
                }
            } 
            return commandResult;
        }
    }
}
