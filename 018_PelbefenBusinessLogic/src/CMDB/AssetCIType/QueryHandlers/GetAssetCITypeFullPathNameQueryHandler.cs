/*
 * Returns one asset CI type with only its full path name translated. It registers the FullPathName
 * entries path on the request and loads the entity by Id through the AssetCITypes repository
 * supplied to the GetQueryHandler base. It then maps the entity to AssetCITypeDto and sets
 * FullPathNameTranslated for the user's language.
 */
using AutoMapper;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Web.DTO.CMDB.AssetCIType;
using Pelbefen.Web.DTO.CMDB.AssetCIType.Queries;
using Pelbefen.Web.DTO.Common.Commands;

using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.AssetCIType.QueryHandlers
{
    public class GetAssetCITypeFullPathNameQueryHandler : GetQueryHandler<GetAssetCITypeFullPathNameQuery, Domain.Entities.AssetManagement.AssetCITypes.AssetCIType>
    {
        public GetAssetCITypeFullPathNameQueryHandler(Pelbefen.DataAccess.Core.Context.DAOContext context, IMapper mapper) : base(context, mapper) { }

        protected override IReadDAORepository<Domain.Entities.AssetManagement.AssetCITypes.AssetCIType> GetReadDAORepository() => this._context.AssetCITypesRepository;

        public override async Task<ICommandResult> Handle(GetAssetCITypeFullPathNameQuery request, CancellationToken cancellationToken)
        {
            request.AddWith("FullPathName.Entries");

            var result = (await GetReadDAORepository().GetAsync(request.Id, request)).Convert<AssetCITypeDto>(x =>
            {
                var map = mapper.Map<AssetCITypeDto>(x);

                // Reads from the mapped DTO's FullPathName, not the entity. When no text comes
                // back for the user's language, the field is set to an empty string, so this field
                // is not left null.
                map.FullPathNameTranslated = map.FullPathName.GetTextOrDefault(_context.UserLanguage) ?? "";

                return map;
            });


            return new CommandResult(result);
        }
    }
}
