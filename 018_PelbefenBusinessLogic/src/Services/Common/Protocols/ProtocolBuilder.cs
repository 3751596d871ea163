/*
 * Builds a PDF protocol from a protocol definition through FastReport. A subclass calls
 * InitializeReport first, which bumps the definition's auto number, loads the definition and, when
 * one exists for the language, its translated layout. It then registers a one-row "Details" data
 * source holding the mask and auto number. The subclass adds its own sources with RegisterData,
 * renders with PrepareReport and stores the bytes with AddFile, which names the file from the
 * mask. The report, definition and details are shared state set by InitializeReport, so the other
 * helpers need it to have run first.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.AssetManagement.Protocols;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.Protocol;
using FastReport;
using FastReport.Data;
using FastReport.Export.Pdf;
using Microsoft.Extensions.Logging;
using System.Text;

namespace Pelbefen.BusinessLogic.Services.Common.Protocols;

public abstract class ProtocolBuilder
{
    protected readonly DAOContext context;
    protected readonly ICallingUserService callingUserService;
    protected readonly IServiceProvider serviceProvider;
    protected readonly ILogger logger;
    private readonly Guid protocolDefinitionId;
    protected readonly LanguageCode lang;
    /// <summary>
    /// When set, replaces the definition's AutoNumber in the "Details" data source; the file name
    /// built by CreateFileNameFromMask still uses the definition's value.
    /// </summary>
    private readonly int? autoNumber;
    /// <summary>
    /// Null until InitializeReport creates it and disposed by a successful PrepareReport, so render
    /// it once per builder.
    /// </summary>
    private Report report;

    protected ProtocolDefinition ProtocolDefinition;
    protected List<ProtocolDetailsDto> protocolDetails;

    public ProtocolBuilder(DAOContext context,
                           ICallingUserService callingUserService,
                           IServiceProvider serviceProvider,
                           ILogger logger,
                           Guid protocolDefinitionId,
                           LanguageCode lang,
                           int? autoNumber = null)
    {
        this.context = context;
        this.callingUserService = callingUserService;
        this.serviceProvider = serviceProvider;
        this.logger = logger;
        this.protocolDefinitionId = protocolDefinitionId;
        this.lang = lang;
        this.autoNumber = autoNumber;
    }

    public abstract Task BuidAsync();
    public abstract Task<Guid> SaveAsync();
    protected abstract Task AssignProtocol(Guid fileId, Guid definitionId, Guid relatedObjectId);
    public abstract Task GetData();

    public abstract Task<Report> GetReportToDesigner();

    protected async Task InitializeReport()
    {
        // The increment runs before the definition is loaded, so the AutoNumber read below is read
        // after it.
        await context.ProtocolDefinitionRepository.IncrementProtocolAutoNumber(protocolDefinitionId);
        // An unknown id gives null here, and the next line's .Id throws on it.
        ProtocolDefinition = (await context.ProtocolDefinitionRepository.GetAsync(protocolDefinitionId)).Data.FirstOrDefault();
        var translationFileId = await context.ProtocolDefinitionRepository.GetProtocolTranslationFileIdAsync(ProtocolDefinition.Id, lang);

        // With no translation file for lang, the report stays empty, with no layout loaded.
        report = new Report();
        if (translationFileId.HasValue)
        {
            var file = context.FileResourceRepository.Get(translationFileId.Value);

            if (file == null)
            {
                throw new ProtocolBuildException("Protocol file not exists!");
            }

            // Files linked to a file repository go through FileResourceService before their
            // Content is read.
            if (file.FileRepositoryId != null)
            {
                var fileService = new FileResourceService(context);
                file = await fileService.GetFileResource(file);
            }

            // The stored layout is text, decoded as UTF-8 and loaded as the report definition.
            var reportStr = Encoding.UTF8.GetString(file.Content);
            report.LoadFromString(reportStr);
        }

        RegisterProtocolDetails();
    }

    private void RegisterProtocolDetails()
    {
        protocolDetails = new List<ProtocolDetailsDto>();
        protocolDetails.Add(new ProtocolDetailsDto(new ProtocolDefinitionDto
        {
            Mask = ProtocolDefinition.Mask,
            AutoNumber = autoNumber ?? ProtocolDefinition.AutoNumber,
        }, 0));
        // One row, so the layout can bind the mask and auto number under the "Details" source.
        RegisterData(protocolDetails, "Details");
    }

    /// <summary>
    /// The null that PrepareReport returns on failure throws at content.Length, so check it before
    /// calling.
    /// </summary>
    protected async Task<FileResource> AddFile(byte[] content, string mask)
    {
        var fileToAdd = new FileResource
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = CreateFileNameFromMask(mask) + ".pdf",
            Content = content,
            ContentType = "application/pdf",
            ContentLength = content.Length,
        };

        var fileResourceService = new FileResourceService(context, callingUserService, logger);
        fileToAdd = await fileResourceService.SaveFileResource(fileToAdd);

        return fileToAdd;
    }

    /// <summary>
    /// Replaces each token with the definition's auto number or a part of the local time. Tokens
    /// are case-sensitive: %MM% is the month, %mm% the minute, and %hh% the 24-hour hour. Example:
    /// mask "Prot_%Auto%" with AutoNumber 12 gives "Prot_12", which AddFile saves as "Prot_12.pdf".
    /// </summary>
    private string CreateFileNameFromMask(string mask)
    {
        var fileName = mask;
        if (fileName.Contains("%Auto%"))
        {
            fileName = fileName.Replace("%Auto%", ProtocolDefinition.AutoNumber.ToString());
        }
        if (fileName.Contains("%YYYY%", StringComparison.Ordinal))
        {
            fileName = fileName.Replace("%YYYY%", DateTime.Now.ToString("yyyy"), StringComparison.Ordinal);
        }
        if (fileName.Contains("%MM%", StringComparison.Ordinal))
        {
            fileName = fileName.Replace("%MM%", DateTime.Now.ToString("MM"), StringComparison.Ordinal);
        }
        if (fileName.Contains("%DD%", StringComparison.Ordinal))
        {
            fileName = fileName.Replace("%DD%", DateTime.Now.ToString("dd"), StringComparison.Ordinal);
        }
        if (fileName.Contains("%hh%", StringComparison.Ordinal))
        {
            fileName = fileName.Replace("%hh%", DateTime.Now.ToString("HH"), StringComparison.Ordinal);
        }
        if (fileName.Contains("%mm%", StringComparison.Ordinal))
        {
            fileName = fileName.Replace("%mm%", DateTime.Now.ToString("mm"), StringComparison.Ordinal);
        }
        if (fileName.Contains("%ss%", StringComparison.Ordinal))
        {
            fileName = fileName.Replace("%ss%", DateTime.Now.ToString("ss"), StringComparison.Ordinal);
        }
        return fileName;
    }

    /// <summary>
    /// FastReport walks nested properties up to maxNestingLevel deep. The source is then enabled so
    /// the prepared report includes it, and dataSourceName must match the name the layout binds to.
    /// </summary>
    protected void RegisterData(IEnumerable<BaseProtocolObjectDto> dataSource, string dataSourceName, int maxNestingLevel = 4)
    {
        report.Report.RegisterData(dataSource, dataSourceName, maxNestingLevel);
        report.Report.GetDataSource(dataSourceName).Enabled = true;
    }

    /// <summary>
    /// Exports a compressed PDF with embedded fonts, titled with fileName, and returns null when
    /// Prepare fails. Prepare(false) starts fresh rather than appending to earlier prepared pages.
    /// </summary>
    protected byte[] PrepareReport(string fileName)
    {
        if (report.Report.Prepare(false))
        {
            var pdfExport = new PDFExport
            {
                ShowProgress = false,
                Subject = fileName,
                Title = fileName,
                Compressed = true,
                AllowPrint = true,
                EmbeddingFonts = true,
            };

            MemoryStream stream = new MemoryStream();
            report.Report.Export(pdfExport, stream);
            // After this the report object is disposed, so GetReport hands back a disposed report.
            report.Dispose();
            pdfExport.Dispose();

            stream.Position = 0;
            return stream.ToArray();
        }

        return null;
    }

    /// <summary>
    /// Null before InitializeReport has run.
    /// </summary>
    protected Report GetReport()
    {
        return report;
    }

    private async Task<FileResource> AddProtocolFile(byte[] content, string protocolDefinitionName, string fileName)
    {
        var fileToAdd = new FileResource
        {
            Id = Guid.NewGuid(),
            Name = fileName + ".pdf",
            Content = content,
            ContentType = "application/pdf",
            ContentLength = content.Length,
        };

        var fileResourceService = new FileResourceService(context, callingUserService, logger);
        fileToAdd = await fileResourceService.SaveFileResource(fileToAdd);

        return fileToAdd;
    }
} // Class

/// <summary>
/// Thrown by InitializeReport when a translation file id resolves to no stored file.
/// </summary>
public class ProtocolBuildException : Exception
{
    public ProtocolBuildException()
    {
    }

    public ProtocolBuildException(string message)
            : base(message)
    {
    } // Constructor
} // Class
