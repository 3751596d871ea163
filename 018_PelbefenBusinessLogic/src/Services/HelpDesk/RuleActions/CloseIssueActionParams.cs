/*
 * Carries the settings for closing an issue: the status to move it to and a list of attribute
 * values.
 */
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.HelpDesk.Issues;
using Microsoft.Extensions.Localization;
using System;
using System.Collections.Generic;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class CloseIssueActionParams
    {
        public CloseIssueActionParams()
        {
            // Only this constructor creates the attribute list; the one taking a status id leaves
            // AttributeValueList null.
            this.AttributeValueList = new List<Web.DTO.CMDB.AttributeDefinition.AttributeValueForManipulationDto>();
        }

        public CloseIssueActionParams(Guid issueStatusId)
        {
            this.IssueStatusId = issueStatusId;
        }

        /// <summary>
        /// The target status; CloseAllIssueSubIssuesAction copies its own nullable status id here
        /// for each sub-issue.
        /// </summary>
        public Guid? IssueStatusId { get; set; }
        public List<Web.DTO.CMDB.AttributeDefinition.AttributeValueForManipulationDto> AttributeValueList { get; set; }        

    }
}
