/*
 * Lists assignable persons together with their absences through a single repository call that
 * receives the whole request. When an issue is named, Read access to it is checked first, and
 * Forbidden is returned without reading any persons.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.Person.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.Person.QueryHandlers
{
    public class GetPersonsWithAbsencesListQueryHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService) : GetListQueryHandler<GetPersonsWithAbsencesListQuery, AssignablePerson>(context, mapper)
    {
        // Handle reads through PersonDAORepository.GetAllWithAbsencesAsync; the base list path is not used.
        protected override IReadDAORepository<AssignablePerson> GetReadDAORepository() => throw new NotSupportedException();

        /// <inheritdoc />
        public override async Task<ICommandResult> Handle(GetPersonsWithAbsencesListQuery request, CancellationToken cancellationToken)
        {
            // Without an issue id no permission check is made, and the list is read directly.
            if (request.AssignedToIssueId != null)
            {
                if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.AssignedToIssueId.Value, AccessLevel.Read))
                {
                    return new CommandResult(ResultStatus.Forbidden);
                }
            }

            // The whole request, including AssignedToIssueId, is handed to
            // GetAllWithAbsencesAsync; this handler adds no filtering of its own.
            return new CommandResult(await _context.PersonDAORepository.GetAllWithAbsencesAsync(request));
        }
    }
}
