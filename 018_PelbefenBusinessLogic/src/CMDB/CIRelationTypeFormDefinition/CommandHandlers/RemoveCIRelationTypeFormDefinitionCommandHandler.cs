/*
 * Deletes a form definition by the command's id. It overrides Handle to remove and commit
 * directly, without calling the base delete logic.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Web.DTO.CMDB.CIRelationTypeFormDefinition.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.CIRelationTypeFormDefinition.CommandHandlers
{
    /// <summary>
    /// Handles the deletion of a CIRelationTypeFormDefinition.
    /// </summary>
    public class RemoveCIRelationTypeFormDefinitionCommandHandler : DeleteCommandHandler<RemoveCIRelationTypeFormDefinitionCommand, FormDefinition>
    {
        public RemoveCIRelationTypeFormDefinitionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Returns the form definition repository. The overridden Handle below uses it directly.
        /// </summary>
        protected override ICRUDDAORepository<FormDefinition> GetCRUDDAORepository()
        {
            return _context.FormDefinitionRepository;
        }

        /// <summary>
        /// Handles the delete command for CI relation type form definitions.
        /// </summary>
        public override async Task<ICommandResult> Handle(RemoveCIRelationTypeFormDefinitionCommand request, CancellationToken cancellationToken)
        {
            // The id goes straight to RemoveAsync without being looked up first. What happens for
            // an unknown id is up to the repository.
            await _context.FormDefinitionRepository.RemoveAsync(request.Id);
            await _context.CommitAsync();
            // Returns the id from the request rather than anything read back from storage.
            return new CommandResult(request.Id);
        }
    }
}
