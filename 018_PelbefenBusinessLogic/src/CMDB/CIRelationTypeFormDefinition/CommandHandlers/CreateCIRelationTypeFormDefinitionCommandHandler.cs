/*
 * Creates a form definition for CI relations. The entity is built by hand from the request name
 * rather than mapped from the command. All other fields get fixed values for the CMDB module and
 * the CI relation business object, and the entity is saved and committed. The overridden Handle
 * does not call the base create logic.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Web.DTO.CMDB.CIRelationTypeFormDefinition.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.CMDB.CIRelationTypeFormDefinition.CommandHandlers
{
    /// <summary>
    /// Handles the creation of a new CIRelationTypeFormDefinition.
    /// </summary>
    public class CreateCIRelationTypeFormDefinitionCommandHandler : CreateCommandHandler<CreateCIRelationTypeFormDefinitionCommand, FormDefinition>
    {
        public CreateCIRelationTypeFormDefinitionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Returns the form definition repository. The overridden Handle below adds through it
        /// directly.
        /// </summary>
        protected override ICRUDDAORepository<FormDefinition> GetCRUDDAORepository()
        {
            return _context.FormDefinitionRepository;
        }

        /// <summary>
        /// Handles the create command for CI relation type form definitions.
        /// </summary>
        public override async Task<ICommandResult> Handle(CreateCIRelationTypeFormDefinitionCommand request, CancellationToken cancellationToken)
        {
            // Only Name comes from the request. The id is generated here, DralaDexId is taken from
            // the context, and the flags mark the form as usable by agents and users but not a
            // workflow form and not a default.
            var formdefinition = new FormDefinition
            {
                Id= Guid.NewGuid(),
                DralaDexId = _context.DralaDexId,
                Name = request.Name,
                Module = (int)MHModule.CMDB,
                BusinessObject = (int)BusinessObjectType.CIRelation,
                IsWorkflowForm = false,
                Agent = true,
                User = true,
                Default = false,
                Type = (int)FormDefinitionType.CIRelation
            };

            // AddAsync alone does not persist anything; the commit that follows is needed.
            await _context.FormDefinitionRepository.AddAsync(formdefinition);
            await _context.CommitAsync();

            // Returns the Guid generated above, so the caller gets the new id without a reload.
            return new CommandResult(formdefinition.Id);
        }
    }
}
