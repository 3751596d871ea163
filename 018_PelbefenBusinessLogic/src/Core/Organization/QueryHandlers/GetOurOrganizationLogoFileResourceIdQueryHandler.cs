/*
 * Fetches the logo file resource identifier of the organization the repository treats as its own;
 * nothing is taken from the request and no permission check is made. The result is always OK, with
 * Data a one-element list whose element may be null.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Organization.Queries;

namespace Pelbefen.BusinessLogic.Core.Organization.QueryHandlers
{
    public class GetOurOrganizationLogoFileResourceIdQueryHandler : IRequestHandler<GetOurOrganizationLogoFileResourceIdQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetOurOrganizationLogoFileResourceIdQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetOurOrganizationLogoFileResourceIdQuery request, CancellationToken cancellationToken)
        {
            var result = await context.OrganizationsRepository.GetOurOrganizationLogoFileResourceId();

            return new CommandResult
            {
                Data = new List<Guid?> { result },
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
