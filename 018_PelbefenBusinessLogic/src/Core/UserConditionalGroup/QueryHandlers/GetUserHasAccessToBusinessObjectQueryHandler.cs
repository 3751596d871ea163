/*
 * Answers whether a business object, given by its type and id, is accessible at a required access
 * level, using DataPermissionService.IsAccessibleAsync and returning the boolean as the only
 * element of the result's Data array.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserConditionalGroup.Queries;

namespace Pelbefen.BusinessLogic.Core.UserConditionalGroup.QueryHandlers
{
	public class GetUserHasAccessToBusinessObjectQueryHandler : IRequestHandler<GetUserHasAccessToBusinessObjectQuery, ICommandResult>
	{
		private readonly DataPermissionService dataPermissionService;

		public GetUserHasAccessToBusinessObjectQueryHandler(DataPermissionService dataPermissionService)
		{
			this.dataPermissionService = dataPermissionService;
		}

		public async Task<ICommandResult> Handle(GetUserHasAccessToBusinessObjectQuery request, CancellationToken cancellationToken)
		{
			var isAccessable = await this.dataPermissionService.IsAccessibleAsync(request.ObjectType, request.ObjectId, request.RequiredAccessLevel);
			// The status is always OK, so a denied check shows only as false in Data.
			return new CommandResult() { CommandStatus = ResultStatus.OK, Data = new[] { isAccessable } };
		}
	}
}
