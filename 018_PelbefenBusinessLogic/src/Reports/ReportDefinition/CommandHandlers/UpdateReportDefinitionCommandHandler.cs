/*
 * Updates a report definition. The handler first writes the submitted name through the translation
 * service and keeps the resulting translation id. It then loads the stored definition, copies the
 * chart type, data parameters, description and name id onto it, and resolves the report type from
 * its system code. If no type is found, it throws. The edit is committed, and afterwards the type
 * link is written again through a repository call that commits on its own.
 */
using System.Linq;
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Reports.ReportDefinition;
using Pelbefen.Web.DTO.Reports.ReportDefinition.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Reports.ReportDefinition.CommandHandlers
{
    public class UpdateReportDefinitionCommandHandler : UpdateCommandHandler<UpdateReportDefinitionCommand, Domain.Entities.ReportDefinitions.ReportDefinition>
    {
        /// <summary>
        /// Stores the localized name under the "ReportDefinition_Name" key.
        /// </summary>
        private readonly TranslationService translationService;

        public UpdateReportDefinitionCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService) : base(context, mapper)
        {
            this.translationService = translationService;
        }

        protected override ICRUDDAORepository<Domain.Entities.ReportDefinitions.ReportDefinition> GetCRUDDAORepository()
            => _context.ReportDefinitionRepository;

        public override async Task<ICommandResult> Handle(UpdateReportDefinitionCommand request, CancellationToken cancellationToken)
        {
            // The name goes through the translation store. If AddOrUpdate returns an entry, its Id
            // replaces the request's NameId. If it returns null, the NameId supplied by the client
            // is kept.
            var name = await translationService.AddOrUpdate(request.Name, "ReportDefinition_Name");
            request.NameId = name?.Id ?? request.NameId;

            // The repository is cast to the concrete ReadDAORepository<ReportDefinition,
            // ReportDefinitionEF>. GetAsync is awaited synchronously through .Result, and the
            // first item of Data is the definition to update.
            var dao = ((ReadDAORepository<Domain.Entities.ReportDefinitions.ReportDefinition, ReportDefinitionEF>)_context.ReportDefinitionRepository).GetAsync(request.Id).Result.Data.FirstOrDefault();

            dao.NameId = request.NameId;
            dao.ChartType = request.ChartType;
            dao.DataParameters = request.DataParameters;
            dao.Description = request.Description;
            dao.NameId = request.NameId;
            // The report type is looked up by the system code from the request, so the caller
            // never supplies a type id directly.
            var type = _context.ReportDefinitionTypeRepository.GetBySystemCodeAsync(request.ReportDefinitionTypeSystemCode.Value);
            // A missing type stops the update before anything is staged, and the exception message
            // carries the system code.
            if (type == null)
                throw new Exception($"Report type with system code '{request.ReportDefinitionTypeSystemCode}' was not found.");
            dao.ReportDefinitionTypeId = type.Id;
            // The edit is staged and then committed on the next line.
            await _context.ReportDefinitionRepository.EditAsync(dao);
            await _context.CommitAsync();
            // After the main commit, the type id is written once more through a repository method
            // that commits on its own. So the definition is saved in two separate commits.
            await _context.ReportDefinitionRepository.UpdateReportDefinitionTypeWithCommitAsync(dao.Id, type.Id);
            // The requested id is echoed back, rather than being read from the saved record.
            return new CommandResult(request.Id);
        }
    }
}
