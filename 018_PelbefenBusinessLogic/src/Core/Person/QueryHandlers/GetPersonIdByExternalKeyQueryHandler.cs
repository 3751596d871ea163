/*
 * Resolves a person from an external key and returns the nullable id in a one-element list with OK
 * status.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Core.Person.Queries;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Core.Person.QueryHandlers
{
    public class GetPersonIdByExternalKeyQueryHandler : IRequestHandler<GetPersonIdByExternalKeyQuery, ICommandResult>
    {
        private readonly DAOContext context;

        private readonly DataPermissionService dataPermissionService;
        public GetPersonIdByExternalKeyQueryHandler(DAOContext context, DataPermissionService dataPermissionService)
        {
            this.context = context;
            this.dataPermissionService = dataPermissionService;
        }

        public async Task<ICommandResult> Handle(GetPersonIdByExternalKeyQuery request, CancellationToken cancellationToken)
        {
            Guid? personId = await context.PersonDAORepository.GetPersonIdByExternalKey(request.ExternalKey);
            // No match still gives OK status, with a list holding a single null entry. Callers
            // must test the element rather than the list length.
            return new CommandResult
            {
                Data = new List<Guid?>() { personId },
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
