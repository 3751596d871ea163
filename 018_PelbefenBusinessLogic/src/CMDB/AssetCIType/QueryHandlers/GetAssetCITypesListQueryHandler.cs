/*
 * Lists asset CI types as AssetCITypeDto and attaches to each a one-line summary of the relations
 * it may take part in. The source list is picked in priority order: by system type code, else by
 * availability target, narrowed by the caller's access levels, else every type. Each result is
 * mapped and translated. Then, for every type in the result, its relation permits are loaded and
 * folded into the Relations string.
 */
using AutoMapper;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.AssetCIType;
using Pelbefen.Web.DTO.CMDB.AssetCIType.Queries;
using Pelbefen.Web.DTO.Common.Commands;

using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.AssetCIType.QueryHandlers
{
    public class GetAssetCITypesListQueryHandler : GetListQueryHandler<GetAssetCITypesListQuery, Domain.Entities.AssetManagement.AssetCITypes.AssetCIType>
    {
        ICallingUserService userService;
        private readonly UserConditionalGroupService conditionalGroupService;

        public GetAssetCITypesListQueryHandler(DAOContext context, ICallingUserService userService, IMapper mapper, UserConditionalGroupService conditionalGroupService) : base(context, mapper)
        {
            this.userService = userService;
            this.conditionalGroupService = conditionalGroupService;
        }

        protected override IReadDAORepository<Domain.Entities.AssetManagement.AssetCITypes.AssetCIType> GetReadDAORepository() => this._context.AssetCITypesRepository;

        public override async Task<ICommandResult> Handle(GetAssetCITypesListQuery request, CancellationToken cancellationToken)
        {

            request.AddWith("Name.Entries");
            request.AddWith("Description.Entries");
            request.AddWith("FullPathName.Entries");

            DataAccessResult<Domain.Entities.AssetManagement.AssetCITypes.AssetCIType> result = null;

            // SystemCode wins over AwaiableFor: when both are set, the availability filters and
            // access levels are never consulted.
            if (request.SystemCode.HasValue == true)
            {
                result = await this._context.AssetCITypesRepository.GetBySystemTypeCodeAsync(request.SystemCode.Value, request);
            }
            else if (request.AwaiableFor != null)
            {
                // The client variant filters by the caller's user Id and by the asset data access
                // levels fetched with argument false.
                if (request.ForClient == true)
                {
                    var allowedAssetTypeIds = await this.conditionalGroupService.GetAssetDataAccessLevel(false);

                    result = await this._context.AssetCITypesRepository.GetAllClientByAwaiableForAsync(request.AwaiableFor.Value, this.userService.UserId, allowedAssetTypeIds, request);
                }
                else
                {

                    List<AssetTypeDataAccessLevel> accessLevels = null;
                    // Only the list matching the target is fetched: 0 loads asset type access
                    // levels and 1 loads configuration item type access levels. Any other value
                    // passes both lists to the repository as null.
                    if (request.AwaiableFor == 0)
                    {
                        accessLevels = await conditionalGroupService.GetAssetTypeDataAccessLevel();
                    }

                    List<ConfigurationItemTypeDataAccessLevel> configurationItemTypeDataAccessLevels = null;
                    if (request.AwaiableFor == 1)
                    {
                        configurationItemTypeDataAccessLevels = await conditionalGroupService.GetConfigurationItemTypeDataAccessLevel();
                    }

                    result = await this._context.AssetCITypesRepository.GetByAwaiableForAsync(request.AwaiableFor.Value, accessLevels, configurationItemTypeDataAccessLevels, request);
                }
            }
            else
            {
                // With no filter given, every type is read, and the request is passed through.
                result = await this.GetReadDAORepository().GetAllAsync(request);
            }

            var convertedResult = result.
                Convert<AssetCITypeDto>(x =>
                {
                    var map = this.mapper.Map<AssetCITypeDto>(x);

                    map.NameTranslated = x.Name?.GetText(this._context.UserLanguage);
                    map.DescriptionTranslated = x.Description?.GetText(this._context.UserLanguage);


                    return map;
                });

            // Makes one relation-permit query per converted item, so only items present in
            // convertedResult.Data get a summary.
            foreach (var item in convertedResult.Data)
            {
                var q = new DataQuery();
                q.AddWith("ConfigurationItemRelationType.Name.Entries");

                var relationPermits = await this._context.CIRelationPermitRepository.GetAllForCITypeAsync(item.Id, q);

                // Holds the relation type name of the previous permit. The Select lambda reads and
                // updates it while string.Join enumerates, so the output depends on the permits
                // being processed in sequence.
                string actRelationType = "";

                // Permits are sorted by relation type Id so that permits of one type sit next to
                // each other and form one bracketed group. Example: permits (Uses, Server), (Uses,
                // Disk), (Hosts, App) in that sorted order produce the pieces "Uses: [ Server", ",
                // Disk" and " ] Hosts: [ App". These are joined to "Uses: [ Server, Disk ] Hosts:
                // [ App".
                item.Relations = string.Join("", relationPermits.Data.OrderBy(x => x.RelationType?.Id).Select(r =>
                {
                    var relType = r.RelationType?.Name?.GetText(this._context.UserLanguage);
                    var childType = r.ChildCIType?.Name?.GetText(this._context.UserLanguage);

                    if (actRelationType != relType)
                    {
                        if (actRelationType == "")
                        {
                            actRelationType = relType;
                            return relType + ": [ " + childType;
                        }
                        else
                        {
                            actRelationType = relType;
                            return " ] " + relType + ": [ " + childType;
                        }
                    }
                    else
                    {
                        return ", " + childType;
                    }

                }));

                // Closes the last open group, giving "Uses: [ Server, Disk ] Hosts: [ App ]". A
                // type with no permits keeps an empty string.
                if (item.Relations != "")
                {
                    item.Relations += " ]";
                }
            }

            return new CommandResult(convertedResult);
        }
    }
}
