/*
 * Updates a workflow node that carries a stage. WorkflowNodeTranslationHelper sets the name and
 * description translation ids on the request. The node is then loaded with its stage and entries,
 * and its name, description and stage order are overwritten. Finally the node and stage are edited
 * and committed in one go.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Shared.Workflow;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.CommandHandlers;
public class UpdateWorkflowNodeStageCommandHandler : UpdateCommandHandler<UpdateWorkflowNodeStageCommand, WorkflowNode>
{
    private readonly TranslationService translationService;


    public UpdateWorkflowNodeStageCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService) : base(context, mapper)
    {
        this.translationService = translationService;
    }
    protected override DataAccess.Core.Repositories.Common.ICRUDDAORepository<WorkflowNode> GetCRUDDAORepository()
    {
        return _context.WorkflowNodeRepository;
    }

    public override async Task<ICommandResult> Handle(UpdateWorkflowNodeStageCommand request, CancellationToken cancellationToken)
    {
        // Runs first because the request's NameId and DescriptionId, copied below, come from it.
        await WorkflowNodeTranslationHelper.AssignTranslationIds(translationService, request);
        var dao = await GetCRUDDAORepository().GetAsync(request.Id, new DataQuery().AddWith("Stage").AddWith("Name.Entries").AddWith("Description.Entries"));
        // If no node matches, the empty result is returned and nothing is edited.
        if (dao.Data.Count == 0)
        {
            return new CommandResult(dao);
        }
        dao.Data[0].NameId = request.NameId;
        dao.Data[0].NameOld = request.NameOld;
        // With no description sent, the node keeps the translation it has: the posted id names none stored.
        dao.Data[0].DescriptionId = request.Description is null ? dao.Data[0].DescriptionId : request.DescriptionId;
        dao.Data[0].DescriptionOld = request.DescriptionOld;
        // Stage is present because the query includes it; OrderIndex is the only stage field this
        // handler changes.
        dao.Data[0].Stage.OrderIndex = request.OrderIndex;
        await GetCRUDDAORepository().EditAsync(dao.Data[0]);
        await _context.WorkflowStageRepository.EditAsync(dao.Data[0].Stage);
        // One commit saves both edits.
        await _context.CommitAsync();
        return new CommandResult(dao);
    }
}
