/*
 * Serves the license inventory list query with the generic list handler. Before delegating, it
 * adds six related entity names to the request with AddWith, so they travel with the query into
 * base.Handle.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventory.Queries;
using Pelbefen.Domain.Entities.Licenses;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.AssetManagement.Licenses.LicenseInventory.QueryHandlers;

public class GetLicenseInventoryListQueryHandler : GetListQueryHandler<GetLicenseInventoryListQuery, Domain.Entities.Licenses.LicenseInventory>, IRequestHandler<GetLicenseInventoryListQuery, Web.DTO.Common.Commands.ICommandResult>
{
    public GetLicenseInventoryListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override IReadDAORepository<Domain.Entities.Licenses.LicenseInventory> GetReadDAORepository()
    {
        return _context.LicenseInventoryRepository;
    }

    /// <summary>
    /// AddWith runs on every request before delegation, so callers need not name these relations
    /// themselves. The method is not async: it returns the base task directly without awaiting it.
    /// </summary>
    public override Task<Web.DTO.Common.Commands.ICommandResult> Handle(GetLicenseInventoryListQuery request, CancellationToken cancellationToken)
    {
        request.AddWith("LicenseType");
        request.AddWith("SoftwareProduct");
        request.AddWith("Organization");
        request.AddWith("OrganizationalStructure");
        request.AddWith("LocationStructure");
        request.AddWith("DistributorOrganization");

        return base.Handle(request, cancellationToken);
    }
}
