/*
 * Payload for a rule action on knowledge base posts related to an issue. It holds an optional post
 * status id and an optional integer scope, both nullable.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using System;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class SetIssueRelatedKnowledgeBasePostStatusActionParams
    {
        public Guid? KnowledgeBasePostStatusId { get; set; }
        public int? KnowledgeBasePostsScope { get; set; }
        public SetIssueRelatedKnowledgeBasePostStatusActionParams() { }
    }
}
