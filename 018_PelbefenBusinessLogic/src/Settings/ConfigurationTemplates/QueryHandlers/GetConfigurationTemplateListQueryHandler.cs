/*
 * Lists every configuration template the factory can build, each converted to a DTO in the current
 * user's language.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.ConfigurationTemplates;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.ConfigurationTemplates;
using Pelbefen.Web.DTO.Settings.ConfigurationTemplates.Queries;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Settings.ConfigurationTemplates.QueryHandlers
{
    public class GetConfigurationTemplateListQueryHandler : IRequestHandler<GetConfigurationTemplateListQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly IMapper mapper;
        private readonly ConfigurationTemplateFactory templateFactory;

        public GetConfigurationTemplateListQueryHandler(DAOContext context, IMapper mapper, ConfigurationTemplateFactory templateFactory)
        {
            this.context = context;
            this.mapper = mapper;
            this.templateFactory = templateFactory;
        }

        /// <summary>
        /// Templates come from templateFactory and the context is read only for UserLanguage, so
        /// nothing here is awaited; the finished list is wrapped with Task.FromResult to fit the
        /// async handler signature.
        /// </summary>
        public async Task<ICommandResult> Handle(GetConfigurationTemplateListQuery request, CancellationToken cancellationToken)
        {
            var dtos = templateFactory.CreateAll()
                .ConvertAll(x => x.ToDto(context.UserLanguage));

            return await Task.FromResult(new CommandResult(new DataAccessResult<ConfigurationTemplateDto>(dtos)));
        }
    }
}
