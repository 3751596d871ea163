/*
 * Generic base for create handlers. It maps the command onto a new entity of type TDAO, gives it a
 * fresh id and the context's DralaDexId, adds it through the repository a subclass supplies,
 * commits, and returns the new id. Subclasses only implement GetCRUDDAORepository unless they
 * override Handle.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Handlers
{
    public abstract class CreateCommandHandler<TCommand, TDAO> : IRequestHandler<TCommand, ICommandResult> where TCommand : CreateCommand
                                                                               where TDAO : BaseModel
    {
        protected readonly DAOContext _context;
        protected readonly IMapper mapper;
        protected readonly IServiceProvider serviceProvider;

        protected CreateCommandHandler(DAOContext context, IMapper mapper)
        {
            _context = context;
            this.mapper = mapper;
        }

        /// <summary>
        /// serviceProvider is set only by this constructor. With the two-argument one it stays
        /// null.
        /// </summary>
        protected CreateCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider)
        {
            _context = context;
            this.mapper = mapper;
            this.serviceProvider = serviceProvider;
        }

        public virtual async Task<ICommandResult> Handle(TCommand request, CancellationToken cancellationToken)
        {
            var dao = mapper.Map<TDAO>(request);
            // Id and DralaDexId are set after mapping, so they replace whatever values the mapper
            // copied from the command.
            dao.Id = Guid.NewGuid();
            dao.DralaDexId = _context.DralaDexId;
            await this.GetCRUDDAORepository().AddAsync(dao);

            await _context.CommitAsync();

            return new CommandResult(dao.Id);
        }

        protected abstract ICRUDDAORepository<TDAO> GetCRUDDAORepository();
    }
}
