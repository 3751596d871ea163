/*
 * Renames a form definition. It loads the definition by id and returns NotFound if it is missing.
 * Otherwise it changes only the Name, then saves through EditAsync and commits.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Domain.Entities.CMDB;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.CIRelationTypeFormDefinition.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using System.Linq;
namespace Pelbefen.BusinessLogic.CMDB.CIRelationTypeFormDefinition.CommandHandlers
{
    /// <summary>
    /// Handles the update for CI relation type form definitions.
    /// </summary>
    public class UpdateCIRelationTypeFormDefinitionCommandHandler : UpdateCommandHandler<UpdateCIRelationTypeFormDefinitionCommand, FormDefinition>
    {
        public UpdateCIRelationTypeFormDefinitionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<FormDefinition> GetCRUDDAORepository()
        {
            return _context.FormDefinitionRepository;
        }

        /// <summary>
        /// Handles the update command for CI relation type form definitions.
        /// </summary>
        public override async Task<ICommandResult> Handle(UpdateCIRelationTypeFormDefinitionCommand request, CancellationToken cancellationToken)
        {
            // A new, default DataQuery is passed along with the id.
            var result = await _context.FormDefinitionRepository.GetAsync(request.Id, new DataQuery());
            var formdefinition = result.Data.FirstOrDefault();
            // A missing definition returns NotFound and nothing is edited or committed.
            if (formdefinition == null)
                return new CommandResult(ResultStatus.NotFound, "Form definition does not exist!");

            // Only Name is taken from the request. All other fields keep the values loaded above.
            formdefinition.Name = request.Name;         
            
            // EditAsync gets the same instance that was loaded, and the commit after it persists
            // the change.
            await _context.FormDefinitionRepository.EditAsync(formdefinition);
            await _context.CommitAsync();
            
            // Returns the whole loaded result rather than just the id, unlike the create and
            // remove handlers.
            return new CommandResult(result);
        }
    }
}
