/*
 * Returns translations for one tenant and picks one of four repository reads from the query's
 * filters. A missing tenant id is filled from the calling user before the context is opened, so
 * every read is scoped to that tenant.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation.Queries;


namespace Pelbefen.BusinessLogic.Settings.Translation.QueryHandlers
{
    public class GetTranslationListQueryHandler : IRequestHandler<GetTranslationListQuery, ICommandResult>
    {
        private readonly DAOContextFactory contextFactory;
        private readonly ICallingUserService callingUserService;

        public GetTranslationListQueryHandler(DAOContextFactory contextFactory, IMapper mapper, ICallingUserService callingUserService)
        {
            this.contextFactory = contextFactory;
            this.callingUserService = callingUserService;
        }

        public async Task<ICommandResult> Handle(GetTranslationListQuery request, CancellationToken cancellationToken)
        {
            // The request object itself is changed here, so the filled-in tenant id stays on it
            // for the rest of the call.
            if (request.TenantId == default)
                request.TenantId = this.callingUserService.DralaDexId!.Value;

            using var context = this.contextFactory.CreateContextForHorizon(request.TenantId);

            // A key filter takes precedence over any language filter. When both are set, only the
            // key is used.
            if (!string.IsNullOrWhiteSpace(request.Key))
                return new CommandResult(await context.TranslationRepository.GetAllAsync(request, request.Key));

            if (request.LanguageCode.HasValue)
            {
                // For specific language, only return entries for that language
                if (request.Keys != null) // all keys will be returned when request.Keys is null
                    return new CommandResult(await context.TranslationRepository.GetAllAsync(new(), request.LanguageCode.Value, request.Keys));

                // Without an explicit key list, the query's own paging is passed on. The key-list
                // read above gets a new default paging object instead.
                return new CommandResult(await context.TranslationRepository.GetAllAsync(request, request.LanguageCode.Value));
            }

            return new CommandResult(await context.TranslationRepository.GetAllAsync(request));
        }
    }
}
