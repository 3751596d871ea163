/*
 * Handles the full-hierarchy query for asset CI types. It fetches the types below the requested
 * parent through the repository's recursive child lookup and maps each entity to AssetCITypeDto
 * with AutoMapper. It then fills the name and description texts in the calling user's language and
 * wraps the converted list in a CommandResult.
 */
using AutoMapper;

using MediatR;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.CMDB.AssetCIType;
using Pelbefen.Web.DTO.CMDB.AssetCIType.Queries;
using Pelbefen.Web.DTO.Common.Commands;

using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.AssetCIType.QueryHandlers
{
    public class GetAssetCITypeFullHierarchyHandler : IRequestHandler<GetAssetCITypeFullHierarchyQuery, ICommandResult>
    {
        private readonly DAOContext daoContext;
        private readonly IMapper mapper;

        public GetAssetCITypeFullHierarchyHandler(DAOContext daoContext, IMapper mapper)
        {
            this.daoContext = daoContext;
            this.mapper = mapper;
        }
        public async Task<ICommandResult> Handle(GetAssetCITypeFullHierarchyQuery request, CancellationToken cancellationToken)
        {
            // Registers the translation-entry paths for the three multilingual fields on the
            // request before any data is read.
            request.AddWith("Name.Entries");
            request.AddWith("Description.Entries");
            request.AddWith("FullPathName.Entries");

            var result = daoContext.AssetCITypesRepository.GetChildsRecuresive(request.ParentCITypeId);

            var converted = result.Convert<AssetCITypeDto>(x =>
            {
                var map = mapper.Map<AssetCITypeDto>(x);

                // A null Name or Description leaves the matching translated field null instead of
                // failing.
                map.NameTranslated = x.Name?.GetText(daoContext.UserLanguage);
                map.DescriptionTranslated = x.Description?.GetText(daoContext.UserLanguage);


                return map;
            });

            return new CommandResult(converted);
        }
    }
}
