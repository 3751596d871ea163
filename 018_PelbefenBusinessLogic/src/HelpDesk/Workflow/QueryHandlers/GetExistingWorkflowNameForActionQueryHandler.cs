/*
 * Answers a query for the name of the workflow that already uses a given action. It passes the
 * action id to the workflow repository and returns its string unchanged, so any lookup rules,
 * including what comes back when no workflow matches, come from the repository.
 */
namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.QueryHandlers
{
    using MediatR;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;

    /// <summary>
    /// Handler for GetExistingWorkflowNameForActionQuery
    /// </summary>
    public class GetExistingWorkflowNameForActionQueryHandler : IRequestHandler<GetExistingWorkflowNameForActionQuery, string>
    {
        /// <summary>
        /// The data context that gives access to the workflow repository.
        /// </summary>
        private readonly DAOContext context;       

        /// <summary>
        /// Initializes a new instance of the <see cref="GetExistingWorkflowNameForActionQueryHandler"/> class  
        /// </summary>
        /// <param name="context">DAOContext</param>
        public GetExistingWorkflowNameForActionQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// Executes the query operation
        /// </summary>
        /// <param name="request">The request</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Returns found set</returns>
        public async Task<string> Handle(GetExistingWorkflowNameForActionQuery request, CancellationToken cancellationToken)
        {            
            // Nothing is wrapped or checked here; the repository's answer is the query result.
            return await context.WorkflowRepository.GetExistingWorkflowNameForAction(request.ActionId);
        }
    }
}
