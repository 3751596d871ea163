/*
 * Holds the target issue status id for a set-status rule action.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using System;
using System.Data.SqlTypes;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class SetIssueStatusActionParams
    {
        public Guid IssueStatusId { get; set; }
        /// <summary>
        /// Lets the object be created first, with IssueStatusId set through its property
        /// afterwards.
        /// </summary>
        public SetIssueStatusActionParams()
        {
        }

        /// <summary>
        /// Sets the status id in one step at construction.
        /// </summary>
        public SetIssueStatusActionParams(Guid issueStatusId)
        {
            IssueStatusId = issueStatusId;
        }
    }
}
