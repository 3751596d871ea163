/*
 * Creates a report definition. The name text is first stored as a translation. The report type is
 * then resolved from its system code, and the command is filled with that type, its id and the
 * caller's identity. Only then does the base create handler persist it. Both the translation step
 * and the type lookup must come before the base call, because the base handler works from the
 * filled-in command.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Reports.ReportDefinition.Commands;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore;

namespace Pelbefen.BusinessLogic.Reports.ReportDefinition.CommandHandlers
{
  public class CreateReportDefinitionCommandHandler : CreateCommandHandler<CreateReportDefinitionCommand, Domain.Entities.ReportDefinitions.ReportDefinition>
  {
    private readonly ICallingUserService callingUserService;
    private readonly TranslationService translationService;

    public CreateReportDefinitionCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper, TranslationService translationService)
        : base(context, mapper)
    {
      this.callingUserService = callingUserService;
      this.translationService = translationService;
    }

    protected override ICRUDDAORepository<Domain.Entities.ReportDefinitions.ReportDefinition> GetCRUDDAORepository()
    {
      return _context.ReportDefinitionRepository;
    }

    public async override Task<ICommandResult> Handle(CreateReportDefinitionCommand request, CancellationToken cancellationToken)
    {
      //translations
      var translation = await translationService.AddOrUpdate(request.Name, "ReportDefinition_Name");
      // When AddOrUpdate returns null, the NameId already on the command is kept, so an update
      // never clears an existing name link.
      request.NameId = translation?.Id ?? request.NameId;

      // A command without a system code makes .Value throw before any lookup happens.
      var reportType = _context.ReportDefinitionTypeRepository.GetBySystemCodeAsync(request.ReportDefinitionTypeSystemCode.Value);

      // An unknown system code stops the create with an exception that names the code, so nothing
      // is saved.
      if(reportType == null)
      {
        throw new Exception($"Report type with system code '{request.ReportDefinitionTypeSystemCode}' was not found.");
      }

      request.ReportType = reportType.ReportType;

      request.ReportDefinitionTypeId = reportType.Id;
      // The null-forgiving operator only silences the compiler; a caller with no identity still
      // makes .Value throw.
      request.UserIdentityId = callingUserService.IdentityId!.Value;

      // Saving is handed to the base handler only once every derived field is set.
      return await base.Handle(request, cancellationToken);
    }
  }
}
