/*
 * Stores a short-lived security token with the requested value and type and returns its id. The
 * token is stamped in UTC with a creation time and an expiry five minutes later. It is then added
 * through the security-token repository and committed before its id is read.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.SecurityToken.Commands;

namespace Pelbefen.BusinessLogic.Core.SecurityToken.CommandHandlers
{
    public class CreateSecurityTokenCommandHandler(DAOContext context, IMapper mapper)
        : CreateCommandHandler<CreateSecurityTokenCommand, Domain.Entities.Core.SecurityToken>(context, mapper)
    {
        protected override ICRUDDAORepository<Domain.Entities.Core.SecurityToken> GetCRUDDAORepository()
        {
            return _context.SecurityTokenRepository;
        }
        public override async Task<ICommandResult> Handle(CreateSecurityTokenCommand request,
            CancellationToken cancellationToken)
        {
            var securityToken = new Domain.Entities.Core.SecurityToken();
            securityToken.Value = request.Value;
            securityToken.TokenType = request.TokenType;
            securityToken.CreatedDate = DateTime.UtcNow;
            // The two timestamps come from separate UtcNow calls, so the expiry can be a tiny
            // fraction past exactly five minutes after CreatedDate. For example, a token created
            // at 10:00:00 UTC expires at about 10:05:00 UTC.
            securityToken.ExpirationDate = DateTime.UtcNow.AddMinutes(5);

            await _context.SecurityTokenRepository.AddAsync(securityToken);

            await _context.CommitAsync();
            // The id is not set in this method, so the returned value is whatever the entity holds
            // after AddAsync and the commit.
            return new CommandResult(securityToken.Id);
        }
    }
}
