/*
 * Deletes a form definition condition with the generic DeleteCommandHandler. The only
 * customization is the repository it is pointed at.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition.Commands;

namespace Pelbefen.BusinessLogic.Core.FormDefinitionConditions.CommandHandlers;

public class RemoveFormDefinitionConditionCommandHandler(
    DAOContext context,
    IMapper mapper
) : DeleteCommandHandler<RemoveFormDefinitionConditionCommand, FormDefinitionCondition>(context, mapper)
{
    /// <summary>
    /// The base delete handler asks for this repository. Returning a different one would make the
    /// delete run against another entity set.
    /// </summary>
    protected override ICRUDDAORepository<FormDefinitionCondition> GetCRUDDAORepository() =>
        _context.FormDefinitionCondition;
}
