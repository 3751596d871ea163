/*
 * Returns a single asset CI type by Id as AssetCITypeDto, with its name and description translated
 * into the calling user's language. The With paths for the three multilingual fields are added to
 * the request. The request is then passed to GetAsync together with the Id.
 */
using AutoMapper;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.AssetCIType;
using Pelbefen.Web.DTO.CMDB.AssetCIType.Queries;
using Pelbefen.Web.DTO.Common.Commands;


using System.Threading;
using System.Threading.Tasks;
using AutoMapper.Internal.Mappers;
using Pelbefen.DataAccess.Core.Helpers;

namespace Pelbefen.BusinessLogic.CMDB.AssetCIType.QueryHandlers
{
    public class GetAssetCITypeQueryHandler : GetQueryHandler<GetAssetCITypeQuery, Domain.Entities.AssetManagement.AssetCITypes.AssetCIType>
    {
        public GetAssetCITypeQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

        /// <summary>
        /// Supplies the repository that the GetQueryHandler base reads from.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.AssetManagement.AssetCITypes.AssetCIType> GetReadDAORepository() => this._context.AssetCITypesRepository;

        public override async Task<ICommandResult> Handle(GetAssetCITypeQuery request, CancellationToken cancellationToken)
        {
            request.AddWith("Name.Entries");
            request.AddWith("Description.Entries");
            request.AddWith("FullPathName.Entries");

            var result = (await GetReadDAORepository().GetAsync(request.Id, request)).Convert<AssetCITypeDto>(x =>
            {
                var map = mapper.Map<AssetCITypeDto>(x);

                // GetText is called on the entity's fields rather than the DTO's. A missing Name
                // or Description yields null, and FullPathNameTranslated is left as the mapper set
                // it.
                map.NameTranslated = x.Name?.GetText(_context.UserLanguage);
                map.DescriptionTranslated = x.Description?.GetText(_context.UserLanguage);


                return map;
            });

            return new CommandResult(result);
        }
    }
}
