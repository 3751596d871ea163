/*
 * Looks up a contact id by external key and returns it wrapped in a one-element list. If a contact
 * is found, read access to it is checked first, and the result is Forbidden when access is denied.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Core.Contact.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Repositories.Common;
using AttributeValueHintsDto = Pelbefen.Web.DTO.Core.AttributeValues.AttributeValueHintsDto;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using System;
using System.Collections.Generic;

namespace Pelbefen.BusinessLogic.Core.Contact.QueryHandlers
{
    /// <summary>
    /// Handles lookup of a contact identifier by its external key, checking read access.
    /// </summary>
    public class GetContactIdByExternalKeyQueryHandler : IRequestHandler<GetContactIdByExternalKeyQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly DataPermissionService dataPermissionService;

        public GetContactIdByExternalKeyQueryHandler(DAOContext context, DataPermissionService dataPermissionService)
        {
            this.context = context;
            this.dataPermissionService = dataPermissionService;
        }

        public async Task<ICommandResult> Handle(GetContactIdByExternalKeyQuery request, CancellationToken cancellationToken)
        {
            var contactId = await context.ContactRepository.GetContactIdByExternalKey(request.ExternalKey);
            // When no contact matches, the permission check is skipped, so an unknown key still
            // gives OK with a list holding a single null.
            if (contactId != null)
            { 
                // The cast to Guid relies on the null check above.
                if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Contact, (Guid)contactId,AccessLevel.Read))
                    return new CommandResult(ResultStatus.Forbidden);
            }
            // Data is a one-element list, so callers read the id at index zero whether or not it
            // is null.
            return new CommandResult()
            {
                Data = new List<Guid?>(){contactId},
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
