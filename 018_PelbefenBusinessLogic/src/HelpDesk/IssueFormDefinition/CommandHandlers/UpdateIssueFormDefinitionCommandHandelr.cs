/*
 * Updates a stored form definition. Handle loads the entity by the command's Id and overwrites its
 * Agent, User, Name, workflow flag and Type with the command's values. It then passes the entity
 * to EditAsync and commits. Module, BusinessObject, Default and DralaDexId keep their stored
 * values.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueFormDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueFormDefinition.CommandHandlers
{
    public class UpdateIssueFormDefinitionCommandHandelr : UpdateCommandHandler<UpdateIssueFormDefinitionCommand, Domain.Entities.Forms.FormDefinition>
    {
        public UpdateIssueFormDefinitionCommandHandelr(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        protected override ICRUDDAORepository<Domain.Entities.Forms.FormDefinition> GetCRUDDAORepository()
        {
            return _context.FormDefinitionRepository;
        }

        public override async Task<ICommandResult> Handle(UpdateIssueFormDefinitionCommand request, CancellationToken cancellationToken)
        {
            var result = await _context.FormDefinitionRepository.GetAsync(request.Id);
            // Only the first row in the loaded result's Data collection is edited.
            var dbItem = result.Data.FirstOrDefault();
            dbItem.Agent = request.Agent;
            dbItem.User = request.User;
            dbItem.Name = request.Name;
            dbItem.IsWorkflowForm = request.IsWorkflowForm;
            dbItem.Type = request.FormType;

            await _context.FormDefinitionRepository.EditAsync(dbItem);
            await _context.CommitAsync();
            // The result wraps the data access result from the initial load, which contains the
            // entity object edited above.
            return new CommandResult(result);
        }
    }
}
