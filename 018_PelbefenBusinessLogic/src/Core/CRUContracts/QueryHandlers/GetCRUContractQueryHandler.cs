/*
 * Reads a single contract through the generic get-query handler; the only contract-specific part
 * is choosing CRUContractRepository as the read repository the base class uses.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Web.DTO.Core.CRUContract.Queries;

namespace Pelbefen.BusinessLogic.Core.CRUContracts.QueryHandlers;

public class GetCRUContractQueryHandler : GetQueryHandler<GetCRUContractQuery, CRUContract>
{
    public GetCRUContractQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override IReadDAORepository<CRUContract> GetReadDAORepository() => _context.CRUContractRepository;
}
