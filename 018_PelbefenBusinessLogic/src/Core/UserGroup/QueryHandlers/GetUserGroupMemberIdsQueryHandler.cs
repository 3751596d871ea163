/*
 * Returns the person ids of a user group's members straight from the repository, as a plain list
 * rather than a CommandResult.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;

using MediatR;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.UserGroups;
using Pelbefen.Web.DTO.Core.UserGroup.Queries;

namespace Pelbefen.BusinessLogic.Core.UserGroup.QueryHandlers
{
   /// <summary>
   /// Implements IRequestHandler directly instead of deriving from a generic handler base, so it
   /// keeps its own context and mapper fields.
   /// </summary>
   public class GetUserGroupMemberIdsQueryHandler : IRequestHandler<GetUserGroupMemberIdsQuery, List<Guid>>
   {
      private readonly DAOContext context;
      private readonly IMapper mapper;
      public GetUserGroupMemberIdsQueryHandler(DAOContext context, IMapper mapper)
      {
         this.context = context;
         this.mapper = mapper;
      }

      public async Task<List<Guid>> Handle(GetUserGroupMemberIdsQuery request, CancellationToken cancellationToken)
      {
         return await context.UserGroupRepository.GetUserGroupMemberPersonIds(request.UserGroupId);
      }
   }
}
