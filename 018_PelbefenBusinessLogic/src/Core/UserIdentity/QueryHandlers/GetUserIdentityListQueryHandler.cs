/*
 * Lists user identities through one of three repository queries, chosen by the request's filters.
 * The result then passes through the base class's Convert, which is typed to produce
 * UserIdentityDto items.
 */
namespace Pelbefen.BusinessLogic.Core.UserIdentity.QueryHandlers
{
    using AutoMapper;
    using MediatR;
    using Pelbefen.BusinessLogic.Common.Commands;
    using Pelbefen.BusinessLogic.Common.Handlers;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.DataAccess.Core.Repositories.Common;
    using Pelbefen.Domain.Entities.Users;
    using Pelbefen.Web.DTO.Common.Commands;
    using Pelbefen.Web.DTO.Core.UserIdentity;
    using Pelbefen.Web.DTO.Core.UserIdentity.Queries;
    using System.Threading;
    using System.Threading.Tasks;
    using Pelbefen.DataAccess.Core.Helpers;
    using Pelbefen.DataAccess.Entities.Helpers;
    using Pelbefen.Utilities.DataQueries;

    public class GetUserIdentityListQueryHandler : GetListQueryHandler<GetUserIdentityListQuery, Domain.Entities.Users.UserIdentity, UserIdentityDto>, IRequestHandler<GetUserIdentityListQuery, ICommandResult>
    {
        public GetUserIdentityListQueryHandler(DAOContext context, IMapper mapper)
            : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.Users.UserIdentity> GetReadDAORepository()
        {
            return this._context.UserIdentityRepository;
        }

        public override async Task<ICommandResult> Handle(GetUserIdentityListQuery request, CancellationToken cancellationToken)
        {
            // Starts as null and is set by exactly one branch below.
            DataAccessResult<Domain.Entities.Users.UserIdentity> roleResult = null;
            // LoginId wins over PersonId. A request with both, such as LoginId 5 and PersonId 9,
            // is served by the login query, and the person id is ignored.
            if (request.LoginId != null)
            {
                roleResult = await _context.UserIdentityRepository.GetAllForLoginAsync(request.LoginId.Value, request);
            }
            else if (request.PersonId != null)
            {
                // Reached only when LoginId is null and PersonId has a value.
                roleResult = await _context.UserIdentityRepository.GetAllForPersonAsync(request.PersonId.Value, request);
            }
            else
            {
                // With neither filter set, every identity the repository returns for the request
                // is listed.
                roleResult = await this._context.UserIdentityRepository.GetAllAsync(request);
            }


            return this.Convert(new CommandResult(roleResult));
        }
    }
}
