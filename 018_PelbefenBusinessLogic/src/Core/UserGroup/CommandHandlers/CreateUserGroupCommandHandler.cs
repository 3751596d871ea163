/*
 * Creates a user group through the generic create handler. It first settles the display fields,
 * then queues the new group with the help desk access service using the id from the base result.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;

using Microsoft.Extensions.Logging;

using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.UserGroups;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserGroup.Commands;

namespace Pelbefen.BusinessLogic.Core.UserGroup.CommandHandlers
{
   public class CreateUserGroupCommandHandler : CreateCommandHandler<CreateUserGroupCommand, Domain.Entities.UserGroups.UserGroup>
   {
      public CreateUserGroupCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
      {
      }


      public async override Task<ICommandResult> Handle(CreateUserGroupCommand request, CancellationToken cancellationToken)
      {
         request.DisplayName ??= request.Name;
         // Example: Name "Ops" with DisplayName null gives DisplayName "Ops" and DisplayValue
         // "Ops". With DisplayName "", the empty string stays, but DisplayValue falls back to
         // "Ops".
         request.DisplayValue = string.IsNullOrEmpty(request.DisplayName) ? request.Name : request.DisplayName;
         ICommandResult result = await base.Handle(request, cancellationToken);
         IssueUserAccessService service = new IssueUserAccessService(_context);
         // Runs only after the base handler has returned the new group's id.
         await service.AddGroupToQueue(result.Id);
         return result;
      }

      protected override ICRUDDAORepository<Domain.Entities.UserGroups.UserGroup> GetCRUDDAORepository()
      {
         return _context.UserGroupRepository;
      }
   }
}
