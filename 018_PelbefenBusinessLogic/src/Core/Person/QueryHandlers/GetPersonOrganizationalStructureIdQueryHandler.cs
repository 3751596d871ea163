/*
 * Reports which organizational structure a person belongs to. Handle asks PersonDAORepository for
 * the first organizational structure id linked to the person and wraps it in a one-element list
 * with OK status.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Core.Person.Queries;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Utilities;

// Revised: 2025-01-22_01 - Added GetPersonOrganizationalStructureIdQueryHandler for retrieving person's organizational structure ID

namespace Pelbefen.BusinessLogic.Core.Person.QueryHandlers
{
    /// <summary>
    /// Handler for retrieving a person's organizational structure ID
    /// </summary>
    public class GetPersonOrganizationalStructureIdQueryHandler : IRequestHandler<GetPersonOrganizationalStructureIdQuery, ICommandResult>
    {
        private readonly DAOContext context;

        /// <summary>
        /// Initializes a new instance of the <see cref="GetPersonOrganizationalStructureIdQueryHandler" /> class
        /// </summary>
        /// <param name="context">The context</param>
        public GetPersonOrganizationalStructureIdQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// Handles the person organizational structure ID query request
        /// </summary>
        /// <param name="request">The query request</param>
        /// <param name="cancellationToken">The cancellation token</param>
        /// <returns>The command result containing the organizational structure ID</returns>
        public async Task<ICommandResult> Handle(GetPersonOrganizationalStructureIdQuery request, CancellationToken cancellationToken)
        {
            // Only the first id is returned, so a person linked to several organizational
            // structures is reported with just one of them.
            Guid? organizationalStructureId = await context.PersonDAORepository.GetFirstOrganizationalStructureId(request.PersonId);
            // A person with no organizational structure yields OK status and a list containing a
            // single null, never an empty list.
            return new CommandResult
            {
                Data = new List<Guid?>() { organizationalStructureId },
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
