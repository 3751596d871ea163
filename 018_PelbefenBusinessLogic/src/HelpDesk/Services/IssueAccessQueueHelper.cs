using System;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.HelpDesk.Services
{
    /// <summary>
    /// Orchestrates both access-queue rebuilds (category + issue).
    /// </summary>
    public static class IssueAccessQueueHelper
    {
        /// <summary>
        /// A null userId is passed unchanged to both services; the issue queue is always rebuilt
        /// before the category queue, one after the other.
        /// </summary>
        public static async Task AddUserToQueues(DAOContext context, Guid? userId)
        {
            await new IssueUserAccessService(context).AddUserToQueue(userId);
            await new IssueCategoryUserAccessService(context).AddUserToQueue(userId);
        }

        /// <summary>
        /// Full rebuild for all agents plus all non-agents logged in since the given date.
        /// </summary>
        public static async Task AddAllAgentsAndNonAgentsLoggedInSinceToQueues(DAOContext context, DateTime nonAgentsLoggedInSince)
        {
            await new IssueUserAccessService(context).AddAllAgentsAndNonAgentsLoggedInSinceToQueue(nonAgentsLoggedInSince);
            await new IssueCategoryUserAccessService(context).AddAllAgentsAndNonAgentsLoggedInSinceToQueue(nonAgentsLoggedInSince);
        }
    }
}
