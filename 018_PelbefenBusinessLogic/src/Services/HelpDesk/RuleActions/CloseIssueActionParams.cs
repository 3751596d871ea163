using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Commands.SD;
using Pelbefen.BusinessLogic.Core.Definition;
using Pelbefen.BusinessLogic.Core.Tree.SD;
using Pelbefen.BusinessLogic.Core.TreeDefinition;
using Pelbefen.BusinessLogic.CrossAction;
using Pelbefen.BusinessLogic.HelpDesk.Common.Helpers;
using Pelbefen.BusinessLogic.Services.CMDB.Attributes;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.OutgoingCommunication;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Core.Rules;
using Pelbefen.DataAccess.Entities.Models.HelpdesK;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities.CrossCutting.Attributes;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Dates;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.HelpDesk.Issues;
using Microsoft.Extensions.Localization;
using Pelbefen.Utilities.Constants.UserInputValidationRules;
using System;
using System.Collections.Generic;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    /// <summary>
    /// Parameters for closing a ticket: the target status and attribute values to set.
    /// </summary>
    public class CloseIssueActionParams
    {
        public CloseIssueActionParams()
        {
            // Only the parameterless constructor creates the list.
            this.AttributeValueList = new List<Web.DTO.CMDB.AttributeDefinition.AttributeValueForManipulationDto>();
        }

        /// <summary>
        /// This constructor leaves AttributeValueList null, so callers must set it before reading
        /// it.
        /// </summary>
        public CloseIssueActionParams(Guid issueStatusId)
        {
            this.IssueStatusId = issueStatusId;
        }

        /// <summary>
        /// Nullable, so it can be left unset. CloseAllIssueSubIssuesAction passes its own value
        /// through unchanged.
        /// </summary>
        public Guid? IssueStatusId { get; set; }
        public List<Web.DTO.CMDB.AttributeDefinition.AttributeValueForManipulationDto> AttributeValueList { get; set; }        

    }
}
