/*
 * Creates an issue form definition from a command. It builds a new FormDefinition with a fresh
 * Guid and the context's DralaDexId, and fixes the module and business object to the help desk and
 * issue values. It copies the name, workflow flag, Agent, User and form type from the command. It
 * then adds the entity through the form definition repository, commits, and returns the new Id.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueFormDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueFormDefinition.CommandHandlers
{
    public class CreateIssueFormDefinitionCommandHandler : CreateCommandHandler<CreateIssueFormDefinitionCommand, Domain.Entities.Forms.FormDefinition>
    {
        public CreateIssueFormDefinitionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        protected override ICRUDDAORepository<Domain.Entities.Forms.FormDefinition> GetCRUDDAORepository()
        {
            return _context.FormDefinitionRepository;
        }

        public override async Task<ICommandResult> Handle(CreateIssueFormDefinitionCommand request, CancellationToken cancellationToken)
        {
            // Default is always false here, so no form created by this handler starts as a
            // default. Module and BusinessObject are stored as int casts of enums, so renumbering
            // those enum members would change the stored values.
            var formdefinition = new Domain.Entities.Forms.FormDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = _context.DralaDexId,
                Name = request.Name,
                Module = (int)MHModule.HelpDesk,
                BusinessObject = (int)BusinessObjectType.Issue,
                IsWorkflowForm = request.IsWorkflowForm,
                Agent = request.Agent,
                User = request.User,
                Default = false,
                Type = request.FormType
            };
            await _context.FormDefinitionRepository.AddAsync(formdefinition);
            // The commit follows the add, so the row is written before its Id is handed back.
            await _context.CommitAsync();
            return new CommandResult(formdefinition.Id);
        }
    }
}
