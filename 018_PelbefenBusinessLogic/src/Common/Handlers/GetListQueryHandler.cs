/*
 * Generic base for list queries. It passes the whole request to a read repository's GetAllAsync
 * and wraps whatever comes back in a CommandResult. Subclasses choose the repository through
 * GetReadDAORepository.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Handlers
{
    public abstract class GetListQueryHandler<TCommand, TDAO> : IRequestHandler<TCommand, ICommandResult> where TCommand : BaseListQuery
                                                                                     where TDAO : BaseModel
    {
        protected readonly DAOContext _context;
        protected readonly IMapper mapper;

        protected GetListQueryHandler(DAOContext context, IMapper mapper)
        {
            this._context = context;
            this.mapper = mapper;
        }

        public virtual async Task<ICommandResult> Handle(TCommand request, CancellationToken cancellationToken)
        {
            // The request object itself serves as the query argument, and the repository's result
            // is returned without any mapping.
            return new CommandResult(await GetReadDAORepository().GetAllAsync(request));
        }

        protected abstract IReadDAORepository<TDAO> GetReadDAORepository();
    }
}
