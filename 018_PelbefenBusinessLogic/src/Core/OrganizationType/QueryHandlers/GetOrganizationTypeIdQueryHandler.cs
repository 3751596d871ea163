/*
 * Answers a query for an organization type id by passing the request's system code straight to the
 * organization types repository and wrapping the answer in a command result.
 */
namespace Pelbefen.BusinessLogic.Core.OrganizationType.QueryHandlers
{
    using MediatR;
    using Pelbefen.BusinessLogic.Common.Commands;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Web.DTO.Common.Commands;
    using Pelbefen.Web.DTO.Core.Organization.Queries;

    public class GetOrganizationTypeIdQueryHandler : IRequestHandler<GetOrganizationTypeIdQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetOrganizationTypeIdQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetOrganizationTypeIdQuery request, CancellationToken cancellationToken)
        {
            var organizationTypeId = await context.OrganizationTypesRepository.GetOrganizationTypeIdBySystemCode(request.SystemCode.Value);

            // The id becomes the only element of a List<Guid?>. The status is set to OK without
            // looking at the returned id.
            return new CommandResult()
            {
                Data = new List<Guid?>() { organizationTypeId },
                CommandStatus = Utilities.ResultStatus.OK
            };
        }
    }
}
