/*
 * Serves list queries by loading the entities through a repository that a subclass supplies. It
 * wraps the result with its status and paging, then maps the entities to a list of DTOs before
 * returning it.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.BusinessLogic.Common.Handlers
{
    public abstract class GetListQueryHandler<TCommand, TDAO, TDto> :
        IRequestHandler<TCommand, ICommandResult>
        where TCommand : BaseListQuery
        where TDAO : BaseModel
    {
        protected readonly DAOContext _context;
        protected readonly IMapper mapper;
        protected GetListQueryHandler(DAOContext context, IMapper mapper)
        {
            _context = context;
            this.mapper = mapper;
        }

        public async virtual Task<ICommandResult> Handle(TCommand request, CancellationToken cancellationToken)
        {
            // The list query itself is handed to the repository as its query argument.
            var daoResult = await GetReadDAORepository().GetAllAsync(request);

            var commandResult = new CommandResult(daoResult);

            return Convert(commandResult);
        }

        protected abstract IReadDAORepository<TDAO> GetReadDAORepository();

        public CommandResult Convert(CommandResult commandResult)
        {
            // Replaces Data in place on the same instance, so the repository's status, paging and
            // messages pass through unchanged.
            var mapped = mapper.Map<List<TDto>>(commandResult.Data);
            commandResult.Data = mapped;

            return commandResult;
        }
    }
}
