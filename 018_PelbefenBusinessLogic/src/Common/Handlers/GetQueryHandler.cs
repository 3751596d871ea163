/*
 * Serves single-item queries. Handle asks the subclass's repository for the entity with the
 * request's Id, passes the request as the query, and wraps the data-access result. The form with
 * two type parameters returns the entities as loaded. The form with TDto overrides Handle to run
 * the same lookup and then map the data to DTOs.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.BusinessLogic.Common.Handlers
{
    public abstract class GetQueryHandler<TCommand, TDAO> :  IRequestHandler<TCommand, ICommandResult>
        where TCommand : BaseQuery
        where TDAO : BaseModel
    {
        protected readonly DAOContext _context;
        protected readonly IMapper mapper;

        protected GetQueryHandler(DAOContext context, IMapper mapper)
        {
            _context = context;
            this.mapper = mapper;
        }

        public async virtual Task<ICommandResult> Handle(TCommand request, CancellationToken cancellationToken)
        {
            var daoResult = await GetReadDAORepository().GetAsync(request.Id, request);

            var commandResult = new CommandResult(daoResult);

            return commandResult;
        }

        
        protected abstract IReadDAORepository<TDAO> GetReadDAORepository();
    }
    public abstract class GetQueryHandler<TCommand, TDAO, TDto> : GetQueryHandler<TCommand, TDAO>
        where TCommand : BaseQuery
        where TDAO : BaseModel
    {
        protected GetQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Repeats the base lookup rather than calling base.Handle, then converts the wrapped
        /// result.
        /// </summary>
        public override async Task<ICommandResult> Handle(TCommand request, CancellationToken cancellationToken)
        {
            var daoResult = await GetReadDAORepository().GetAsync(request.Id, request);
            var commandResult = new CommandResult(daoResult);

            return Convert(commandResult);
        }

        public CommandResult Convert(CommandResult commandResult)
        {
            
            // The target type is a list, so even one found entity comes back as a one-element list
            // of TDto.
            var mapped = mapper.Map<List<TDto>>(commandResult.Data);

            commandResult.Data = mapped;

            return commandResult;
        }

    }
}
