/*
 * Rebuilds a "user has job title" condition from an update command. It copies the id, name,
 * description and operator, then stores the command's job titles as the JSON right operand through
 * UserHasJobTitleConditionParams. The entity is handed to the inherited Handle overload, and its
 * task is returned without awaiting.
 */
using System.Threading;
using System.Threading.Tasks;

using AutoMapper;

using MediatR;

using Newtonsoft.Json;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.Core.UserConditionDefinition.CommandHandlers
{
    /// <summary>
    /// Handler za komandu <see cref="UpdateUserHasJobTitleUserConditionDefinitionCommand"/>.
    /// </summary>
    public class UpdateUserHasJobTitleUserConditionDefinitionCommandHandler
        : UpdateUserConditionDefinitionCommandHandler<UpdateUserHasJobTitleUserConditionDefinitionCommand>
    {
        public UpdateUserHasJobTitleUserConditionDefinitionCommandHandler(DAOContext context,
            IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// No async keyword here, so a serialization exception escapes synchronously rather than
        /// through the returned task.
        /// </summary>
        public override Task<ICommandResult> Handle(UpdateUserHasJobTitleUserConditionDefinitionCommand request, CancellationToken cancellationToken)
        {
            // JobTitles is serialized as given. For example, two titles become a two-element JSON
            // array, an empty list becomes [], and null becomes null.
            var condition = new Domain.Entities.AccessLevels.UserConditionDefinition
            {
                Id = request.Id,
                Name = request.Name,
                Description = request.Description,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(
                    new BusinessLogic.Services.HelpDesk.RuleConditions.UserHasJobTitleConditionParams
                    {
                        JobTitles = request.JobTitles
                    })
            };

            // The base task is passed straight back to the caller.
            return Handle(condition, cancellationToken);
        }
    }
}
