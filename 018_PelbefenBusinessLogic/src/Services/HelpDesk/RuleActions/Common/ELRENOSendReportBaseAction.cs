/*
 * Provides the shared steps for rule actions that build a report, store it as a file and send it.
 * DoActionAsync calls the derived class's GetReport, GetReportFileName and
 * GetReportFileContentType, saves the bytes through AddReportFile, looks up the default mailbox
 * configuration and then hands both ids to SendReport. The other protected helpers serve the
 * derived classes: iText builders for cells, paragraphs, tables and footers, date-range and
 * quarter calculations keyed by an ELRENOReportTimerange value, queueing an action for later
 * execution, and a map from fixed structure names to their organizational structure ids. The one
 * DAOContext is used by every database step, and each writing step commits it itself.
 */
using iText.Kernel.Colors;
using iText.Kernel.Font;
using iText.Kernel.Pdf;
using iText.Layout;
using iText.Layout.Element;
using iText.Layout.Properties;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;

public abstract class ELRENOSendReportBaseAction : IRuleAction<string>
{
    /// <summary>
    /// Starts as true and can be set by callers; nothing in this class reads it.
    /// </summary>
    public bool IsQueuable { get; set; } = true;

    protected readonly DAOContext context;
    protected readonly IServiceProvider serviceProvider;
    /// <summary>
    /// Resolved with GetService, so it is null when no logger is registered; it is only handed on
    /// to FileResourceService.
    /// </summary>
    private readonly ILogger<ELRENOSendReportBaseAction> logger;

    /// <summary>
    /// Copied into RuleDefinitionId of queued entries, so an entry may have no rule definition.
    /// </summary>
    protected Guid? ruleId;

    /// <summary>
    /// Identifies the rule action definition whose settings AddToQueueAsync copies into each queue
    /// entry.
    /// </summary>
    protected Guid ruleActionId;

    public ELRENOSendReportBaseAction(DAOContext context, IServiceProvider serviceProvider, Guid ruleActionId, Guid? ruleId) {
        this.context = context;
        this.serviceProvider = serviceProvider;
        this.logger = serviceProvider.GetService<ILogger<ELRENOSendReportBaseAction>>();
        this.ruleId = ruleId;

        this.ruleActionId = ruleActionId;
    }

    /// <summary>
    /// The report file is stored and committed before the mailbox lookup, so the ordering of
    /// GetReport, naming and storage must stay ahead of SendReport, which receives the stored
    /// file's id rather than the bytes.
    /// </summary>
    protected async Task DoActionAsync() {
        var report = await GetReport();

        var reportFileName = GetReportFileName();
        var contentType = GetReportFileContentType();

        var reportFileId = await AddReportFile(report, reportFileName, contentType);

        var mailboxConfigurationId = await context.MailboxConfiguration.GetDefaultMailboxConfigurationId();

        // With no default mailbox the method returns quietly; the report file saved above is
        // already committed and stays stored.
        if (mailboxConfigurationId == null)
            return;

        // AddReportFile always returns the id it generated, so Value does not throw here.
        await SendReport(reportFileId.Value, mailboxConfigurationId.Value);
    }

    public abstract Task<byte[]> GetReport();
    public abstract string GetReportFileName();

    public abstract string GetReportFileContentType();

    public abstract Task SendReport(Guid reportFileId, Guid mailboxId);

    /// <summary>
    /// Both parameterless entry points throw NotImplementedException unless a derived class
    /// overrides them.
    /// </summary>
    public virtual Task AddToQueueAsync() {
        throw new NotImplementedException();
    }

    public virtual Task<string> DoActionWithResultAsync() {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Builds a Scheduled queue entry from the stored rule action definition and commits it at
    /// once; withResult, when given, overrides the definition's WithResult, otherwise the
    /// definition's value is kept.
    /// </summary>
    protected async Task AddToQueueAsync(string parameters, bool? withResult = null) {
        // First throws InvalidOperationException when no definition matches ruleActionId, so
        // nothing is queued in that case.
        var ruleAction = (await context.RuleActionDefinitionRepository.GetAsNoTrackingAsync(ruleActionId)).Data.First();

        var actionItem = new RuleActionQueue {
            Id = Guid.NewGuid(),
            RuleDefinitionId = ruleId,
            RuleActionDefinitionId = ruleActionId,
            ActionCode = ruleAction.ActionCode,
            Name = ruleAction.Name,
            Module = ruleAction.Module,
            Status = (int)ActionExecutionStatusEnum.Scheduled,
            WithResult = withResult.HasValue ? withResult.Value : ruleAction.WithResult,
            RepeatInErrorCase = ruleAction.RepeatInErrorCase,
            CreatedDate = DateTime.UtcNow
        };

        // Parameters is stored as given; reading it back is left to whatever executes the queue.
        actionItem.Parameters = parameters;

        await context.RuleActionQueueRepository.AddAsync(actionItem);
        await context.CommitAsync();
    }

    /// <summary>
    /// Makes a one-by-one centered cell whose width is percentwidth percent of the table; a single
    /// text is added without a line break (null becomes an empty string), while several texts each
    /// get a trailing CR LF so they stack on separate lines, and an empty list yields an empty
    /// paragraph.
    /// </summary>
    protected Cell GetCell(List<string> texts, float percentwidth, PdfFont font, int fontSize) {
        var p = new Paragraph().SetTextAlignment(iText.Layout.Properties.TextAlignment.CENTER)
            .SetHorizontalAlignment(iText.Layout.Properties.HorizontalAlignment.CENTER).SetVerticalAlignment(iText.Layout.Properties.VerticalAlignment.MIDDLE).SetFont(font);

        if (texts.Count == 1)
            p.Add(texts[0] ?? "");
        else texts.ForEach(x => p.Add(x + "\r\n"));

        var cell = new Cell(1, 1)
            .SetTextAlignment(TextAlignment.CENTER)
            .SetHorizontalAlignment(HorizontalAlignment.CENTER)
            .SetVerticalAlignment(VerticalAlignment.MIDDLE)
            .SetFontSize(fontSize)
            .SetWidth(UnitValue.CreatePercentValue(percentwidth))
            .Add(p);

        return cell;
    }

    /// <summary>
    /// Same layout as GetCell but with a fixed height of 25 and no null replacement for a single
    /// text.
    /// </summary>
    protected Cell GetHeaderCell(List<string> texts, float percentwidth, PdfFont font, int fontSize) {
        var p = new Paragraph().SetTextAlignment(iText.Layout.Properties.TextAlignment.CENTER)
            .SetHorizontalAlignment(iText.Layout.Properties.HorizontalAlignment.CENTER).SetVerticalAlignment(iText.Layout.Properties.VerticalAlignment.MIDDLE).SetFont(font);

        if (texts.Count == 1)
            p.Add(texts[0]);
        else texts.ForEach(x => p.Add(x + "\r\n"));

        var cell = new Cell(1, 1)
            .SetTextAlignment(TextAlignment.CENTER)
            .SetHorizontalAlignment(HorizontalAlignment.CENTER)
            .SetVerticalAlignment(VerticalAlignment.MIDDLE)
            .SetFontSize(fontSize)
            .SetWidth(UnitValue.CreatePercentValue(percentwidth))
            .SetHeight(25)
            .Add(p);

        return cell;
    }

    /// <summary>
    /// Adds a background color to the fixed-height header cell.
    /// </summary>
    protected Cell GetHeaderCell(List<string> texts, float percentwidth, PdfFont font, int fontSize, DeviceRgb color) {
        var p = new Paragraph().SetTextAlignment(iText.Layout.Properties.TextAlignment.CENTER)
            .SetHorizontalAlignment(iText.Layout.Properties.HorizontalAlignment.CENTER).SetVerticalAlignment(iText.Layout.Properties.VerticalAlignment.MIDDLE).SetFont(font);

        if (texts.Count == 1)
            p.Add(texts[0]);
        else texts.ForEach(x => p.Add(x + "\r\n"));

        var cell = new Cell(1, 1)
            .SetBackgroundColor(color)
            .SetTextAlignment(TextAlignment.CENTER)
            .SetHorizontalAlignment(HorizontalAlignment.CENTER)
            .SetVerticalAlignment(VerticalAlignment.MIDDLE)
            .SetFontSize(fontSize)
            .SetWidth(UnitValue.CreatePercentValue(percentwidth))
            .SetHeight(25)
            .Add(p);

        return cell;
    }

    /// <summary>
    /// Adds both a font color and a background color to the fixed-height header cell.
    /// </summary>
    protected Cell GetHeaderCell(List<string> texts, float percentwidth, PdfFont font, int fontSize, DeviceRgb fontColor, DeviceRgb color) {
        var p = new Paragraph().SetTextAlignment(iText.Layout.Properties.TextAlignment.CENTER)
            .SetHorizontalAlignment(iText.Layout.Properties.HorizontalAlignment.CENTER).SetVerticalAlignment(iText.Layout.Properties.VerticalAlignment.MIDDLE).SetFont(font);

        if (texts.Count == 1)
            p.Add(texts[0]);
        else texts.ForEach(x => p.Add(x + "\r\n"));

        var cell = new Cell(1, 1)
            .SetBackgroundColor(color)
            .SetTextAlignment(TextAlignment.CENTER)
            .SetHorizontalAlignment(HorizontalAlignment.CENTER)
            .SetVerticalAlignment(VerticalAlignment.MIDDLE)
            .SetFontSize(fontSize)
            .SetFontColor(fontColor)

            .SetWidth(UnitValue.CreatePercentValue(percentwidth))
            .SetHeight(25)
            .Add(p);

        return cell;
    }

    protected Paragraph GetParagraph(string text, TextAlignment a, PdfFont font, int fontSize) {
        return new Paragraph(text).SetTextAlignment(a).SetFont(font).SetFontSize(fontSize);
    }

    /// <summary>
    /// Cells fill rows left to right, columnCount per row; for example 6 cells with columnCount 3
    /// produce two rows, so body cells can be passed in the same list after the headers.
    /// </summary>
    protected void RenderTable(List<Cell> headers, Document document, int columnCount, int percentWidth = 100) {
        var table = new Table(columnCount, false);

        table.SetWidth(UnitValue.CreatePercentValue(percentWidth));

        foreach (var header in headers)
            table.AddCell(header);

        document.Add(table);
    }

    /// <summary>
    /// Writes the same 7-point paragraph centered on every page from startPage to the last page, 20
    /// units above the bottom edge; middle is half of each page's own width, so pages of different
    /// sizes are each centered, and a startPage above the page count adds nothing.
    /// </summary>
    protected void AddFooter(string footerText, PdfDocument pdfDoc, Document doc, int startPage = 1) {
        Paragraph footerTextParagraph = new Paragraph(footerText).SetFontSize(7);
        int numberOfPages = pdfDoc.GetNumberOfPages();
        for(int i = startPage; i <= numberOfPages; i++) {
            float middle = pdfDoc.GetPage(i).GetPageSize().GetWidth() / 2;
            float footerY = 20;
            doc.ShowTextAligned(footerTextParagraph, middle, footerY, i, TextAlignment.CENTER, VerticalAlignment.BOTTOM, 0);
        }
    }

    /// <summary>
    /// Any exception from AddFooter is caught and dropped, so the report is still produced without
    /// a footer.
    /// </summary>
    protected void TryAddFooter(string footerText, PdfDocument pdfDoc, Document doc, int startPage = 1) {
        try {
            AddFooter(footerText, pdfDoc, doc, startPage);
        } catch (Exception e) {
        }
    }

    /// <summary>
    /// Starts from the first day of the current month and moves it only for the three listed
    /// ranges; any other timeRange value keeps the current-month start.
    /// </summary>
    protected DateTime GetReportDateFrom(int timeRange) {
        DateTime from = DateTime.Now.GetFirstDayDateOfCurrentMonth();

        if (timeRange == (int)ELRENOReportTimerange.Previous_Month)
            from = from.GetFirstDayDateOfPreviousMonth();
        else if (timeRange == (int)ELRENOReportTimerange.Current_Quarter)
            from = from.GetFirstDayDateOfCurrentQuarter();
        else if (timeRange == (int)ELRENOReportTimerange.Previous_Quarter)
            from = from.GetFirstDayDateOfPreviousQuarter();

        return from;
    }

    /// <summary>
    /// Mirrors GetReportDateFrom for the end date, so both must handle the same timeRange values to
    /// give a matching period.
    /// </summary>
    protected DateTime GetReportDateTo(int timeRange) {
        DateTime to = DateTime.Now.GetLastDayDateOfCurrentMonth();

        if (timeRange == (int)ELRENOReportTimerange.Previous_Month)
            to = to.GetLastDayDateOfPreviousMonth();
        else if (timeRange == (int)ELRENOReportTimerange.Current_Quarter)
            to = to.GetLastDayDateOfCurrentQuarter();
        else if (timeRange == (int)ELRENOReportTimerange.Previous_Quarter)
            to = to.GetLastDayDateOfPreviousQuarter();

        return to;
    }

    /// <summary>
    /// Returns null for every range that is not a quarter.
    /// </summary>
    protected int? GetReportQuarterNumber(int timeRange) {
        int? selectedQuarter = null;

        if (timeRange == (int)ELRENOReportTimerange.Current_Quarter)
            selectedQuarter = DateTime.Now.GetCurrentQuarterNumber();
        else if (timeRange == (int)ELRENOReportTimerange.Previous_Quarter) {
            int currentQuarter = DateTime.Now.GetCurrentQuarterNumber();
            // Wraps across the year: current quarter 1 gives 4, while current quarter 3 gives 2.
            if (currentQuarter == 1)
                selectedQuarter = 4;
            else
                selectedQuarter = currentQuarter - 1;
        }

        return selectedQuarter;
    }

    /// <summary>
    /// The id is created here, not by the store, so the returned value is never null even though
    /// the type allows it.
    /// </summary>
    protected async Task<Guid?> AddReportFile(byte[] report, string fileName, string contentType) {
        var reportFile = new FileResource {
            Id = Guid.NewGuid(),
            Name = fileName,
            Content = report,
            ContentType = contentType,
            ContentLength = report.Length
        };

        var fileResourceService = new FileResourceService(context, logger);
        await fileResourceService.SaveFileResource(reportFile);

        await context.CommitAsync();

        return reportFile.Id;
    }

    /// <summary>
    /// Maps each of 17 fixed description keys to the structure ids found for that description plus
    /// all of their descendants; a key with no matching structure keeps an empty list.
    /// </summary>
    protected async Task<Dictionary<string, List<Guid>>> GetORStructureDictionary() {
        var oried = new Dictionary<string, List<Guid>>();

        oried.Add("Centrala", new List<Guid>());
        oried.Add("OR Białystok", new List<Guid>());
        oried.Add("OR Bydgoszcz", new List<Guid>());
        oried.Add("OR Częstochowa", new List<Guid>());
        oried.Add("OR Gdańsk", new List<Guid>());
        oried.Add("OR Kielce", new List<Guid>());
        oried.Add("OR Koszalin", new List<Guid>());
        oried.Add("OR Kraków", new List<Guid>());
        oried.Add("OR Lublin", new List<Guid>());
        oried.Add("OR Łódź", new List<Guid>());
        oried.Add("OR Olsztyn", new List<Guid>());
        oried.Add("OR Opole", new List<Guid>());
        oried.Add("OR Poznań", new List<Guid>());
        oried.Add("OR Rzeszów", new List<Guid>());
        oried.Add("OR Warszawa", new List<Guid>());
        oried.Add("OR Wrocław", new List<Guid>());
        oried.Add("OR Zielona Góra", new List<Guid>());

        // Only the value lists change inside this loop, never the dictionary's keys, so
        // enumerating it while adding ids does not break the iteration.
        foreach(var item in oried) {
            var mainStructureId = await context.OrganizationalStructuresRepository.GetOrganizationalStructureIdsByDescription(item.Key);

            if (mainStructureId != null && mainStructureId.Count > 0) {
                item.Value.AddRange(mainStructureId);

                var newIds = new List<Guid>();

                newIds.AddRange(mainStructureId);

                // Walks down one level per query: for a root A with children B and C, and B with
                // child D, the list becomes A, B, C, D, and the loop stops when a level returns no
                // children.
                while (newIds.Count > 0) {
                    var ids = await context.OrganizationalStructuresRepository.GetAllStructureIdsByParentIds(newIds);

                    item.Value.AddRange(ids);

                    if (ids.Count() == 0)
                        break;

                    newIds = ids;
                }
            }
        }

        return oried;
    }
}
