/*
 * Maps a set of organization identifiers to their names with one repository call. The resulting
 * dictionary is returned as the single item of a DataAccessResult, so callers read it from the
 * first data element, and any name value in it may be null.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Organization.Queries;

namespace Pelbefen.BusinessLogic.Core.Organization.QueryHandlers
{
    public class GetOrganizationNamesByIdsQueryHandler : IRequestHandler<GetOrganizationNamesByIdsQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetOrganizationNamesByIdsQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetOrganizationNamesByIdsQuery request, CancellationToken cancellationToken)
        {
            Dictionary<Guid, string?> result = await context.OrganizationsRepository.GetOrganizationsIdWithNameDictionaryByIds(request.OrganizationIds);

            return new CommandResult(new DataAccessResult<Dictionary<Guid, string?>>(new List<Dictionary<Guid, string?>>
            {
                result
            }));
        }
    }
}
