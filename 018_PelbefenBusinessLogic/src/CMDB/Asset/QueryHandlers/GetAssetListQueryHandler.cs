/*
 * Returns the full asset list for a query and, when attribute values were requested as includes,
 * fills StringValue with readable text for dictionary-backed and string select attributes. The
 * handler resolves access levels, sets MyAssets from the caller's agent status, expands a
 * hierarchy asset type into its subtree, and loads entities through the asset repository. The
 * optional text pass then runs three ordered loops over each asset's attribute values, and a later
 * loop can overwrite what an earlier one wrote.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Web.DTO.Common.Commands;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.CMDB.Asset.QueryHandlers;

/// <summary>
/// Uses the GetListQueryHandler base with three type arguments, naming AssetDto as well.
/// </summary>
public class GetAssetListQueryHandler : GetListQueryHandler<GetAssetListQuery, Domain.Entities.AssetManagement.Assets.Asset, AssetDto>
{
    private readonly UserConditionalGroupService conditionalService;
    private readonly ICallingUserService callingUserService;
    public GetAssetListQueryHandler(DAOContext context,
        UserConditionalGroupService conditionalService,
        ICallingUserService callingUserService, IMapper mapper) : base(context, mapper)
    {
        this.conditionalService = conditionalService;
        this.callingUserService = callingUserService;
    }

    protected override DataAccess.Core.Repositories.Common.IReadDAORepository<Domain.Entities.AssetManagement.Assets.Asset> GetReadDAORepository() => 
        _context.AssetRepository;

    public override async Task<ICommandResult> Handle(GetAssetListQuery request, CancellationToken cancellationToken)
    {
        var dataAccessLevels = await conditionalService.GetAssetDataAccessLevel(false);

        // Removes "OrganizationalStructures" from the With list before the repository sees it;
        // widthLogic records whether it was present, and a null With gives false.
        var widthLogic = request.With?.Remove("OrganizationalStructures") ?? false;
        // Evaluated after that removal; either "AttributeValues" or "AttributeValues.Attribute"
        // turns on the text pass below.
        var withAttribute = request.With?.Contains("AttributeValues.Attribute") == true || request.With?.Contains("AttributeValues") == true;

        // Unlike the grid handler, this runs on every call whatever the access levels: true for
        // non-agents and false for agents, overwriting what the caller sent.
        request.MyAssets = !callingUserService.UserIsAgent();

        if (request.HierarchyAssetTypeId != null)
        {
            request.AssetTypeIds = _context.AssetCITypesRepository.GetChildsRecuresive(request.HierarchyAssetTypeId.Value)
                .Data
                .Select(c => c.Id)
                .Append(request.HierarchyAssetTypeId.Value)
                .ToList();
        }
        
        // The result is wrapped before any text is filled in; the loops below change the same
        // entity objects held in result.Data, so the returned result carries those changes.
        var result = new CommandResult(await _context.AssetRepository.GetAllAsync(request, callingUserService.UserId, dataAccessLevels));
        //model mapping can be problematic after this point!!!

        List<Domain.Entities.AssetManagement.Assets.Asset> assets = result.Data as List<Domain.Entities.AssetManagement.Assets.Asset>;

        // The pass relies on result.Data being a List of Asset entities, as cast just above.
        if (withAttribute)
        {
            DataQuery dataQuery = new DataQuery();

            dataQuery.AddWith("Values");

            // All dictionary definitions are loaded once with their Values, blocking on .Result,
            // and shared across every asset.
            var dictionaryDefinitions = _context.DictionaryDefinitionRepository.GetAllAsync(dataQuery).Result.Data;

            foreach (var asset in assets)
            {
                asset.MapDictionaryAttributes();
                foreach (var attribute in asset.AttributeValues.Where(x => x.Attribute.DataType == Shared.AttributeDataType.DictionaryValue && x.DictionaryValueId != null))
                {
                    // Single-value pass: finds the definition by DictionaryDefinitionId, then the
                    // value by DictionaryValueId; if either is missing, StringValue becomes null.
                    attribute.StringValue = dictionaryDefinitions.FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId)?.Values?.FirstOrDefault(y => y.Id == attribute.DictionaryValueId)?.Value;
                }

                // This runs after the single-value pass, so for single/multi-select and checkbox-list
                // attributes it overwrites that text with the multi-value join.
                foreach (var attribute in asset.AttributeValues.Where(x => x.Attribute.DataType == Shared.AttributeDataType.DictionaryValue && (x.Attribute.ControlType == Shared.AttributeControlType.SingleSelect || x.Attribute.ControlType == Shared.AttributeControlType.CheckBoxGroup || x.Attribute.ControlType == Shared.AttributeControlType.MultiSelect)))
                {
                    var dictValues = dictionaryDefinitions.FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId)?.Values;

                    // A missing definition gives an empty string; otherwise ids are matched in
                    // DictionaryValueIds order, ids with no match are dropped, and texts are
                    // comma-joined, e.g. ids mapping to "Red" and "Blue" give "Red,Blue"; a null
                    // id list gives an empty string.
                    attribute.StringValue = dictValues == null ? string.Empty : string.Join(",", (attribute.DictionaryValueIds ?? []).Join(dictValues, id => id, val => val.Id, (id, val) => val.Value));
                }

                foreach (var attribute in asset.AttributeValues.Where(x => x.Attribute.DataType == Shared.AttributeDataType.String && (x.Attribute.ControlType == Shared.AttributeControlType.SingleSelect || x.Attribute.ControlType == Shared.AttributeControlType.CheckBoxGroup || x.Attribute.ControlType == Shared.AttributeControlType.MultiSelect)))
                {
                    // String select attributes hold their choices in StringValueList, which is
                    // comma-joined into StringValue; a null list gives an empty string.
                    attribute.StringValue = string.Join(",", attribute.StringValueList ?? []);
                }
            }
        }

        // Handle itself does no mapping to AssetDto.
        return result;
    }

}
