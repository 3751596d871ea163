/*
 * Overwrites a workflow's editable fields from an UpdateWorkflowCommand and commits, replacing the
 * base update handler's Handle. Parameters is rebuilt from the request as a new WorkflowParameters
 * and stored as a JSON string. Any setting not copied into that object here is therefore absent
 * from what is saved. It returns the workflow id, or, when no row matches, a result wrapping the
 * empty lookup.
 */
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;
using Pelbefen.Shared.Workflow;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using AutoMapper;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.CommandHandlers
{
  public class UpdateWorkflowCommandHandler
    : UpdateCommandHandler<UpdateWorkflowCommand, Pelbefen.Domain.Entities.HelpDesk.Workflows.Workflow>
  {
    public UpdateWorkflowCommandHandler(DAOContext context, IMapper mapper)
      : base(context, mapper)
    {
    }

    /// <summary>
    /// Both the read and the edit below go through this repository.
    /// </summary>
    protected override ICRUDDAORepository<Pelbefen.Domain.Entities.HelpDesk.Workflows.Workflow> GetCRUDDAORepository()
    {
      return _context.WorkflowRepository;
    }

    public override async Task<ICommandResult> Handle(UpdateWorkflowCommand request, CancellationToken cancellationToken)
    {
      // Built before the lookup, so request.Parameters is dereferenced even when the workflow
      // turns out not to exist.
      WorkflowParameters parameters = new()
      {
        WidgetsExcludedFromStageActionDisabling = request.Parameters.WidgetsExcludedFromStageActionDisabling,
      };

      var res = await GetCRUDDAORepository().GetAsync(request.Id);
      var dao = res.Data.FirstOrDefault();
      if (dao == null)
      {
        // Wraps the lookup result itself instead of building a NotFound status with a message, as
        // the connection removal does. Nothing is edited or committed.
        return new CommandResult(res);
      }
      dao.Name = request.Name;
      dao.IsActive = request.IsActive;
      dao.Description = request.Description;
      dao.Layout = request.Layout;
      dao.IsIssueServiceByWorkflowStageActions = request.IsIssueServiceByWorkflowStageActions;
      // Replaces the whole stored Parameters string; earlier stored settings are not merged in.
      dao.Parameters = JsonConvert.SerializeObject(parameters);
      await GetCRUDDAORepository().EditAsync(dao);
      await _context.CommitAsync();
      return new CommandResult(dao.Id);
    }
  }
}
