/*
 * Creates and saves a condition on the organization of the issue's reporter. The requested
 * organization ids become JSON IssueReporterOrganizationConditionParams, compared against the
 * fixed operand "IssueReporterOrganization.Id".
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.HelpDesk.FormAttributeCondition.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Queries;
using System;

using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.FormAttributeCondition.CommandHandlers;

public class CreateIssueReporterOrganizationFormAttributeConditionCommandHandler : CreateFormAttributeConditionCommandHandler<CreateIssueReporterOrganizationFormAttributeConditionCommand>
{
    public CreateIssueReporterOrganizationFormAttributeConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

    public override Task<ICommandResult> Handle(CreateIssueReporterOrganizationFormAttributeConditionCommand request, CancellationToken cancellationToken)
    {
        // No lookup precedes the build, so organization ids are stored as given. The left operand
        // is a path, not a form attribute, hence no LeftOperandAttributeId.
        var condition = new Domain.Entities.Forms.FormAttributeCondition()
        {
            Name = request.Name,
            ConditionType = (Int32)FormAttributeConditionType.IssueReporterOrganization,
            LeftOperandValue = "IssueReporterOrganization.Id",
            Operator = request.Operator,
            RightOperandValue = Newtonsoft.Json.JsonConvert.SerializeObject(new IssueReporterOrganizationConditionParams() { OrganizationIds = request.OrganizationIds }),
            FormAttributeId = request.FormAttributeId
        };
        // Passes the entity to the base overload, whose result carries the newly generated
        // condition id.
        return Handle(condition, cancellationToken);
    }
}
