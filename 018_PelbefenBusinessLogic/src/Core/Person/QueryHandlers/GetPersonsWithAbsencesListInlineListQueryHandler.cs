/*
 * Lists assignable persons together with their absences for an inline list, optionally guarded by
 * write access to an issue. When AssignedToIssueId has a value, Handle asks DataPermissionService
 * whether the caller may write that issue and returns Forbidden if not. It then gets the caller's
 * person data access level and passes it with the request to GetAllWithAbsencesForListAsync.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Person.Queries;

namespace Pelbefen.BusinessLogic.Core.Person.QueryHandlers
{
    /// <summary>
    /// Get Persons With Absences List Inline List Query Handler
    /// </summary>
    /// <seealso cref="Pelbefen.BusinessLogic.Common.Handlers.GetListQueryHandler{Pelbefen.Web.DTO.Core.Person.Queries.GetPersonsWithAbsencesListInlineListQuery,
    /// Pelbefen.Domain.Entities.Users.AssignablePerson}" />
    public class GetPersonsWithAbsencesListInlineListQueryHandler : GetListQueryHandler<GetPersonsWithAbsencesListInlineListQuery, AssignablePerson>
    {
        /// <summary>
        /// This service is used only for the optional issue write check.
        /// </summary>
        private readonly DataPermissionService dataPermissionService;
        /// <summary>
        /// This service supplies the access level that is passed to the repository query.
        /// </summary>
        private readonly UserConditionalGroupService conditionalGroupService;
        public GetPersonsWithAbsencesListInlineListQueryHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService, UserConditionalGroupService conditionalGroupService) : base(context, mapper)
        {
            this.conditionalGroupService = conditionalGroupService;
            this.dataPermissionService = dataPermissionService;
        }

        /// <inheritdoc />
        protected override DataAccess.Core.Repositories.Common.IReadDAORepository<AssignablePerson> GetReadDAORepository()
        {
            // Handle reads through PersonDAORepository itself, so this base hook throws
            // NotSupportedException for any base path that asks for a repository.
            throw new NotSupportedException();
        }

        /// <inheritdoc />
        public override async Task<ICommandResult> Handle(GetPersonsWithAbsencesListInlineListQuery request, CancellationToken cancellationToken)
        {
            // A null AssignedToIssueId means there is no issue context, so the list is built
            // without any permission check.
            if (request.AssignedToIssueId != null && request.AssignedToIssueId.HasValue == true)
            {
                // The Write level is required, so a caller who can only read the issue gets
                // Forbidden and no list.
                var assignedTo = await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.AssignedToIssueId.Value, AccessLevel.Write);
                if (!assignedTo)
                {
                    return new CommandResult
                    {
                        CommandStatus = Utilities.ResultStatus.Forbidden
                    };
                }
            }
            // This call passes no argument, unlike the organization and document list handlers,
            // which pass false, so the parameter takes its default here. The result is named
            // isSupervisor.
            var isSupervisor = await conditionalGroupService.GetPersonDataAccessLevel();

            // The permission check above only decides whether this query runs, and the access
            // level then shapes the query itself.
            return new CommandResult(await _context.PersonDAORepository.GetAllWithAbsencesForListAsync(request, isSupervisor));
        }
    }
}
