/*
 * Returns one configuration template, chosen by the query's Id, as a DTO in the current user's
 * language.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.ConfigurationTemplates;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.ConfigurationTemplates.Queries;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Settings.ConfigurationTemplates.QueryHandlers
{
    public class GetConfigurationTemplateQueryHandler : IRequestHandler<GetConfigurationTemplateQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ConfigurationTemplateFactory templateFactory;

        public GetConfigurationTemplateQueryHandler(DAOContext context, IMapper mapper, ConfigurationTemplateFactory templateFactory)
        {
            this.context = context;
            this.templateFactory = templateFactory;
        }

        /// <summary>
        /// The single DTO goes into a one-element collection so the response has the same
        /// DataAccessResult shape as the template list query, and Task.FromResult wraps the
        /// synchronous result.
        /// </summary>
        public async Task<ICommandResult> Handle(GetConfigurationTemplateQuery request, CancellationToken cancellationToken)
        {
            var dto = templateFactory.CreateForKey(request.Id).ToDto(context.UserLanguage);

            return await Task.FromResult(new CommandResult(new DataAccessResult<Web.DTO.Settings.ConfigurationTemplates.ConfigurationTemplateDto>([dto])));
        }
    }
}
