/*
 * Loads one asset by id and returns it as an AssetDto. An id that matches no asset is tried as an
 * id known to the agents, and resolves to that agent's asset. Handle takes four custom include
 * names out of request.With before the repository read. It then fills each asset's configuration
 * item id and readable attribute text from the dictionary definitions, and maps the assets to
 * DTOs. Only then does it load the distributor organization, attachments and guarantors those
 * names asked for, and translate product and state names into the user's language.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FileResource;
using Pelbefen.Web.DTO.Core.Organization;

namespace Pelbefen.BusinessLogic.CMDB.Asset.QueryHandlers;

public class GetAssetQueryHandler : GetQueryHandler<GetAssetQuery, Domain.Entities.AssetManagement.Assets.Asset>
{
    public GetAssetQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override IReadDAORepository<Domain.Entities.AssetManagement.Assets.Asset> GetReadDAORepository()
    {
        return _context.AssetRepository;
    }

    public override async Task<ICommandResult> Handle(GetAssetQuery request, CancellationToken cancellationToken)
    {
        // When no asset has this id, request.Id is replaced by the asset found through the agent
        // lookup, and every later step uses it; if that lookup also fails, the query ends with
        // NotFound and no data.
        if (!await _context.AssetRepository.Exists(request.Id))
        {
            var assetIdByAgentAssetIdGuid = await GetAssetIdByAgentAssetId(request.Id);

            if (assetIdByAgentAssetIdGuid.HasValue)
            {
                request.Id = assetIdByAgentAssetIdGuid.Value;
            }
            else
            {
                return new CommandResult(ResultStatus.NotFound);
            }
        }

        // Remove returns true only when the name was present, so each flag records the request and
        // also drops the name from request.With before request reaches GetAsync; a null With gives
        // false. Example: With = ["Guarantors", "Product"] leaves ["Product"] and sets only
        // withGuarantors.
        var withAssociatedOrganizations = request.With?.Remove("OrganizationalStructures") ?? false;
        var withDistributorOrganization = request.With?.Remove("DistributorOrganization") ?? false;
        var withFileAttachments = request.With?.Remove("FileAttachments") ?? false;
        var withGuarantors = request.With?.Remove("Guarantors") ?? false;
        var response = new CommandResult(await _context.AssetRepository.GetAsync(request.Id, request));

        var assets = response.Data as List<Domain.Entities.AssetManagement.Assets.Asset>;
        // All dictionary definitions are loaded once, with their Values, and every attribute below
        // is resolved against this in-memory set.
        var dictionaryQuery = new DataQuery();
        dictionaryQuery.AddWith("Values");

        var dictionaries = _context.DictionaryDefinitionRepository.GetAllAsync(dictionaryQuery).Result.Data;

        foreach (var asset in assets)
        {
            asset.ConfigurationItemId = await _context.ConfigurationItemRepository.GetConfigurationItemIdByAssetId(asset.Id);

            asset.MapDictionaryAttributes();

            // A single dictionary value becomes the FullPathValue of the value with that id in the
            // attribute's definition, or null when the definition or the value is not found.
            foreach (var attribute in asset.AttributeValues
                         .Where(x => x.Attribute.DataType == AttributeDataType.DictionaryValue && x.DictionaryValueId.HasValue))
            {
                attribute.StringValue = dictionaries
                    .FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId)
                    ?.Values
                    .FirstOrDefault(y => y.Id == attribute.DictionaryValueId)
                    ?.FullPathValue;
            }

            // Select-style dictionary attributes are rewritten after the loop above, so this
            // joined text wins for them. Ids with no matching value are dropped, and a missing
            // definition or a null id list gives an empty string. Example: ids [b, a] with paths a
            // = "Red" and b = "Blue" give "Blue,Red".
            foreach (var attribute in asset.AttributeValues
                         .Where(x => x.Attribute.DataType == AttributeDataType.DictionaryValue &&
                                     (x.Attribute.ControlType == AttributeControlType.SingleSelect || x.Attribute.ControlType == AttributeControlType.MultiSelect ||
                                      x.Attribute.ControlType == AttributeControlType.CheckBoxGroup)))
            {
                var vals = dictionaries
                    .FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId)
                    ?.Values;

                attribute.StringValue = vals == null ? string.Empty : string.Join(",",
                    (attribute.DictionaryValueIds ?? new List<Guid>())
                    .Join(
                        vals,
                        id => id,
                        val => val.Id,
                        (id, val) => val.FullPathValue
                    )
                );
            }

            // String attributes shown as select controls keep their choices in StringValueList,
            // which is flattened to comma-separated text, or to an empty string when the list is
            // null.
            foreach (var attribute in asset.AttributeValues
                         .Where(x => x.Attribute.DataType == AttributeDataType.String &&
                                     (x.Attribute.ControlType == AttributeControlType.SingleSelect || x.Attribute.ControlType == AttributeControlType.MultiSelect ||
                                      x.Attribute.ControlType == AttributeControlType.CheckBoxGroup)))
            {
                attribute.StringValue = string.Join(",", (attribute.StringValueList ?? new List<string>()));
            }
        }

        var dtos = mapper.Map<List<AssetDto>>(assets);

        foreach (var dto in dtos)
        {
            // The organization is read with a fresh DataQuery, so the caller's query options don't
            // apply; if no organization has that id, DistributorOrganization is left null.
            if (withDistributorOrganization && dto.DistributorOrganizationId != null)
            {
                var organization =
                    (await _context.OrganizationsRepository.GetAsNoTrakckingAsync(
                        dto.DistributorOrganizationId.Value, new DataQuery())).Data.FirstOrDefault();

                dto.DistributorOrganization = organization != null
                    ? mapper.Map<OrganizationDto>(organization)
                    : null;
            }
        }

        if (withFileAttachments)
        {
            foreach (var dto in dtos)
            {
                var fileResources = _context.FileResourceRepository.GetAllAssociatedWithAsset(dto.Id).Data.ToList();

                dto.FileAttachments = fileResources != null
                    ? mapper.Map<List<FileResourceDto>>(fileResources)
                    : null;
            }
        }

        if (withGuarantors)
        {
            foreach (var dto in dtos)
            {
                var guarantors = await _context.AssetRelationRepository.GetAssetGuarantors(dto.Id);

                dto.Guarantors = guarantors != null
                    ? mapper.Map<List<OrganizationDto>>(guarantors)
                    : null;
            }
        }

        var result = new DataAccessResult<AssetDto>(dtos);

        // The null checks skip assets without a state or product; otherwise NameTranslated gets
        // the text that GetTextOrDefault returns for _context.UserLanguage.
        result.Convert(x =>
        {
            if (x.AssetState != null)
            {
                x.AssetState.NameTranslated = x.AssetState?.Name?.GetTextOrDefault(_context.UserLanguage);
            }

            if (x.Product != null)
            {
                x.Product.NameTranslated = x.Product?.Name?.GetTextOrDefault(_context.UserLanguage);
            }

            return x;
        });

        return new CommandResult(result);
    }

    /// <summary>
    /// Goes through the agent: it finds the agent linked to id, then the asset linked to that
    /// agent, and returns null when either lookup finds nothing.
    /// </summary>
    protected async Task<Guid?> GetAssetIdByAgentAssetId(Guid id)
    {
        var agentId = await _context.AgentRepository.GetAgentIdByAssetId(id);

        if (agentId != null)
        {
            var assetId = await _context.AssetRepository.GetAssetIdByAgentId(agentId.Value);

            if (assetId != null)
            {
                return assetId.Value;
            }
        }

        return null;
    }

}
