/*
 * Returns the CI relations whose IDs are listed in the query, with no access-level filtering and
 * no include handling; the repository's list is wrapped in a DataAccessResult and then in a
 * CommandResult.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Web.DTO.CMDB.CIRelation.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.CIRelation.QueryHandlers;

public class GetCIRelationsListByIdsQueryHandler(
    DAOContext context,
    IMapper mapper) :
    GetListQueryHandler<GetCIRelationsListByIdsQuery, Domain.Entities.CMDB.Relations.CIRelation>(context, mapper),
    IRequestHandler<GetCIRelationsListByIdsQuery, ICommandResult>
{
    protected override IReadDAORepository<Domain.Entities.CMDB.Relations.CIRelation> GetReadDAORepository() =>
        context.CIRelationRepository;

    /// <summary>
    /// Only request.Ids reaches the repository, so any other query settings on the request have no
    /// effect here.
    /// </summary>
    public override async Task<ICommandResult> Handle(GetCIRelationsListByIdsQuery request, CancellationToken cancellationToken)
    {
        return new CommandResult(new DataAccessResult<Domain.Entities.CMDB.Relations.CIRelation>(await context.CIRelationRepository.GetAllByIds(request.Ids)));
    }
}
