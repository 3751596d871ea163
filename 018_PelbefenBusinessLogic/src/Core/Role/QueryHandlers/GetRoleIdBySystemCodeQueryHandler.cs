/*
 * Looks up a role's id by its system code and returns it as the only item of a list inside an OK
 * CommandResult.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Role.Queries;

namespace Pelbefen.BusinessLogic.Core.Role.QueryHandlers
{
    public class GetRoleIdBySystemCodeQueryHandler : IRequestHandler<GetRoleIdBySystemCodeQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetRoleIdBySystemCodeQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetRoleIdBySystemCodeQuery request, CancellationToken cancellationToken)
        {
            // The lookup gives a nullable Guid. Whatever it returns, including null, becomes the
            // single list item, and the status stays OK.
            var result = await context.Roles.GetRoleIdBySystemCode(request.SystemCode);
            return new CommandResult
            {
                Data = new List<Guid?> { result },
                CommandStatus = ResultStatus.OK,
            };
        }
    }
}
