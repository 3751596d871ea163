/*
 * Returns a person's attachments as FileResourceDto items. Handle replaces the base list handler's
 * flow: it asks the person repository for the attachments of request.PersonId and wraps them in a
 * DataAccessResult. No access-level filtering is applied here, and GetReadDAORepository only tells
 * the base class which repository to use.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FileResource;
using Pelbefen.Web.DTO.Core.Person.Queries;

namespace Pelbefen.BusinessLogic.Core.Person.QueryHandlers
{
    public class GetAllAssignedAttachmentsToPersonQueryHandler : GetListQueryHandler<GetAllAssignedAttachmentsToPersonQuery, Domain.Entities.Users.Person>, IRequestHandler<GetAllAssignedAttachmentsToPersonQuery, ICommandResult>
    {
        public GetAllAssignedAttachmentsToPersonQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.Users.Person> GetReadDAORepository()
        {
            return _context.PersonDAORepository;
        }

        public override async Task<ICommandResult> Handle(GetAllAssignedAttachmentsToPersonQuery request, CancellationToken cancellationToken)
        {
            // Any limit on how many attachments come back is set by GetPersonAttachments; this
            // handler passes them through unchanged.
            var lastTwoAttachmentsResult = await _context.PersonDAORepository.GetPersonAttachments(request.PersonId);
            return new CommandResult(new DataAccessResult<FileResourceDto>(lastTwoAttachmentsResult));
        }
    }
}
