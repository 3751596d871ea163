/*
 * Reports which location structure a person is placed in. Handle asks PersonDAORepository for the
 * first location structure id linked to the person and wraps it in a one-element list with OK
 * status.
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

// Revised: 2025-01-20_01 - Added GetPersonLocationStructureIdQueryHandler for retrieving person's location structure ID

namespace Pelbefen.BusinessLogic.Core.Person.QueryHandlers
{
    /// <summary>
    /// Handler for retrieving a person's location structure ID
    /// </summary>
    public class GetPersonLocationStructureIdQueryHandler : IRequestHandler<GetPersonLocationStructureIdQuery, ICommandResult>
    {
        private readonly DAOContext context;

        /// <summary>
        /// Initializes a new instance of the <see cref="GetPersonLocationStructureIdQueryHandler" /> class
        /// </summary>
        /// <param name="context">The context</param>
        public GetPersonLocationStructureIdQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// Handles the person location structure ID query request
        /// </summary>
        /// <param name="request">The query request</param>
        /// <param name="cancellationToken">The cancellation token</param>
        /// <returns>The command result containing the location structure ID</returns>
        public async Task<ICommandResult> Handle(GetPersonLocationStructureIdQuery request, CancellationToken cancellationToken)
        {
            // Only the first id comes back. A person placed in location structures in several
            // organizations, which AssignLocationStructureToPerson allows, is still reported with
            // one id.
            Guid? locationStructureId = await context.PersonDAORepository.GetFirstLocationStructureId(request.PersonId);
            // A person with no location structure still gives OK status, with a list holding one
            // null rather than an empty list.
            return new CommandResult
            {
                Data = new List<Guid?>() { locationStructureId },
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
