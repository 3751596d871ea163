/*
 * One condition of a comment template: an optional type code, an operator string, and left and
 * right operand strings. It is tied to its template by IssueCommentTemplateId.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;
using System;

namespace Pelbefen.Domain.Entities.HelpDesk
{
    public class IssueCommentTemplateCondition : BaseModel
    {
        public string Name { get; set; }

        public int? ConditionType { get; set; }

        public string Operator { get; set; }

        public string LeftOperandValue { get; set; }

        public string RightOperandValue { get; set; }

        public Guid IssueCommentTemplateId { get; set; }
    }
}
