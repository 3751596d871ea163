/*
 * Answers the list query for user condition definitions along one of two paths. When a conditional
 * group id is given, the repository's GetAllAssociatedWithGroup returns the conditions tied to
 * that group, and the whole query is passed along. Otherwise the generic list handler runs against
 * the same repository that GetReadDAORepository returns.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserConditionDefinition.Queries;

namespace Pelbefen.BusinessLogic.Core.UserConditionDefinition.QueryHandlers
{
   public class GetUserConditionDefinitionListQueryHandler : GetListQueryHandler<GetUserConditionDefinitionListQuery, Domain.Entities.AccessLevels.UserConditionDefinition>, IRequestHandler<GetUserConditionDefinitionListQuery, ICommandResult>
   {
      public GetUserConditionDefinitionListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
      {
      }
      protected override IReadDAORepository<Domain.Entities.AccessLevels.UserConditionDefinition> GetReadDAORepository()
      {
         return _context.UserConditionDefinitionRepository;
      }
      public async override Task<ICommandResult> Handle(GetUserConditionDefinitionListQuery request, CancellationToken cancellationToken)
      {
         if (request.ConditionalGroupId != null)
         {
            // The group path wraps the repository result in a CommandResult here and never reaches
            // the base handler.
            return new CommandResult(await _context.UserConditionDefinitionRepository.GetAllAssociatedWithGroup(request.ConditionalGroupId.Value,request));
         }
         // Reached only when ConditionalGroupId is null, so the base list handler produces the
         // result.
         return await base.Handle(request, cancellationToken);
      }

   }
}
