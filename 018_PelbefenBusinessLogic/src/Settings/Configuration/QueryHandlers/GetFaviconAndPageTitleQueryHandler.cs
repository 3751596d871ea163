/*
 * Reads the Favicon and PageTitle configuration entries from a context opened for the request's
 * TenantId. It returns their values as a two-item string list, favicon first, with status OK even
 * when an entry is absent.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;

namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers
{
    public class GetFaviconAndPageTitleQueryHandler : IRequestHandler<GetFaviconAndPageTitleQuery, ICommandResult>
    {
        private readonly DAOContextFactory contextFactory;

        public GetFaviconAndPageTitleQueryHandler(DAOContextFactory contextFactory)
        {
            this.contextFactory = contextFactory;
        }

        public async Task<ICommandResult> Handle(GetFaviconAndPageTitleQuery request, CancellationToken cancellationToken)
        {
            using DAOContext context = this.contextFactory.CreateContextForHorizon(request.TenantId);

            // Each ?. turns a missing result, missing Data or missing entry into null, so an
            // absent setting becomes a null list item rather than an exception.
            string? noticeForClientsEN = (await context.Configuration.GetByKey(ConfigurationKey.Favicon))?.Data?.FirstOrDefault()?.Value;
            string? noticeForClientsPL = (await context.Configuration.GetByKey(ConfigurationKey.PageTitle))?.Data?.FirstOrDefault()?.Value;

            return new CommandResult() { CommandStatus = Utilities.ResultStatus.OK, Data = new List<string>() { noticeForClientsEN, noticeForClientsPL } };
        }
    }
}
