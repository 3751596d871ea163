/*
 * Serves the single user group query by handing the user group repository to the generic
 * GetQueryHandler, which does the rest.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;

using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Core.UserGroup.Queries;

namespace Pelbefen.BusinessLogic.Core.UserGroup.QueryHandlers
{
   public class GetUserGroupQueryHandler : GetQueryHandler<GetUserGroupQuery, Domain.Entities.UserGroups.UserGroup>
   {
      public GetUserGroupQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
      {
      }
      protected override IReadDAORepository<Domain.Entities.UserGroups.UserGroup> GetReadDAORepository()
      {
         // The same repository backs the list, create, update and delete handlers for groups.
         return _context.UserGroupRepository;
      }
   }
}
