/*
 * Handles the tag category list query by returning every VInfrastructureElementTagCategory from
 * its repository in a CommandResult, replacing the inherited list handling.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.VM;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Virtualization.Queries;

namespace Pelbefen.BusinessLogic.Virtualization.QueryHandlers;

public class GetVTagCategoryListQueryHandler(DAOContext context, IMapper mapper) 
    : GetListQueryHandler<GetVTagCategoryListQuery, VInfrastructureElementTagCategory>(context, mapper), IRequestHandler<GetVTagCategoryListQuery, ICommandResult>
{
    protected override IReadDAORepository<VInfrastructureElementTagCategory> GetReadDAORepository() => _context.VInfrastructureElementTagCategoryRepository;

    /// <summary>
    /// The request is ignored, including any filters it carries and the cancellation token, so
    /// every call reads the complete set via GetAllAsync.
    /// </summary>
    public override async Task<ICommandResult> Handle(GetVTagCategoryListQuery request, CancellationToken cancellationToken)
    {
        // All statuses, keep admin management flexible.
        return new CommandResult(await GetReadDAORepository().GetAllAsync());
    }
}
