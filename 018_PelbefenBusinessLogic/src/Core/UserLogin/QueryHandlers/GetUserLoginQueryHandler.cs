/*
 * Fetches one user login by id and maps it to UserLoginDto. When "Roles" appears in the request's
 * With, it also attaches the role ids of the login's default user identity.
 */
using Pelbefen.BusinessLogic.Common.Commands;
namespace Pelbefen.BusinessLogic.Core.UserLogin.QueryHandlers
{
    using AutoMapper;
    using Pelbefen.BusinessLogic.Common.Handlers;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.DataAccess.Core.Repositories.Common;
    using Pelbefen.Domain.Entities.Users;
    using Pelbefen.Web.DTO.Common.Commands;
    using Pelbefen.Web.DTO.Core.UserLogin;
    using Pelbefen.Web.DTO.Core.UserLogin.Queries;

    public class GetUserLoginQueryHandler : GetQueryHandler<GetUserLoginQuery, UserLogin>
    {
        public GetUserLoginQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<UserLogin> GetReadDAORepository()
        {
            return _context.UserLoginRepository;
        }

        public override async Task<ICommandResult> Handle(GetUserLoginQuery request, CancellationToken cancellationToken)
        {
            // Removing "Roles" here also keeps it out of the request passed to GetAsync below. A
            // null With gives false.
            var withRoles = request.With?.Remove("Roles") is true;

            var result = await _context.UserLoginRepository.GetAsync(request.Id, request);

            var roles = new List<Guid>();

            // Roles are looked up only when the result holds a row. Otherwise roles stays the
            // empty list created above.
            if (withRoles is true && result.Data.Any())
            {
                roles = await _context.UserIdentityRepository.GetUserIdentityRoles(result.Data.FirstOrDefault().DefaultUserIdentityId);
            }

            return new CommandResult(result.Convert(_dto =>
            {
                var dto = mapper.Map<UserLoginDto>(_dto);

                // Every mapped DTO receives the same roles list, which was taken from the first
                // row.
                dto.Roles = roles;

                return dto;
            }));
        }
    }
}
