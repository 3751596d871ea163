/*
 * Deletes a stored user condition definition. All deletion logic lives in the generic
 * DeleteCommandHandler base. This class only fixes the command and entity types and supplies the
 * repository for the base to use.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands;
using UserConditionDefinition = Pelbefen.Domain.Entities.AccessLevels.UserConditionDefinition;

namespace Pelbefen.BusinessLogic.Core.UserConditionDefinition.CommandHandlers
{
    using Pelbefen.Domain.Entities.AccessLevels;
  public class DeleteUserConditionDefinitionCommandHandler : DeleteCommandHandler<DeleteUserConditionDefinitionCommand, UserConditionDefinition>
  {
    public DeleteUserConditionDefinitionCommandHandler(DAOContext context, IMapper mapper)
      : base(context, mapper)
    {
    }

    /// <summary>
    /// The base handler uses this repository for the delete, so it must match the
    /// UserConditionDefinition entity type parameter.
    /// </summary>
    protected override ICRUDDAORepository<UserConditionDefinition> GetCRUDDAORepository()
    {
      return this._context.UserConditionDefinitionRepository;
    }
  }
}
