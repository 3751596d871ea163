using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Web.DTO.Core.CRUContract.Queries;

namespace Pelbefen.BusinessLogic.Core.CRUContracts.QueryHandlers;

/// <summary>
/// Lists contracts through the shared list handler, which provides all of the behaviour.
/// </summary>
public class GetCRUContractListQueryHandler : GetListQueryHandler<GetCRUContractListQuery, CRUContract>
{
    public GetCRUContractListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override IReadDAORepository<CRUContract> GetReadDAORepository() => _context.CRUContractRepository;
}
