/*
 * Lists UniqueArpRepository entries by passing the query to GetAllAsync on the injected context
 * and wrapping the answer in a CommandResult. Unlike the handlers built on GetListQueryHandler,
 * this one implements IRequestHandler directly and keeps the context in its own field.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.QueryHandlers
{
    public class GetUniqueARPListQueryHandler : IRequestHandler<GetUniqueARPListQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetUniqueARPListQueryHandler(DAOContext context, IMapper mapper)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetUniqueARPListQuery request, CancellationToken cancellationToken)
        {
            return new CommandResult(await context.UniqueArpRepository.GetAllAsync(request));
        }
    }
}
