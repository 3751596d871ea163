/*
 * Lists user logins along one of two paths. With PersonId set, it fetches that person's logins
 * through GetAllForPersonAsync and maps each one to UserLoginDto. If "Roles" was requested in
 * With, it also fills each DTO's Roles from that login's default user identity. Without PersonId
 * it falls back to GetAllAsync and the base class Convert step.
 */
namespace Pelbefen.BusinessLogic.Core.UserLogin.QueryHandlers
{
    using AutoMapper;
    using Pelbefen.BusinessLogic.Common.Commands;
    using Pelbefen.BusinessLogic.Common.Handlers;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.DataAccess.Core.Repositories.Common;
    using Pelbefen.DataAccess.Core.Services;
    using Pelbefen.Domain.Entities.Users;
    using Pelbefen.Web.DTO.Common.Commands;
    using Pelbefen.Web.DTO.Core.UserLogin;
    using Pelbefen.Web.DTO.Core.UserLogin.Queries;

    public class GetUserLoginListQueryHandler : GetListQueryHandler<GetUserLoginListQuery, UserLogin, UserLoginDto>
    {
        public GetUserLoginListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<UserLogin> GetReadDAORepository()
        {
            return _context.UserLoginRepository;
        }

        public override async Task<ICommandResult> Handle(GetUserLoginListQuery request, CancellationToken cancellationToken) 
        {
            if (request.PersonId.HasValue)
            {
                // Remove both reports and strips "Roles", so the entry is gone before the request
                // reaches the repository. A null With yields false.
                var withRoles = request.With?.Remove("Roles") is true;

                var lstUserLogins = await _context.UserLoginRepository.GetAllForPersonAsync(request.PersonId.Value, request);

                var convertedResult = lstUserLogins.Convert(_dto => mapper.Map<UserLoginDto>(_dto));

                if (withRoles is true)
                {
                    // Roles are fetched with one call per login, so a person with N logins costs N
                    // extra repository calls.
                    foreach (var userLog in convertedResult.Data)
                    {
                        userLog.Roles = await _context.UserIdentityRepository.GetUserIdentityRoles(userLog.DefaultUserIdentityId);
                    }
                }

                return new CommandResult(convertedResult);
            }

            // This path leaves With untouched, including any "Roles" entry, and relies on the base
            // Convert to map the entities.
            var daoResult = await _context.UserLoginRepository.GetAllAsync(request);

            var commandResult = new CommandResult(daoResult);

            return Convert(commandResult);
        }        
    }
}
