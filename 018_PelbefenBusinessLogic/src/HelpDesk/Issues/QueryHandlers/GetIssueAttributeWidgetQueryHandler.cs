/*
 * Returns the attribute widget of one issue after a read-permission check and strips out
 * attributes whose display conditions fail. The widget is loaded with the calling user's agent
 * flag. Each attribute of the first widget item is then tested: every one of its conditions is
 * rebuilt as a FormAttributeCondition and turned into a checkable condition by
 * SubjectConditionFactory. An attribute is removed when any of its conditions cannot be built or
 * evaluates to false. Callers without read access get Forbidden and no data.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using System;
using System.Linq;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.QueryHandlers;
using FormAttributeCondition = Pelbefen.Domain.Entities.Forms.FormAttributeCondition;

public class GetIssueAttributeWidgetQueryHandler
	: GetQueryHandler<GetIssueAttributeWidgetQuery, Issue>
{
    private readonly DataPermissionService _dataPermissionService;
    private readonly ICallingUserService callingUserService;
    public GetIssueAttributeWidgetQueryHandler(DAOContext context, IMapper mapper,
        DataPermissionService dataPermissionService, ICallingUserService callingUserService) : base(context, mapper)
    {
        _dataPermissionService = dataPermissionService;
        this.callingUserService = callingUserService;
    }

    /// <summary>
    /// Supplies the read repository the base GetQueryHandler uses; the overridden Handle below also
    /// reads through IssueRepository.
    /// </summary>
    protected override IReadDAORepository<Issue> GetReadDAORepository()
    {
        return _context.IssueRepository;
    }

    public override async System.Threading.Tasks.Task<ICommandResult> Handle(GetIssueAttributeWidgetQuery request, System.Threading.CancellationToken cancellationToken)
    {
        var issueAccessLevel = await _dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.Id, AccessLevel.Read);
        if (!issueAccessLevel)
        {
            return new CommandResult(Utilities.ResultStatus.Forbidden);
        }

        var uow = await _context.IssueRepository.GetIssueAttributeWidget(request.Id, callingUserService.UserIsAgent());
        var conditionFactory = new SubjectConditionFactory();

        // An attribute whose conditions evaluate to true and false is removed, because Any finds
        // the failing one. An attribute with a null Conditions list gives null, which is not ==
        // true, so it is kept. Only the first element of Data is filtered, and nothing happens
        // when Data is empty.
        uow.Data.FirstOrDefault()?.Attributes.RemoveAll(x =>
            x.Conditions?.Any(c =>
            {
                // Only Id, both operand values, Operator and ConditionType are copied into the new
                // condition. Null is passed as Create's first argument, and the condition is built
                // with this handler's context and calling user.
                var condition = conditionFactory.Create(null, new FormAttributeCondition
                {
                    Id                 = c.Id,
                    LeftOperandValue   = c.LeftOperandValue,
                    RightOperandValue  = c.RightOperandValue,
                    Operator           = c.Operator,
                    ConditionType      = c.ConditionType,
                },_context,callingUserService);

                if (condition == null) return true; // unknown type — condition not met, hide attribute

                // The result is negated because RemoveAll removes an attribute when this lambda
                // returns true, which here means the condition is not met.
                return !condition.CheckCondition();
            }) == true
        );

        return new CommandResult(uow);
    }
}
