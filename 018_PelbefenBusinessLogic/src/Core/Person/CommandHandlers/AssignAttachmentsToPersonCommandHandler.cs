/*
 * Links a set of file attachments to one person and returns the Guid produced by each link. Handle
 * walks request.FileAttachmentIds in order and awaits PersonDAORepository.AssignAttachment for
 * each id before starting the next. It collects the returned Guids into a list and wraps that list
 * in a DataAccessResult inside a CommandResult.
 */
using AutoMapper;
using Microsoft.AspNetCore.Http;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Person.Commands;

namespace Pelbefen.BusinessLogic.Core.Person.CommandHandlers
{
    /// <summary>
    /// Assign Attachments To Person Command Handler
    /// </summary>
    /// <seealso cref="Pelbefen.BusinessLogic.Common.Handlers.UpdateCommandHandler{Pelbefen.Web.DTO.Core.Person.Commands.AssignAttachmentsToPersonCommand,
    /// Pelbefen.Domain.Entities.Users.Person}" />
    public class AssignAttachmentsToPersonCommandHandler : UpdateCommandHandler<AssignAttachmentsToPersonCommand, Pelbefen.Domain.Entities.Users.Person>
    {
        /// <inheritdoc />
        public AssignAttachmentsToPersonCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider) : base(context, mapper, serviceProvider)
        {
        }

        /// <inheritdoc />
        protected override DataAccess.Core.Repositories.Common.ICRUDDAORepository<Pelbefen.Domain.Entities.Users.Person> GetCRUDDAORepository()
        {
            // The base update handler reads and writes persons through this repository, and Handle
            // below calls the same repository directly.
            return _context.PersonDAORepository;
        }

        /// <inheritdoc />
        public override async Task<ICommandResult> Handle(AssignAttachmentsToPersonCommand request, CancellationToken cancellationToken)
        {
            var result = new List<Guid>();
            // The calls run one at a time in the order of FileAttachmentIds, so result[i] belongs
            // to FileAttachmentIds[i]. An empty id list yields an empty result and makes no
            // repository call.
            foreach (var cor_id in request.FileAttachmentIds)
                result.Add(await _context.PersonDAORepository.AssignAttachment(request.PersonId, cor_id));

            // The list has one entry per requested id, including repeats when the same attachment
            // id appears twice in the request.
            return new CommandResult(new DataAccessResult<List<Guid>>(result));
        }
    }
}
