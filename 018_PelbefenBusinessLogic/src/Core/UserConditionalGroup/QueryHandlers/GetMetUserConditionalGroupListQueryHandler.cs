/*
 * Declares the handler that MediatR resolves for GetMetUserConditionalGroupListQuery. It builds on
 * the generic list query handler and points that base at the conditional group repository through
 * the read-repository hook. Its own Handle override replaces the base handling, so the base list
 * logic does not run for this query.
 */
using System.Threading;
using System.Threading.Tasks;

using AutoMapper;

using MediatR;

using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserConditionalGroup.Queries;

namespace Pelbefen.BusinessLogic.Core.UserConditionalGroup.QueryHandlers
{
    /// <summary>
    /// Handler za <see cref="GetMetUserConditionalGroupListQuery"/>.
    /// </summary>
    public class GetMetUserConditionalGroupListQueryHandler
        : GetListQueryHandler<GetMetUserConditionalGroupListQuery, Domain.Entities.AccessLevels.UserConditionalGroup>,
        IRequestHandler<GetMetUserConditionalGroupListQuery, ICommandResult>
    {
        /// <summary>
        /// The context and mapper are forwarded to the base list handler, which owns _context.
        /// </summary>
        public GetMetUserConditionalGroupListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// This hook supplies the conditional group repository to the base class as its read
        /// source.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.AccessLevels.UserConditionalGroup> GetReadDAORepository()
        {
            return _context.UserConditionalGroupRepository;
        }

        public override Task<ICommandResult> Handle(GetMetUserConditionalGroupListQuery request, CancellationToken cancellationToken)
        {
            throw new System.NotImplementedException("To implement maybe in the future");
        }
    }
}
