/*
 * Returns notification templates, as a list or as a single template, as DTOs whose subject and
 * content are also resolved into the current user's language. The list handler does this only when
 * the query names a notification type. Otherwise it hands the query to the generic list handling,
 * and the translation step below is skipped. Both handlers first ask for the Subject and Content
 * entries to be loaded with each template. They then map each entity and fill SubjectTranslated
 * and ContentTranslated from _context.UserLanguage.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.NotificationTemplate;
using Pelbefen.Web.DTO.Core.NotificationTemplate.Queries;

namespace Pelbefen.BusinessLogic.Core.NotificationTemplate.QueryHandlers
{
    /// <summary>
    /// Handler for GetNotificationTemplateListQuery.
    /// </summary>
    internal class GetNotificationTemplateListQueryHandler : GetListQueryHandler<GetNotificationTemplateListQuery, Pelbefen.Domain.Entities.Core.NotificationTemplate>, IRequestHandler<GetNotificationTemplateListQuery, ICommandResult>
    {
        public GetNotificationTemplateListQueryHandler(DAOContext context, IMapper mapper)
            : base(context, mapper)
        {
        }

        /// <summary>
        /// The generic base handling reads from this repository, so it serves the fallback path for
        /// untyped queries.
        /// </summary>
        protected override IReadDAORepository<Pelbefen.Domain.Entities.Core.NotificationTemplate> GetReadDAORepository()
        {
            return _context.NotificationTemplateRepository;
        }

        public override async Task<ICommandResult> Handle(GetNotificationTemplateListQuery request, CancellationToken cancellationToken)
        {
            // Queries with no notification type take the base path, so their results carry no
            // SubjectTranslated or ContentTranslated values set by this method.
            if (request.NotificationType is null)
            {
                return await base.Handle(request, cancellationToken);
            }

            // Both include paths are added to the query before it reaches the repository, so
            // GetText has the text entries to choose from.
            request.AddWith("Subject.Entries");
            request.AddWith("Content.Entries");

            // The request doubles as the data query, so its filters, paging and the includes added
            // above all go to GetAll together.
            var contractResult = await _context.NotificationTemplateRepository.GetAll(request);

            // Convert maps each loaded entity in the result to a DTO and keeps the result's
            // wrapper.
            var result = contractResult.Convert(x =>
            {
                var dto = mapper.Map<NotificationTemplateDto>(x);
                // A template with no Subject or Content gets null in the translated field instead
                // of an exception.
                dto.SubjectTranslated = x.Subject?.GetText(_context.UserLanguage);
                dto.ContentTranslated = x.Content?.GetText(_context.UserLanguage);
                return dto;
            });
            return new CommandResult(result);
        }
    }

    /// <summary>
    /// Handler for GetNotificationTemplateQuery.
    /// </summary>
    internal class GetNotificationTemplateQueryHandler : GetQueryHandler<GetNotificationTemplateQuery, Pelbefen.Domain.Entities.Core.NotificationTemplate>
    {
        public GetNotificationTemplateQueryHandler(DAOContext context, IMapper mapper)
            : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Pelbefen.Domain.Entities.Core.NotificationTemplate> GetReadDAORepository()
        {
            return _context.NotificationTemplateRepository;
        }

        public override async Task<ICommandResult> Handle(GetNotificationTemplateQuery request, CancellationToken cancellationToken)
        {
            // The same includes as the list path are needed here, or GetText would have no entries
            // to read.
            request.AddWith("Subject.Entries");
            request.AddWith("Content.Entries");

            // The request is passed along with the id so that the includes added above apply to
            // this single-entity read as well.
            var contractResult = await GetReadDAORepository().GetAsync(request.Id, request);

            var result = contractResult.Convert(x =>
            {
                var dto = mapper.Map<NotificationTemplateDto>(x);
                dto.SubjectTranslated = x.Subject?.GetText(_context.UserLanguage);
                dto.ContentTranslated = x.Content?.GetText(_context.UserLanguage);
                return dto;
            });
            return new CommandResult(result);
        }
    }
}
