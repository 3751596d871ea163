/*
 * Generic base for delete handlers. It removes the entity with the command's Id through the
 * repository a subclass supplies, commits, and returns that id. If the repository refuses to
 * remove a system object, the handler returns BadRequest.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Handlers
{
    public abstract class DeleteCommandHandler<TCommand, TDAO> : IRequestHandler<TCommand, ICommandResult> where TCommand : DeleteCommand
                                                                               where TDAO : BaseModel
    {
        protected readonly DAOContext _context;
        protected readonly IMapper mapper;
        protected readonly IServiceProvider serviceProvider;

        protected DeleteCommandHandler(DAOContext context, IMapper mapper)
        {
            _context = context;
            this.mapper = mapper;
        }

        protected DeleteCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider)
        {
            _context = context;
            this.mapper = mapper;
            this.serviceProvider = serviceProvider;
        }

        public virtual async Task<ICommandResult> Handle(TCommand request, CancellationToken cancellationToken)
        {
            // When CannotRemoveSystemObjectException is caught, the method returns before
            // CommitAsync, so nothing is saved. Any other exception propagates to the caller.
            try
            {
                await this.GetCRUDDAORepository().RemoveAsync(request.Id);
            }
            catch (CannotRemoveSystemObjectException)
            {
                return new CommandResult(ResultStatus.BadRequest);
            }

            await _context.CommitAsync();

            // The result carries the id from the request. The handler loads no entity, so it has
            // no other id to return.
            return new CommandResult(request.Id);
        }

        protected abstract ICRUDDAORepository<TDAO> GetCRUDDAORepository();
    }
}
