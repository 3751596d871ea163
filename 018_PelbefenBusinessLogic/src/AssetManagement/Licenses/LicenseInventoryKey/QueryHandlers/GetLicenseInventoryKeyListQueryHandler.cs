/*
 * Serves the license inventory key list query purely through the generic GetListQueryHandler,
 * supplying only the key repository. Unlike the single-key query, nothing here decrypts the keys'
 * user passwords, so list results keep the values the repository returns.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventoryKey.Queries;
using Pelbefen.Domain.Entities.Licenses;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.AssetManagement.Licenses.LicenseInventoryKey.QueryHandlers;

public class GetLicenseInventoryKeyListQueryHandler : GetListQueryHandler<GetLicenseInventoryKeyListQuery, Domain.Entities.Licenses.LicenseInventoryKey>, IRequestHandler<GetLicenseInventoryKeyListQuery, Web.DTO.Common.Commands.ICommandResult>
{
    public GetLicenseInventoryKeyListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override IReadDAORepository<Domain.Entities.Licenses.LicenseInventoryKey> GetReadDAORepository()
    {
        return _context.LicenseInventoryKeyRepository;
    }
}
