/*
 * Builds PDF registers of security incidents with iText and hands the stored report file to the
 * notification queue as email. GetReport picks one of three layouts by `_params.ReportType` (3, 4
 * or 5). It works out the date window from `TimeRange`, loads incidents through GetReportData and
 * renders them into an in-memory PDF. The per-location layout and both cumulative layouts share
 * the same status counts, weight constants and the detailed listing built by
 * BuildReportDetailedPart. The cumulative layouts also break counts down by organisational units
 * taken from GetORStructureDictionary. SendReport mails an already stored file id, either once to
 * all recipients or once per recipient.
 */
using iText.Kernel.Colors;
using iText.Kernel.Font;
using iText.Kernel.Geom;
using iText.Kernel.Pdf;
using iText.Layout;
using iText.Layout.Element;
using iText.Layout.Properties;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using ELRENOSecurityIncidentItem = Pelbefen.DataAccess.Core.Repositories.IssueDAORepository.ELRENOSecurityIncidentItem;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Mailboxes;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    /// <summary>
    /// Report action configured by ELRENOSendSecurityIncidentRegisterActionParams. It reuses one
    /// set of font and colour fields for every table cell it creates.
    /// </summary>
    public class ELRENOSendSecurityIncidentRegisterAction : ELRENOSendReportBaseAction
    {
        /// <summary>
        /// Action settings supplied by the constructor: recipients, subject, body, report type,
        /// time range and organisational unit ids.
        /// </summary>
        protected ELRENOSendSecurityIncidentRegisterActionParams _params { get; private set; }
        /// <summary>
        /// Standard Helvetica with the CP1250 (Central European) encoding, so the Polish diacritics
        /// in the labels and data can be drawn.
        /// </summary>
        private PdfFont font = PdfFontFactory.CreateFont("Helvetica", "CP1250");
        /// <summary>
        /// White text used on the green header cells of the location report and the detailed
        /// listing.
        /// </summary>
        private DeviceRgb fontColor = new(255, 255, 255);
        private DeviceRgb headerFontColor = new(255, 255, 255);
        /// <summary>
        /// Green background of header cells; grayHeaderColor marks the per-weight total cells in
        /// the cumulative category tables.
        /// </summary>
        private DeviceRgb headerColor = new(0, 125, 0);
        private DeviceRgb grayHeaderColor = new(240, 240, 240);
        private readonly ILogger<ELRENOSendSecurityIncidentRegisterAction> logger;

        /// <summary>
        /// The four weight labels are compared with `==` against each item's Weight. They must
        /// match the stored strings exactly, or those incidents fall into no weight column. Each
        /// label also serves as a column heading in the location report.
        /// </summary>
        private const string HeavyWeightValue = "Duża waga";
        private const string AverageWeightValue = "Średnia waga";
        private const string LowWeightValue = "Mała waga";
        private const string VeryLightWeightValue = "Bardzo mała waga";


        /// <summary>
        /// Keeps the action settings and resolves a typed logger from the same service provider
        /// that is passed to the base class.
        /// </summary>
        public ELRENOSendSecurityIncidentRegisterAction(ELRENOSendSecurityIncidentRegisterActionParams _params, DAOContext context, IServiceProvider serviceProvider, Guid ruleActionId, Guid? ruleId)
            : base(context, serviceProvider, ruleActionId, ruleId)
        {
            this._params = _params;
            logger = serviceProvider.GetService<ILogger<ELRENOSendSecurityIncidentRegisterAction>>();
        }

        /// <summary>
        /// Mails the report whose file resource is reportFileId from the given mailbox, with the
        /// configured subject and body. Recipients are split on ';' or ',', empty entries are
        /// dropped and exact duplicates removed. For example "a@x;b@x,,a@x" yields two recipients.
        /// In single-mail mode one email lists them all; otherwise one email is queued per address.
        /// If the list ends up empty, nothing is enqueued in per-recipient mode.
        /// </summary>
        public override async Task SendReport(Guid reportFileId, Guid mailboxId)
        {
            var notificationService = new NotificationQueueService(context);
            var recipients = _params.To.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).Distinct().ToList();
            var mailbox = (await context.MailboxConfiguration.GetAsync(mailboxId)).Data.FirstOrDefault();
            MailParameters mailParameters = new()
            {
                MailboxConfigurationId = mailboxId,
                Title = _params.Subject,
                Message = _params.Contents,
                FileResourceIds = [reportFileId]
            };

            if (_params.PreferSingleMailWithMultipleRecipients)
            {
                mailParameters.Recipients = recipients;

                await notificationService.EnqueueEmail(mailParameters);
            }
            else
            {
                // The same MailParameters instance is reused, with only Recipients swapped, and
                // each enqueue is awaited before the next swap.
                foreach (var recipient in recipients)
                {
                    mailParameters.Recipients = [recipient];

                    await notificationService.EnqueueEmail(mailParameters);
                }
            }
        }

        /// <summary>
        /// Runs the base action and reduces the outcome to a status string. Any exception is logged
        /// and turned into "NOT SUCCEED" instead of being rethrown.
        /// </summary>
        public override async Task<string> DoActionWithResultAsync()
        {
            try
            {
                await DoActionAsync();
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "[ELRENOSendSecurityIncidentRegisterAction] occurred an error!");

                return "NOT SUCCEED";
            }

            return "SUCCEED";
        }

        /// <summary>
        /// Queues this action with its settings serialized to JSON by Newtonsoft.
        /// </summary>
        public override Task AddToQueueAsync()
        {
            return AddToQueueAsync(JsonConvert.SerializeObject(_params), true);
        }

        /// <summary>
        /// Portrait report for one location, returned as PDF bytes. It has a title with ORName and
        /// the date window, then a row of four status counts, a category × weight table and a
        /// one-row location × weight total. The first page gets a footer; the detailed listing
        /// follows after a page break, and the document is closed before the stream is read, so the
        /// PDF is complete.
        /// </summary>
        private byte[] BuildReportForLocation(List<ELRENOSecurityIncidentItem> data, DateTime dateFrom, DateTime dateTo, string ORName)
        {
            using MemoryStream memoryStream = new();
            PdfWriter pdfWriter = new(memoryStream);
            PdfDocument pdfDocument = new(pdfWriter);
            var document = new Document(pdfDocument);

            var footerText = "Raport wygenerowany automatycznie z ServiceDesk PELBEFEN w dniu " + DateTime.Now.ToString("dd.MM.yyyy");

            var headerCell = GetHeaderCell(new List<string> { "Rejestr incydentów bezpieczeństwa - " + ORName }, 25, font, 14);
            var headerSpan = new List<Cell> { headerCell };
            RenderTable(headerSpan, document, 1, 100);

            var headerPeriod = GetHeaderCell(new List<string> { $"okres od {dateFrom.ToString("dd.MM.yyyy")} do {dateTo.ToString("dd.MM.yyyy")}" }, 25, font, 8);
            var headerPeriodSpan = new List<Cell> { headerPeriod };
            RenderTable(headerPeriodSpan, document, 1, 100);

            // Status counts: closed means ClosedDate is set. Open means no ClosedDate and a status
            // other than OnHold; a null status counts as open. On hold means status OnHold whether
            // or not ClosedDate is set. So an item with both a ClosedDate and OnHold is counted as
            // closed and as on hold.
            var globalTicketsCount = data.Count();
            var closedTicketsCount = data.Where(x => x.ClosedDate.HasValue).Count();
            var openTicketsCount = data.Where(x => !x.ClosedDate.HasValue && x.StatusSystemCode != SystemIssueStatusCode.OnHold).Count();
            var holdTicketsCount = data.Where(x => x.StatusSystemCode.HasValue && x.StatusSystemCode == SystemIssueStatusCode.OnHold).Count();

            // Flat list laid out four per row: four heading cells, then the four counts beneath
            // them.
            var titles = new List<Cell>
            {
                GetHeaderCell(new List<string> { "Suma wszystkich incydentów" }, 25, font, 8, fontColor, headerColor),
                GetHeaderCell(new List<string> { "Ilość incydentów o statusie", "ROZWIĄZANE/ZAMKNIĘTE" }, 25, font, 8, fontColor, headerColor),
                GetHeaderCell(new List<string> { "Ilość incydentów o statusie", "OTWARTE" }, 25, font, 8, fontColor, headerColor),
                GetHeaderCell(new List<string> { "Ilość incydentów o statusie", "ZAWIESZONE" }, 25, font, 8, fontColor, headerColor),
                GetCell(new List<string> { globalTicketsCount.ToString() ?? "" }, 25, font, 8),
                GetCell(new List<string> { closedTicketsCount.ToString() ?? "" }, 25, font, 8),
                GetCell(new List<string> { openTicketsCount.ToString() ?? "" }, 25, font, 8),
                GetCell(new List<string> { holdTicketsCount.ToString() ?? "" }, 25, font, 8)
            };
            RenderTable(titles, document, 4, 100);

            // Heading row of the category table; widths 40 + 4×15 = 100 match the 5 columns passed
            // to RenderTable.
            var summaryCategoriesHeader = new List<Cell>
            {
                GetHeaderCell(new List<string> { "Kategoria" }, 40, font, 8, fontColor, headerColor),
                GetHeaderCell(new List<string> { HeavyWeightValue }, 15, font, 8, fontColor, headerColor),
                GetHeaderCell(new List<string> { AverageWeightValue }, 15, font, 8, fontColor, headerColor),
                GetHeaderCell(new List<string> { LowWeightValue }, 15, font, 8, fontColor, headerColor),
                GetHeaderCell(new List<string> { VeryLightWeightValue }, 15, font, 8, fontColor, headerColor)
            };

            // One row per distinct IncidentCategory in the data. An item whose Weight matches none
            // of the four labels still makes its category appear but adds to no column.
            foreach (var category in data.Select(x => x.IncidentCategory).Distinct())
            {
                var ticketsOfWeightHeavy = data.Where(x => x.IncidentCategory == category && x.Weight == HeavyWeightValue).Count();
                var ticketsOfWeightAverage = data.Where(x => x.IncidentCategory == category && x.Weight == AverageWeightValue).Count();
                var ticketsOfWeightLow = data.Where(x => x.IncidentCategory == category && x.Weight == LowWeightValue).Count();
                var ticketsOfWeightVeryLow = data.Where(x => x.IncidentCategory == category && x.Weight == VeryLightWeightValue).Count();

                summaryCategoriesHeader.Add(GetCell([category], 40, font, 8));
                summaryCategoriesHeader.Add(GetCell([ticketsOfWeightHeavy.ToString() ?? ""], 15, font, 8));
                summaryCategoriesHeader.Add(GetCell([ticketsOfWeightAverage.ToString() ?? ""], 15, font, 8));
                summaryCategoriesHeader.Add(GetCell([ticketsOfWeightLow.ToString() ?? ""], 15, font, 8));
                summaryCategoriesHeader.Add(GetCell([ticketsOfWeightVeryLow.ToString() ?? ""], 15, font, 8));
            }

            var summaryORStructureDictioonaryHeader = new List<Cell>
            {
                GetHeaderCell(new List<string> { "Lokalizacja" }, 40, font, 8, fontColor, headerColor),
                GetHeaderCell(new List<string> { HeavyWeightValue }, 15, font, 8, fontColor, headerColor),
                GetHeaderCell(new List<string> { AverageWeightValue }, 15, font, 8, fontColor, headerColor),
                GetHeaderCell(new List<string> { LowWeightValue }, 15, font, 8, fontColor, headerColor),
                GetHeaderCell(new List<string> { VeryLightWeightValue }, 15, font, 8, fontColor, headerColor),
            };

            // Weight totals over all loaded incidents, shown in a single row labelled with ORName
            // rather than per sub-unit.
            var ticketsOfWeightHeavyAll = data.Where(x => x.Weight == HeavyWeightValue).Count();
            var ticketsOfWeightAverageAll = data.Where(x => x.Weight == AverageWeightValue).Count();
            var ticketsOfWeightLowAll = data.Where(x => x.Weight == LowWeightValue).Count();
            var ticketsOfWeightVeryLowAll = data.Where(x => x.Weight == VeryLightWeightValue).Count();

            summaryORStructureDictioonaryHeader.Add(GetCell([ORName], 40, font, 8));
            summaryORStructureDictioonaryHeader.Add(GetCell([ticketsOfWeightHeavyAll.ToString() ?? ""], 15, font, 8));
            summaryORStructureDictioonaryHeader.Add(GetCell([ticketsOfWeightAverageAll.ToString() ?? ""], 15, font, 8));
            summaryORStructureDictioonaryHeader.Add(GetCell([ticketsOfWeightLowAll.ToString() ?? ""], 15, font, 8));
            summaryORStructureDictioonaryHeader.Add(GetCell([ticketsOfWeightVeryLowAll.ToString() ?? ""], 15, font, 8));

            // Empty paragraphs serve only as vertical spacing before each section title.
            document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
            document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
            document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
            document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
            document.Add(GetParagraph("Incydenty wg kategorii", TextAlignment.LEFT, font, 9));
            RenderTable(summaryCategoriesHeader, document, 5, 100);

            document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
            document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
            document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
            document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
            document.Add(GetParagraph($"Incydenty w jednostkach organizacyjnych {ORName}", TextAlignment.LEFT, font, 9));
            RenderTable(summaryORStructureDictioonaryHeader, document, 5, 100);

            // The footer is added for the summary page before the page break, and again with 2
            // after the detailed part is rendered.
            TryAddFooter(footerText, pdfDocument, document, 1);
            // The detailed listing goes on a landscape A4 page so its 12 columns fit.
            pdfDocument.AddNewPage(PageSize.A4.Rotate());
            document.Add(new AreaBreak(iText.Layout.Properties.AreaBreakType.NEXT_PAGE));
            BuildReportDetailedPart(data, dateFrom, dateTo, document);

            TryAddFooter(footerText, pdfDocument, document, 2);
            document.Close();

            return memoryStream.ToArray();
        }

        /// <summary>
        /// Appends the titled itemised table to the given document: 12 heading cells, then 12 cells
        /// per incident in data order. Rows are numbered from 1, null fields print as empty and
        /// CreatedDate is shown as yyyy-MM-dd HH:mm:ss. The column count given to RenderTable must
        /// equal the cells added per row, so adding a field means adding both a heading and a cell.
        /// </summary>
        private void BuildReportDetailedPart(List<ELRENOSecurityIncidentItem> data, DateTime dateFrom, DateTime dateTo, Document document)
        {
            var headerSpan = new List<Cell>
            {
                GetHeaderCell(new List<string> { "Lp." }, 4, font, 7, fontColor, headerColor),
                GetHeaderCell(new List<string> { "Nr incydentu" }, 10, font, 7, fontColor, headerColor),
                GetHeaderCell(new List<string> { "Opis zgłoszonego incydentu" }, 23, font, 7, fontColor, headerColor),
                GetHeaderCell(new List<string> { "Miejsce zgłoszenia" }, 10, font, 7, fontColor, headerColor),
                GetHeaderCell(new List<string> { "Data" }, 7, font, 7, fontColor, headerColor),
                GetHeaderCell(new List<string> { "GrWsp" }, 7, font, 7, fontColor, headerColor),
                GetHeaderCell(new List<string> { "Kategoria" }, 10, font, 7, fontColor, headerColor),
                GetHeaderCell(new List<string> { "P" }, 2, font, 7, fontColor, headerColor),
                GetHeaderCell(new List<string> { "I" }, 2, font, 7, fontColor, headerColor),
                GetHeaderCell(new List<string> { "D" }, 2, font, 7, fontColor, headerColor),
                GetHeaderCell(new List<string> { "Waga" }, 5, font, 7, fontColor, headerColor),
                GetHeaderCell(new List<string> { "Podjęte działania" }, 23, font, 7, fontColor, headerColor)
            };

            int index = 1;
            foreach (var item in data)
            {
                headerSpan.Add(GetCell([index.ToString() ?? ""], 4, font, 7));
                headerSpan.Add(GetCell([item.Number ?? ""], 10, font, 7));
                headerSpan.Add(GetCell([item.Description ?? ""], 23, font, 7));
                headerSpan.Add(GetCell([item.ReporterLocation ?? ""], 10, font, 7));
                headerSpan.Add(GetCell([item.CreatedDate?.ToString("yyyy-MM-dd HH:mm:ss") ?? ""], 7, font, 7));
                headerSpan.Add(GetCell([item.AssigneeGroup ?? ""], 7, font, 7));
                headerSpan.Add(GetCell([item.IncidentCategory ?? ""], 10, font, 7));
                headerSpan.Add(GetCell([item.P ?? ""], 2, font, 7));
                headerSpan.Add(GetCell([item.I ?? ""], 2, font, 7));
                headerSpan.Add(GetCell([item.D ?? ""], 2, font, 7));
                headerSpan.Add(GetCell([item.Weight ?? ""], 5, font, 7));
                headerSpan.Add(GetCell([item.LastComment ?? ""], 23, font, 7));
                index++;
            }

            document.Add(GetParagraph($"Szczegółowe zestawienie incydentów od {dateFrom.ToString("dd.MM.yyyy")} do {dateTo.ToString("dd.MM.yyyy")}", TextAlignment.LEFT, font, 9));
            RenderTable(headerSpan, document, 12, 100);
        }

        /// <summary>
        /// Standalone cumulative summary PDF with no itemised listing; closing the document flushes
        /// it into the stream before ToArray.
        /// </summary>
        private async Task<byte[]> BuildReportCumulativeSummary(List<ELRENOSecurityIncidentItem> data, DateTime dateFrom, DateTime dateTo)
        {
            using MemoryStream memoryStream = new();
            PdfWriter pdfWriter = new(memoryStream);
            PdfDocument pdfDocument = new(pdfWriter);
            var document = new Document(pdfDocument);

            await BuildReportCumulativeSummaryPart(data, dateFrom, dateTo, document);
            document.Close();

            return memoryStream.ToArray();
        }

        /// <summary>
        /// Cumulative summary followed, after two spacer paragraphs, by the itemised listing in the
        /// same landscape document.
        /// </summary>
        private async Task<byte[]> BuildReportCumulativeDetailed(List<ELRENOSecurityIncidentItem> data, DateTime dateFrom, DateTime dateTo)
        {
            using MemoryStream memoryStream = new();
            PdfWriter pdfWriter = new(memoryStream);
            PdfDocument pdfDocument = new(pdfWriter);
            var document = new Document(pdfDocument);

            await BuildReportCumulativeSummaryPart(data, dateFrom, dateTo, document);
            document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
            document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
            BuildReportDetailedPart(data, dateFrom, dateTo, document);

            document.Close();

            return memoryStream.ToArray();
        }

        /// <summary>
        /// Writes the cumulative summary into the document. The default page size is set to
        /// landscape A4 before any content is added, so the first page is landscape. The title gets
        /// a quarter suffix when GetReportQuarterNumber returns one, and the status counts use the
        /// same rules as the location report. An organisational unit table and one table per
        /// incident category follow, each unit being a dictionary key mapped to the structure ids
        /// counted under it. `TimeRange` must be set, since `.Value` throws on null.
        /// </summary>
        private async Task BuildReportCumulativeSummaryPart(List<ELRENOSecurityIncidentItem> data, DateTime dateFrom, DateTime dateTo, Document document)
        {
            document.GetPdfDocument().SetDefaultPageSize(PageSize.A4.Rotate());
            var footerText = "Raport wygenerowany automatycznie z ServiceDesk PELBEFEN w dniu " + DateTime.Now.ToString("dd.MM.yyyy");

            var headerCell = GetHeaderCell(new List<string> { "Zbiorczy rejestr incydentów bezpieczeństwa dla ELRENO" }, 80, font, 14);

            var reportQuarterNumber = GetReportQuarterNumber(_params.TimeRange.Value);

            if (reportQuarterNumber.HasValue)
                headerCell = GetHeaderCell(new List<string> { $"Zbiorczy rejestr incydentów bezpieczeństwa dla ELRENO - Q{reportQuarterNumber.Value}" }, 80, font, 14);

            var headerSpan = new List<Cell> { headerCell };
            RenderTable(headerSpan, document, 1, 80);

            var headerPeriod = GetHeaderCell(new List<string> { $"okres od {dateFrom.ToString("dd.MM.yyyy")} do {dateTo.ToString("dd.MM.yyyy")}" }, 80, font, 8);
            var headerPeriodSpan = new List<Cell> { headerPeriod };
            RenderTable(headerPeriodSpan, document, 1, 80);

            var globalTicketsCount = data.Count();
            var closedTicketsCount = data.Where(x => x.ClosedDate.HasValue).Count();
            var openTicketsCount = data.Where(x => !x.ClosedDate.HasValue && x.StatusSystemCode != SystemIssueStatusCode.OnHold).Count();
            var holdTicketsCount = data.Where(x => x.StatusSystemCode.HasValue && x.StatusSystemCode == SystemIssueStatusCode.OnHold).Count();

            var titles = new List<Cell>
            {
                GetHeaderCell(new List<string> { "Suma wszystkich incydentów ELRENO", "(OR-y i Centrala)" }, 20, font, 8, headerFontColor, headerColor),
                GetHeaderCell(new List<string> { "Ilość incydentów o statusie", "ROZWIĄZANE/ZAMKNIĘTE" }, 20, font, 8, headerFontColor, headerColor),
                GetHeaderCell(new List<string> { "Ilość incydentów o statusie", "OTWARTE" }, 20, font, 8, headerFontColor, headerColor),
                GetHeaderCell(new List<string> { "Ilość incydentów o statusie", "ZAWIESZONE" }, 20, font, 8, headerFontColor, headerColor),
                GetCell(new List<string> { globalTicketsCount.ToString() ?? "" }, 20, font, 8),
                GetCell(new List<string> { closedTicketsCount.ToString() ?? "" }, 20, font, 8),
                GetCell(new List<string> { openTicketsCount.ToString() ?? "" }, 20, font, 8),
                GetCell(new List<string> { holdTicketsCount.ToString() ?? "" }, 20, font, 8)
            };
            RenderTable(titles, document, 4, 80);

            document.Add(GetParagraph("", TextAlignment.LEFT, font, 9));
            document.Add(GetParagraph("", TextAlignment.LEFT, font, 9));
            document.Add(GetParagraph("Incydenty w jednostkach organizacyjnych ELRENO", TextAlignment.LEFT, font, 9));

            // Two-row table: first row holds a blank corner, one cell per unit key (split into
            // lines on spaces), "Inne" and a blank. The second row holds "Suma", per-unit counts,
            // the remainder and a blank. Each row has n + 3 cells for n units. With 20 columns and
            // widths 10.7 + 19×4.7 = 100, that lines up when the dictionary holds 17 units.
            var summaryORStructureDictioonaryHeader = new List<Cell>();
            summaryORStructureDictioonaryHeader.Add(GetCell([""], 10.7f, font, 6));

            var ouDictionary = await GetORStructureDictionary();

            int cumulativeTicketsCount = 0;
            foreach (var ou in ouDictionary)
            {
                summaryORStructureDictioonaryHeader.Add(GetCell(ou.Key.Split(" ").ToList(), 4.7f, font, 6));
            }
            summaryORStructureDictioonaryHeader.Add(GetCell(["Inne"], 4.7f, font, 6));
            summaryORStructureDictioonaryHeader.Add(GetCell([""], 4.7f, font, 6));

            summaryORStructureDictioonaryHeader.Add(GetHeaderCell(["Suma"], 10.7f, font, 8, headerFontColor, headerColor));

            // An incident counts for a unit when its ReporterOrganizationalStructureId is in that
            // unit's id list; incidents without the id match no unit.
            foreach (var ou in ouDictionary)
            {
                var ticketsCount = data.Where(x => x.ReporterOrganizationalStructureId.HasValue && ou.Value.Contains(x.ReporterOrganizationalStructureId.Value)).Count();
                summaryORStructureDictioonaryHeader.Add(GetCell([ticketsCount.ToString() ?? ""], 4.7f, font, 6));
                cumulativeTicketsCount += ticketsCount;
            }
            // "Inne" is the total minus the per-unit counts, e.g. 50 incidents with 42 assigned to
            // units gives 8.
            summaryORStructureDictioonaryHeader.Add(GetCell([(globalTicketsCount - cumulativeTicketsCount).ToString() ?? ""], 4.7f, font, 6));
            summaryORStructureDictioonaryHeader.Add(GetCell([""], 4.7f, font, 6));

            RenderTable(summaryORStructureDictioonaryHeader, document, 20, 100);

            document.Add(GetParagraph("", TextAlignment.LEFT, font, 9));
            document.Add(GetParagraph("", TextAlignment.LEFT, font, 9));
            document.Add(GetParagraph("Incydenty wg kategorii", TextAlignment.LEFT, font, 10));

            // One heading and table per distinct category found in the loaded data, in order of
            // first appearance.
            foreach (var category in data.Select(x => x.IncidentCategory).Distinct())
            {
                BuildReportCumulativeSummaryCategoryPart(data, category, ouDictionary, document);
            }

            // The footer is requested for page 1 only, even when the tables run onto further
            // pages.
            TryAddFooter(footerText, document.GetPdfDocument(), document, 1);
        }

        /// <summary>
        /// Renders one category table: a heading row (blank corner, unit keys, "Inne", "Suma")
        /// followed by one row for each of the four weights, in the order heavy, average, low, very
        /// light. Each row has n + 3 cells for n units, like the heading, and the table is drawn
        /// with 20 columns at the same widths as the unit summary.
        /// </summary>
        private void BuildReportCumulativeSummaryCategoryPart(
            List<ELRENOSecurityIncidentItem> data,
            string category,
            Dictionary<string, List<Guid>> ouDictionary,
            Document document)
        {
            document.Add(GetParagraph("", TextAlignment.LEFT, font, 9));
            document.Add(GetParagraph($"{category}", TextAlignment.LEFT, font, 9));

            var headers = new List<Cell>{ GetCell([""], 10.7f, font, 6) };

            foreach (var ou in ouDictionary)
            {
                headers.Add(GetHeaderCell(ou.Key.Split(" ").ToList(), 4.7f, font, 6, headerFontColor, headerColor));
            }
            headers.Add(GetHeaderCell(["Inne"], 4.7f, font, 6, headerFontColor, headerColor));
            headers.Add(GetHeaderCell(["Suma"], 4.7f, font, 6, headerFontColor, headerColor));

            BuildReportCumulativeSummaryCategoryWieghtPart(data, category, HeavyWeightValue, "Waga duża", ouDictionary, headers);
            BuildReportCumulativeSummaryCategoryWieghtPart(data, category, AverageWeightValue, "Waga średnia", ouDictionary, headers);
            BuildReportCumulativeSummaryCategoryWieghtPart(data, category, LowWeightValue, "Waga mała", ouDictionary, headers);
            BuildReportCumulativeSummaryCategoryWieghtPart(data, category, VeryLightWeightValue, "Waga b. mała", ouDictionary, headers);

            RenderTable(headers, document, 20, 100);
        }

        /// <summary>
        /// Appends one weight row to h: the weight label, then the count per unit for this category
        /// and weight, blank when zero. Next comes the remainder not assigned to any unit, blank
        /// unless positive, then the category-and-weight total in a grey header cell. Example:
        /// total 7, units 3 and 2 gives "Inne" 2 and "Suma" 7.
        /// </summary>
        private void BuildReportCumulativeSummaryCategoryWieghtPart(
            List<ELRENOSecurityIncidentItem> data,
            string category,
            string weightName,
            string weightHeader,
            Dictionary<string, List<Guid>> ouDictionary,
            List<Cell> h)
        {
            int cumulativeTicketsCountInParcticularORs = 0;

            var ticketsCount = data.Where(x => x.IncidentCategory == category && x.Weight == weightName).Count();

            h.Add(GetHeaderCell(new List<string> { weightHeader }, 10.7f, font, 8, headerFontColor, headerColor));

            foreach (var ou in ouDictionary)
            {
                var ticketsCount2 = data.Where(x => x.IncidentCategory == category && (x.ReporterOrganizationalStructureId.HasValue && ou.Value.Contains(x.ReporterOrganizationalStructureId.Value)) && x.Weight == weightName).Count();
                h.Add(GetCell([ticketsCount2 > 0 ? ticketsCount2.ToString() ?? "" : ""], 4.7f, font, 6));
                cumulativeTicketsCountInParcticularORs += ticketsCount2;
            }
            h.Add(GetCell([(ticketsCount - cumulativeTicketsCountInParcticularORs) > 0 ? (ticketsCount - cumulativeTicketsCountInParcticularORs).ToString() ?? "" : ""], 4.7f, font, 6));
            h.Add(GetHeaderCell([ticketsCount.ToString() ?? ""], 4.7f, font, 6, grayHeaderColor));
        }

        /// <summary>
        /// Picks the layout from ReportType: 3 is the location report, 4 the cumulative summary, 5
        /// the cumulative summary with listing. Any other value returns null. The date window and
        /// ORName are worked out for every type, though ORName is used only by type 3.
        /// </summary>
        public override async Task<byte[]?> GetReport()
        {
            byte[] report = null;
            var dateFrom = GetReportDateFrom(_params.TimeRange.Value);
            var dateTo = GetReportDateTo(_params.TimeRange.Value);
            var ORName = await GetOUParentDescription();

            if (_params.ReportType == 3)
                report = BuildReportForLocation(await GetReportData(dateFrom, dateTo, _params.OUIds), dateFrom, dateTo, ORName);
            else if (_params.ReportType == 4)
            {
                var data = await GetReportData(dateFrom, dateTo, _params.OUIds);
                report = await BuildReportCumulativeSummary(data, dateFrom, dateTo);
            }
            else if (_params.ReportType == 5)
            {
                var data = await GetReportData(dateFrom, dateTo, _params.OUIds);
                report = await BuildReportCumulativeDetailed(data, dateFrom, dateTo);
            }

            return report;
        }

        /// <summary>
        /// Loads incidents for the window and OU ids, restricted to the category ids stored as a
        /// JSON Guid array under a configuration key. A missing or empty value passes an empty list
        /// to the repository.
        /// </summary>
        private async Task<List<ELRENOSecurityIncidentItem>> GetReportData(DateTime dateFrom, DateTime dateTo, List<Guid> ouIds)
        {
            var categoryIdsRaw = await context.Configuration.GetValueByKey(ConfigurationKey.ELRENOSecurityIncidentCategoryIds);

            var categoryIds = !string.IsNullOrEmpty(categoryIdsRaw)
                ? JsonConvert.DeserializeObject<List<Guid>>(categoryIdsRaw)
                : new List<Guid>();
            return await context.IssueRepository.GetELRENOSecurityIncidentReportData(dateFrom, dateTo, categoryIds, ouIds);
        }

        /// <summary>
        /// File name for the same three ReportType values as GetReport; any other value gives an
        /// empty string.
        /// </summary>
        public override string GetReportFileName()
        {
            string filename = string.Empty;
            if (_params.ReportType == 3)
                filename = "Pelbefen_Incydenty_Bezpieczeństwa_Raport_Miesięczny_OR.pdf";
            else if (_params.ReportType == 4)
                filename = "Pelbefen_Incydenty_Bezpieczeństwa_Raport_Zbiorczy_Kwartalny.pdf";
            else if (_params.ReportType == 5)
                filename = "Pelbefen_Incydenty_Bezpieczeństwa_Raport_Zbiorczy_Miesięczny.pdf";

            return filename;
        }

        public override string GetReportFileContentType()
        {
            return "application/pdf";
        }

        /// <summary>
        /// Returns the description of the first id in OUIds that has no parent structure, checking
        /// ids in order with one repository call each. It returns an empty string when OUIds is
        /// null, empty or holds only child units. The result titles the location report.
        /// </summary>
        private async Task<string> GetOUParentDescription()
        {
            if (_params.OUIds == null || !_params.OUIds.Any())
                return string.Empty;

            foreach (var id in _params.OUIds)
            {
                var parentId = await context.OrganizationalStructuresRepository.GetOrganizationalStructureParentId(id);

                if (!parentId.HasValue)
                    return await context.OrganizationalStructuresRepository.GetOUDescription(id);
            }

            return string.Empty;
        }

    }
}
