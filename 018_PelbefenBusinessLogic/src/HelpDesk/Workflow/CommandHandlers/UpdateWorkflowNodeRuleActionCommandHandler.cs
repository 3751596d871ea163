/*
 * Updates a rule-action node's name and description from translation ids assigned on the request,
 * and sets which rule action the node runs and its InvokeMode. The node is loaded without related
 * rows, overwritten, edited once and committed. The result wraps the lookup.
 */
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using AutoMapper;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared.Workflow;
using Pelbefen.Utilities.DataQueries;
using System.Threading;
using System.Threading.Tasks;
using System;
namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.CommandHandlers
{
  public class UpdateWorkflowNodeRuleActionCommandHandler
    : UpdateCommandHandler<UpdateWorkflowNodeRuleActionCommand, WorkflowNode>
  {
    /// <summary>
    /// Passed to the shared translation helper that sets NameId and DescriptionId on the request.
    /// </summary>
    private readonly TranslationService translationService;

    public UpdateWorkflowNodeRuleActionCommandHandler(
      DAOContext context,
      IMapper mapper,
      TranslationService translationService
      )
      : base(context, mapper)
    {
      this.translationService = translationService;
    }

    protected override ICRUDDAORepository<WorkflowNode> GetCRUDDAORepository()
    {
      return _context.WorkflowNodeRepository;
    }

    public override async Task<ICommandResult> Handle(UpdateWorkflowNodeRuleActionCommand request, CancellationToken cancellationToken)
    {
      // Runs first, because NameId and DescriptionId are read from the request after it.
      await WorkflowNodeTranslationHelper.AssignTranslationIds(this.translationService, request);


      // A plain DataQuery is enough, as only the node's own columns are written.
      var dao = await GetCRUDDAORepository().GetAsync(request.Id, new DataQuery());
      if (dao.Data.Count == 0)
      {
        // Missing node: the empty lookup is returned, and nothing is edited or committed.
        return new CommandResult(dao);
      }
      dao.Data[0].NameId = request.NameId;
      dao.Data[0].NameOld = request.NameOld;
      // With no description sent, the node keeps the translation it has: the posted id names none stored.
      dao.Data[0].DescriptionId = request.Description is null ? dao.Data[0].DescriptionId : request.DescriptionId;
      dao.Data[0].DescriptionOld = request.DescriptionOld;
      // Only the node's reference to a rule action and its invoke mode change; the rule action row
      // itself is not edited.
      dao.Data[0].RuleActionId = request.RuleActionId;
      dao.Data[0].InvokeMode = request.InvokeMode;
      await GetCRUDDAORepository().EditAsync(dao.Data[0]);
      await _context.CommitAsync();
      // Returns the lookup result holding the edited node.
      return new CommandResult(dao);
    }
  }
}
