/*
 * Builds a ticket report for a configured time range in one of three forms and queues it for
 * e-mail as an attachment. GetReport turns _params.TimeRange into a date window, reads category
 * GUID lists from configuration, loads matching ticket rows through the issue repository, and
 * passes them to the summary PDF, detailed PDF or Excel builder chosen by _params.ReportType.
 * GetReportFileName and GetReportFileContentType branch on the same ReportType values, so all
 * three must be changed together. SendReport queues either one mail to all recipients or one mail
 * per recipient for a file given by its id. The parameters object, set once in the constructor, is
 * the only state the methods share, and AddToQueueAsync stores it as JSON.
 */
#nullable disable
using ClosedXML.Excel;
using iText.IO.Font.Constants;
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
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Mailboxes;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    /// <summary>
    /// Report rule action whose behaviour is driven entirely by _params. The context, service
    /// provider and rule identifiers go to the base action, which supplies the date-window,
    /// paragraph, cell, table, footer and unit-dictionary helpers called below.
    /// </summary>
    public class ELRENOSendEnovaReportAction : ELRENOSendReportBaseAction
    {
        /// <summary>
        /// Resolved with GetService, which returns null instead of throwing when no logger is
        /// registered. Only DoActionWithResultAsync uses it.
        /// </summary>
        private readonly Microsoft.Extensions.Logging.ILogger<ELRENOSendEnovaReportAction> logger;

        /// <summary>
        /// Has a protected getter and a private setter, and only the constructor assigns it, so
        /// every method sees the same settings for the life of the action. The members read here
        /// are To, Subject, Contents, PreferSingleMailWithMultipleRecipients, TimeRange and
        /// ReportType.
        /// </summary>
        protected ELRENOSendEnovaReportActionParams _params { get; private set; }

        /// <summary>
        /// Stores the parameters and resolves the logger. Nothing is checked here: To is first read
        /// in SendReport and TimeRange in GetReport.
        /// </summary>
        public ELRENOSendEnovaReportAction(ELRENOSendEnovaReportActionParams _params, DAOContext context, IServiceProvider serviceProvider, Guid ruleActionId, Guid? ruleId) : base(context, serviceProvider, ruleActionId, ruleId)
        {
            this._params = _params;
            logger = serviceProvider.GetService<ILogger<ELRENOSendEnovaReportAction>>();
        }

        /// <summary>
        /// Queues mail that carries the attachment identified by reportFileId, sent through the
        /// mailbox mailboxId. Subject and body come straight from _params. The report is not built
        /// here, so the file behind reportFileId has to be produced and stored before this call.
        /// </summary>
        public override async Task SendReport(Guid reportFileId, Guid mailboxId)
        {
            NotificationQueueService _notificationService = new NotificationQueueService(context);
            // Splits To on both ';' and ',', drops empty pieces and removes exact duplicates with
            // a case-sensitive comparison that keeps surrounding spaces. Example: "a;b,,a" gives
            // ["a", "b"], while "a; a" gives ["a", " a"] because the space stays. To must not be
            // null, or Split throws.
            List<string> recipients = _params.To.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).Distinct().ToList();
            MailboxConfiguration mailbox = (await context.MailboxConfiguration.GetAsync(mailboxId)).Data.FirstOrDefault();
            // One MailParameters instance carries the shared subject, body and single attachment.
            // Only Recipients changes in the branches below.
            MailParameters mailParameters = new MailParameters()
            {
                MailboxConfigurationId = mailboxId,
                Title = _params.Subject,
                Message = _params.Contents,
                FileResourceIds = new List<Guid> { reportFileId }
            };
            // Chooses between one mail addressed to every recipient and a separate mail per
            // recipient. With an empty recipient list, the first branch still queues one mail with
            // no recipients, while the loop queues none.
            if (_params.PreferSingleMailWithMultipleRecipients)
            {
                mailParameters.Recipients = recipients;
                await _notificationService.EnqueueEmail(mailParameters);
            }
            else
            {
                // Each pass puts a one-element list on the same MailParameters object and awaits
                // the enqueue before the next swap. Example: recipients ["a", "b"] give two queued
                // mails with identical subject, body and attachment.
                foreach (string recipient in recipients)
                {
                    mailParameters.Recipients = new List<string>() { recipient };
                    await _notificationService.EnqueueEmail(mailParameters);
                }
            }
        }

        /// <summary>
        /// Runs the inherited DoActionAsync and reduces the outcome to a status string: "SUCCEED"
        /// when it completes, "NOT SUCCEED" when it throws. The exception is logged and not
        /// rethrown, so callers see only the string.
        /// </summary>
        public async override Task<string> DoActionWithResultAsync()
        {
            try
            {
                await DoActionAsync();
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "[ELRENOSendEnovaReportAction] occurred an error!");
                return "NOT SUCCEED";
            }
            return "SUCCEED";
        }

        /// <summary>
        /// Passes the serialized parameters, together with a true flag, to the inherited
        /// AddToQueueAsync overload.
        /// </summary>
        public async override Task AddToQueueAsync()
        {
            // The whole parameter object is stored as JSON, so every field of
            // ELRENOSendEnovaReportActionParams must survive a Newtonsoft round trip for the
            // queued run to behave like a direct one.
            await AddToQueueAsync(JsonConvert.SerializeObject(_params), true);
        }

        /// <summary>
        /// Builds the summary PDF: a title and period, two party lines, then four 4-column tables
        /// counting tickets as closed, open and on hold. The tables cover all tickets, each
        /// assignee, each organisational unit, and a single category row. Closed means ClosedDate
        /// is set; open means no ClosedDate and a status other than OnHold; on hold means status
        /// OnHold whether or not ClosedDate is set. The method is async only because the unit table
        /// awaits GetORStructureDictionary.
        /// </summary>
        private async Task<byte[]> BuidlSummaryReport(List<IssueDAORepository.ELRENOEnovaReportItem> data, DateTime dateFrom, DateTime dateTo)
        {
            // Everything is written into this memory stream. Its bytes are read only after
            // document.Close() has finished the PDF.
            using (MemoryStream ms = new MemoryStream())
            {
                PdfWriter pdfW = new PdfWriter(ms);
                PdfDocument pdfD = new PdfDocument(pdfW);
                // Paragraphs and tables are added to document, while the footer helper also
                // receives pdfD.
                Document document = new Document(pdfD);

                // Helvetica with CP1250 encoding, so the Polish letters in the fixed texts, such
                // as ł, ń and ą, can be encoded. This one font instance is reused for every
                // paragraph and cell.
                PdfFont font = PdfFontFactory.CreateFont(StandardFonts.HELVETICA, "CP1250");

                // Empty 8-point paragraphs act as vertical spacers; their number sets the size of
                // the gap.
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));

                // Title and period line. Both dates are printed as day.month.four-digit year using
                // the dd.MM.yyyy pattern.
                document.Add(GetParagraph("Zbiorczy raport z realizacji zleceń w systemie enova365", TextAlignment.CENTER, font, 14));
                document.Add(GetParagraph("okres od " + dateFrom.ToString("dd.MM.yyyy") + " do " + dateTo.ToString("dd.MM.yyyy"), TextAlignment.CENTER, font, 8));
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));

                // Fixed party lines; they are not taken from _params or configuration.
                document.Add(GetParagraph("Zamawiający: Instytucja Przykładowa", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("Wykonawca: Firma Serwisowa S.A.", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));

                // One header background colour, shared by the header cells of every table in this
                // report.
                DeviceRgb headerCellBackgroundColor = new DeviceRgb(255, 195, 66);

                document.Add(GetParagraph("Podsumowanie wg statusu zgłoszeń", TextAlignment.LEFT, font, 9));

                // Global counters, used by the status table and again by the category table.
                // Example: 10 rows, of which 6 have a ClosedDate, 3 have no ClosedDate and are not
                // OnHold, and 1 is OnHold and not closed, give 10 / 6 / 3 / 1. A row that has a
                // ClosedDate and status OnHold is counted as closed and as on hold, so the three
                // status columns need not add up to the total.
                int globalCount = data.Count();
                int globalClosedTicketsCount = data.Where(x => x.ClosedDate.HasValue).Count();
                int globalOpenTicketsCount = data.Where(x => !x.ClosedDate.HasValue && x.StatusSystemCode != SystemIssueStatusCode.OnHold).Count();
                int globalOnHoldTicketsCount = data.Where(x => x.StatusSystemCode == SystemIssueStatusCode.OnHold).Count();

                // Four header cells followed by four value cells. The counts become text through +
                // "".
                List<Cell> statusCells = new List<Cell>()
                {
                    GetHeaderCell(new List<string>() { "Suma wszystkich zgłoszeń" }, 25, font, 8, headerCellBackgroundColor),
                    GetHeaderCell(new List<string>() { "Zgłoszenia o statusie", "ROZWIĄZANE/ZAMKNIĘTE" }, 25, font, 8, headerCellBackgroundColor), GetHeaderCell(new List<string>() { "Zgłoszenia o statusie", "OTWARTE" }, 25, font, 8, headerCellBackgroundColor), GetHeaderCell(new List<string>() { "Zgłoszenia o statusie", "ZAWIESZONE" }, 25, font, 8, headerCellBackgroundColor),
                    GetCell(new List<string>() { globalCount + "" }, 25, font, 8), GetCell(new List<string>() { globalClosedTicketsCount + "" }, 25, font, 8), GetCell(new List<string>() { globalOpenTicketsCount + "" }, 25, font, 8), GetCell(new List<string>() { globalOnHoldTicketsCount + "" }, 25, font, 8),
                };
                // The column count of 4 matches the four header cells and the four values in each
                // row.
                RenderTable(statusCells, document, 4);
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("Podsumowanie wg konsultantów realizujących zgłoszenia", TextAlignment.LEFT, font, 9));


                // Header row for the per-assignee table; the loop below appends one four-cell row
                // per distinct assignee.
                List<Cell> assigneeCells = new List<Cell>()
                {
                    GetHeaderCell(new List<string>() { "Konsultant" }, 25, font, 8, headerCellBackgroundColor),
                    GetHeaderCell(new List<string>() { "Zgłoszenia o statusie", "ROZWIĄZANE/ZAMKNIĘTE" }, 25, font, 8, headerCellBackgroundColor), GetHeaderCell(new List<string>() { "Zgłoszenia o statusie", "OTWARTE" }, 25, font, 8, headerCellBackgroundColor), GetHeaderCell(new List<string>() { "Zgłoszenia o statusie", "ZAWIESZONE" }, 25, font, 8, headerCellBackgroundColor)
                };
                // Distinct assignee names, in order of first appearance in data. A null assignee
                // forms its own group and prints as an empty name, because null + "" is "". Each
                // group rescans the whole list three times, so the work grows with the number of
                // assignees times the number of rows.
                foreach (string person in data.Select(x => x.AssigneePerson).Distinct())
                {
                    int closedCount = data.Where(x => x.AssigneePerson == person && x.ClosedDate.HasValue).Count();
                    int openCount = data.Where(x => x.AssigneePerson == person && !x.ClosedDate.HasValue && x.StatusSystemCode != SystemIssueStatusCode.OnHold).Count();
                    // Same definitions as the global counters. The extra null check does not
                    // change the result, since a null status never equals OnHold.
                    int onHoldCount = data.Where(x => x.AssigneePerson == person && x.StatusSystemCode != null && x.StatusSystemCode == SystemIssueStatusCode.OnHold).Count();

                    assigneeCells.Add(GetCell(new List<string>() { person + "" }, 25, font, 8));
                    assigneeCells.Add(GetCell(new List<string>() { closedCount + "" }, 25, font, 8));
                    assigneeCells.Add(GetCell(new List<string>() { openCount + "" }, 25, font, 8));
                    assigneeCells.Add(GetCell(new List<string>() { onHoldCount + "" }, 25, font, 8));
                }
                RenderTable(assigneeCells, document, 4);
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("Podsumowanie wg lokalizacji zgłoszeń", TextAlignment.LEFT, font, 9));

                // Header row for the per-unit table. Its data rows come from the unit dictionary
                // below, not from the ticket rows.
                List<Cell> locationCells = new List<Cell>()
                {
                    GetHeaderCell(new List<string>() { "Oddział" }, 25, font, 8, headerCellBackgroundColor),
                    GetHeaderCell(new List<string>() { "Zgłoszenia o statusie", "ROZWIĄZANE/ZAMKNIĘTE" }, 25, font, 8, headerCellBackgroundColor), GetHeaderCell(new List<string>() { "Zgłoszenia o statusie", "OTWARTE" }, 25, font, 8, headerCellBackgroundColor), GetHeaderCell(new List<string>() { "Zgłoszenia o statusie", "ZAWIESZONE" }, 25, font, 8, headerCellBackgroundColor)
                };

                // Keys become row labels, and each value lists the structure ids that belong to
                // that row. Rows follow the dictionary's enumeration order, and a unit with no
                // matching tickets still gets a row of zeros.
                Dictionary<string, List<Guid>> dictionary = await GetORStructureDictionary();

                foreach (KeyValuePair<string, List<Guid>> ou in dictionary)
                {
                    // A ticket counts for a row when its OrganizationaStructureId is in that row's
                    // id list. Tickets without an id count in no row, and a ticket whose id is in
                    // several lists counts in each of them. Example: a list {u1, u2} with one
                    // closed ticket in u1 and one open ticket in u2 gives 1 / 1 / 0.
                    int closedCount = data.Where(x => x.OrganizationaStructureId.HasValue && ou.Value.Contains(x.OrganizationaStructureId.Value) && x.ClosedDate.HasValue).Count();
                    int openCount = data.Where(x => x.OrganizationaStructureId.HasValue && ou.Value.Contains(x.OrganizationaStructureId.Value) && !x.ClosedDate.HasValue && x.StatusSystemCode != SystemIssueStatusCode.OnHold).Count();
                    int onHoldCount = data.Where(x => x.OrganizationaStructureId.HasValue && ou.Value.Contains(x.OrganizationaStructureId.Value) && x.StatusSystemCode != null && x.StatusSystemCode == SystemIssueStatusCode.OnHold).Count();

                    locationCells.Add(GetCell(new List<string>() { ou.Key + "" }, 25, font, 8));
                    locationCells.Add(GetCell(new List<string>() { closedCount + "" }, 25, font, 8));
                    locationCells.Add(GetCell(new List<string>() { openCount + "" }, 25, font, 8));
                    locationCells.Add(GetCell(new List<string>() { onHoldCount + "" }, 25, font, 8));
                }

                RenderTable(locationCells, document, 4);
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("Podsumowanie wg obszaru którego dotyczy zgłoszenie", TextAlignment.LEFT, font, 9));

                // The category table has a single row labelled "-" that repeats the global closed,
                // open and on-hold counts. No split by category is computed.
                List<Cell> objectCells = new List<Cell>()
                {
                    GetHeaderCell(new List<string>() { "Kategoria" }, 25, font, 8, headerCellBackgroundColor),
                    GetHeaderCell(new List<string>() { "Zgłoszenia o statusie", "ROZWIĄZANE/ZAMKNIĘTE" }, 25, font, 8, headerCellBackgroundColor), GetHeaderCell(new List<string>() { "Zgłoszenia o statusie", "OTWARTE" }, 25, font, 8, headerCellBackgroundColor), GetHeaderCell(new List<string>() { "Zgłoszenia o statusie", "ZAWIESZONE" }, 25, font, 8, headerCellBackgroundColor),
                    GetCell(new List<string>() { "-" }, 25, font, 8), GetCell(new List<string>() { globalClosedTicketsCount + "" }, 25, font, 8), GetCell(new List<string>() { globalOpenTicketsCount + "" }, 25, font, 8), GetCell(new List<string>() { globalOnHoldTicketsCount + "" }, 25, font, 8),
                };
                RenderTable(objectCells, document, 4);

                // The footer shows the day the report was generated, taken from the local clock,
                // not the report window.
                string footerText = "Raport wygenerowany automatycznie z ServiceDesk PELBEFEN w dniu " + DateTime.Now.ToString("dd.MM.yyyy");
                // Has to run before document.Close(), since the layout document cannot be changed
                // after it is closed.
                TryAddFooter(footerText, pdfD, document, startPage: 1);
                // Close writes the finished PDF into ms. MemoryStream.ToArray still returns the
                // bytes after the stream is closed, so reading them afterwards works.
                document.Close();

                return ms.ToArray();
            }
        }

        /// <summary>
        /// Builds the detailed PDF in three parts. A portrait cover holds the title, the ordering
        /// party and one status table covering both lists. A landscape section then lists incidents
        /// and another lists requests, each followed by a legend and dotted lines for remarks. The
        /// two lists are combined only in the cover counts.
        /// </summary>
        private byte[] BuildDetailedReport(List<IssueDAORepository.ELRENOEnovaReportItem> incidentData, List<IssueDAORepository.ELRENOEnovaReportItem> requestData, DateTime dateFrom, DateTime dateTo)
        {
            // Row counter shared by the two tables; it is reset to 1 before each loop.
            int idx;

            using (MemoryStream ms = new MemoryStream())
            {
                PdfWriter pdfW = new PdfWriter(ms);
                PdfDocument pdfD = new PdfDocument(pdfW);
                Document document = new Document(pdfD);

                // Same CP1250 Helvetica as the summary report, so the Polish texts render the same
                // way in both.
                PdfFont font = PdfFontFactory.CreateFont(StandardFonts.HELVETICA, "CP1250");

                // Built once and used by both footer calls, so every footer shows the same day.
                string footerText = "Raport wygenerowany automatycznie z ServiceDesk PELBEFEN w dniu " + DateTime.Now.ToString("dd.MM.yyyy");

                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("Raport z realizacji usługi administrowania, konserwacji", TextAlignment.CENTER, font, 14));
                document.Add(GetParagraph("i konsultacji w systemie enova365", TextAlignment.CENTER, font, 14));
                document.Add(GetParagraph("okres od " + dateFrom.ToString("dd.MM.yyyy") + " do " + dateTo.ToString("dd.MM.yyyy"), TextAlignment.CENTER, font, 8));
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                // Fixed ordering-party block; these lines do not come from _params or
                // configuration.
                document.Add(GetParagraph("Zamawiający", TextAlignment.LEFT, font, 9));
                document.Add(GetParagraph("Instytucja Przykładowa", TextAlignment.LEFT, font, 9));
                document.Add(GetParagraph("ul. Testowa 1, 00-001 Miasto", TextAlignment.LEFT, font, 9));
                document.Add(GetParagraph("NIP 000-00-00-000", TextAlignment.LEFT, font, 9));
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph("", TextAlignment.LEFT, font, 8));

                DeviceRgb headerCellBackgroundColor = new DeviceRgb(255, 195, 66);

                document.Add(GetParagraph("Podsumowanie", TextAlignment.LEFT, font, 9));

                // Cover counters over both lists. The total is the incident count plus the request
                // count, and closed and open are summed from each list by the same rules as the
                // summary report. Example: 4 incidents (3 closed, 1 open) and 3 requests (1
                // closed, 1 open, 1 on hold without a ClosedDate) give 7 / 4 / 2 / 1.
                int incidentGlobalCount = incidentData.Count();
                int requestGlobalCount = requestData.Count();
                int globalClosedTicketsCount = requestData.Where(x => x.ClosedDate.HasValue).Count() + incidentData.Where(x => x.ClosedDate.HasValue).Count();
                int globalOpenTicketsCount = incidentData.Where(x => !x.ClosedDate.HasValue && x.StatusSystemCode != SystemIssueStatusCode.OnHold).Count() + requestData.Where(x => !x.ClosedDate.HasValue && x.StatusSystemCode != SystemIssueStatusCode.OnHold).Count();
                // On-hold counts are kept separately per list and summed only in the cell. As in
                // the summary report, they include rows that also have a ClosedDate.
                int incidentOnHoldTicketsCount = incidentData.Where(x => x.StatusSystemCode != null && x.StatusSystemCode == SystemIssueStatusCode.OnHold).Count();
                int requestOnHoldTicketsCount = requestData.Where(x => x.StatusSystemCode != null && x.StatusSystemCode == SystemIssueStatusCode.OnHold).Count();

                // The totals are added inside the cells. In incidentGlobalCount +
                // requestGlobalCount + "", the two ints are added before the string is appended
                // because + is evaluated left to right, so 4 and 3 print as 7, not 43.
                List<Cell> statusCells = new List<Cell>()
                {
                    GetHeaderCell(new List<string>() { "Suma wszystkich zgłoszeń" }, 25, font, 8, headerCellBackgroundColor),
                    GetHeaderCell(new List<string>() { "Zgłoszenia o statusie", "ROZWIĄZANE/ZAMKNIĘTE" }, 25, font, 8, headerCellBackgroundColor), GetHeaderCell(new List<string>() { "Zgłoszenia o statusie", "OTWARTE" }, 25, font, 8, headerCellBackgroundColor), GetHeaderCell(new List<string>() { "Zgłoszenia o statusie", "ZAWIESZONE" }, 25, font, 8, headerCellBackgroundColor),
                    GetCell(new List<string>() { incidentGlobalCount + requestGlobalCount + "" }, 25, font, 8), GetCell(new List<string>() { globalClosedTicketsCount + "" }, 25, font, 8), GetCell(new List<string>() { globalOpenTicketsCount + "" }, 25, font, 8), GetCell(new List<string>() { incidentOnHoldTicketsCount+requestOnHoldTicketsCount + "" }, 25, font, 8),
                };
                RenderTable(statusCells, document, 4);


                // First footer call, made while the document holds only the cover content. A
                // second call with startPage 2 follows once the landscape pages exist.
                TryAddFooter(footerText, pdfD, document, startPage: 1);
                // create page for incidents
                pdfD.AddNewPage(PageSize.A4.Rotate());
                pdfD.SetDefaultPageSize(PageSize.A4.Rotate());
                // The break ends the cover content, so the incident heading starts on a fresh page
                // instead of below the status table.
                document.Add(new AreaBreak(iText.Layout.Properties.AreaBreakType.NEXT_PAGE));
                // Section heading that uses the same day.month.year window as the cover.
                document.Add(GetParagraph("Wykonano następujące prace polegające na usuwaniu błędów/awarii zgłoszonych przez ELRENO od " + dateFrom.ToString("dd.MM.yyyy") + " do " + dateTo.ToString("dd.MM.yyyy"), TextAlignment.LEFT, font, 10));

                // Twelve header cells for a 12-column table. Each body cell in the loop reuses the
                // width of its header (2, 10, 10, 5, 10, 10, 4, 4, 10, 5, 20, 15), so headers and
                // data line up column by column.
                List<Cell> incidentCells = new List<Cell>()
                {
                    GetHeaderCell(new List<string>() { "Lp." }, 2, font, 8, headerCellBackgroundColor), GetHeaderCell(new List<string>() { "Nr zgłoszenia" }, 10, font, 8, headerCellBackgroundColor),
                    GetHeaderCell(new List<string>() { "Data zgłoszenia" }, 10, font, 8, headerCellBackgroundColor), GetHeaderCell(new List<string>() { "Priorytet" }, 5, font, 8, headerCellBackgroundColor),
                    GetHeaderCell(new List<string>() { "Data podjęcia" }, 10, font, 8, headerCellBackgroundColor), GetHeaderCell(new List<string>() { "Data rozwiązania" }, 10, font, 8, headerCellBackgroundColor),
                    GetHeaderCell(new List<string>() { "Tr" }, 4, font, 8, headerCellBackgroundColor), GetHeaderCell(new List<string>() { "Tz" }, 4, font, 8, headerCellBackgroundColor),
                    GetHeaderCell(new List<string>() { "Konsultant" }, 10, font, 8, headerCellBackgroundColor), GetHeaderCell(new List<string>() { "Kategoria" }, 5, font, 8, headerCellBackgroundColor),
                    GetHeaderCell(new List<string>() { "Opis zaproponowanego rozwiązania" }, 20, font, 8, headerCellBackgroundColor), GetHeaderCell(new List<string>() { "Uwagi" }, 15, font, 8, headerCellBackgroundColor)
                };
                // Lp. numbering starts at 1 and follows the order of incidentData as the
                // repository returned it.
                idx = 1;
                foreach (IssueDAORepository.ELRENOEnovaReportItem item in incidentData)
                {
                    incidentCells.Add(GetCell(new List<string>() { idx + "" }, 2, font, 8));
                    incidentCells.Add(GetCell(new List<string>() { item.Number + "" }, 10, font, 8));
                    // Null dates print as empty cells, and other dates as yyyy-MM-dd HH:mm:ss. The
                    // trailing + "" binds only to the formatted branch and adds nothing.
                    incidentCells.Add(GetCell(new List<string>() { item.CreatedDate == null ? "" : item.CreatedDate.Value.ToString("yyyy-MM-dd HH:mm:ss") + "" }, 10, font, 8));
                    incidentCells.Add(GetCell(new List<string>() { item.PriorityName + "" }, 5, font, 8));
                    incidentCells.Add(GetCell(new List<string>() { item.ReceiptDate == null ? "" : item.ReceiptDate.Value.ToString("yyyy-MM-dd HH:mm:ss") + "" }, 10, font, 8));
                    incidentCells.Add(GetCell(new List<string>() { item.ClosedDate == null ? "" : item.ClosedDate.Value.ToString("yyyy-MM-dd HH:mm:ss") + "" }, 10, font, 8));
                    // Tr and Tz are formatted with two decimals in the current culture, so 12.5
                    // becomes "12.50", or "12,50" under a comma-decimal culture. A null value
                    // formats to an empty string.
                    incidentCells.Add(GetCell(new List<string>() { string.Format("{0:0.00}", item.Tr) }, 4, font, 8));
                    incidentCells.Add(GetCell(new List<string>() { string.Format("{0:0.00}", item.Tz) }, 4, font, 8));
                    incidentCells.Add(GetCell(new List<string>() { item.AssigneePerson + "" }, 10, font, 8));
                    // The category and remarks cells are written empty, which keeps each row at
                    // twelve cells.
                    incidentCells.Add(GetCell(new List<string>() { "" }, 5, font, 8));
                    incidentCells.Add(GetCell(new List<string>() { item.LastComment + "" }, 20, font, 8));
                    incidentCells.Add(GetCell(new List<string>() { "" }, 15, font, 8));

                    idx++;
                }
                // The value 12 has to match the number of cells added per row; otherwise every
                // following value would land in the wrong column.
                RenderTable(incidentCells, document, 12);

                // The legend explains Tr and Tz as exceeded reaction and completion times in
                // minutes. The dotted lines below leave room for remarks.
                document.Add(GetParagraph("Legenda: Tr - przekroczono czas (w minutach) przeznaczony na reakcję     Tz - przekroczono czas (w minutach) przeznaczony na realizację zgłoszenia", TextAlignment.LEFT, font, 6));
                document.Add(GetParagraph("Uwagi:", TextAlignment.LEFT, font, 6));
                document.Add(GetParagraph(".................................................................................................................................................................................................................", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph(".................................................................................................................................................................................................................", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph(".................................................................................................................................................................................................................", TextAlignment.LEFT, font, 8));
                // create page for service requests
                pdfD.AddNewPage(PageSize.A4.Rotate());
                // Same landscape setup as for incidents, repeated so the request section starts on
                // its own page.
                pdfD.SetDefaultPageSize(PageSize.A4.Rotate());
                document.Add(new AreaBreak(iText.Layout.Properties.AreaBreakType.NEXT_PAGE));
                document.Add(GetParagraph("Zrealizowano następujące konsultacje zgłoszone przez ELRENO od " + dateFrom.ToString("dd.MM.yyyy") + " do " + dateTo.ToString("dd.MM.yyyy"), TextAlignment.LEFT, font, 10));

                // Same twelve widths as the incident table, with the Tr/Tz pair replaced by Tk and
                // an empty header.
                List<Cell> requestCells = new List<Cell>()
                {
                    GetHeaderCell(new List<string>() { "Lp." }, 2, font, 8, headerCellBackgroundColor), GetHeaderCell(new List<string>() { "Nr zgłoszenia" }, 10, font, 8, headerCellBackgroundColor),
                    GetHeaderCell(new List<string>() { "Data zgłoszenia" }, 10, font, 8, headerCellBackgroundColor), GetHeaderCell(new List<string>() { "Priorytet" }, 5, font, 8, headerCellBackgroundColor),
                    GetHeaderCell(new List<string>() { "Data podjęcia" }, 10, font, 8, headerCellBackgroundColor), GetHeaderCell(new List<string>() { "Data rozwiązania" }, 10, font, 8, headerCellBackgroundColor),
                    GetHeaderCell(new List<string>() { "Tk" }, 4, font, 8, headerCellBackgroundColor), GetHeaderCell(new List<string>() { "" }, 4, font, 8, headerCellBackgroundColor),
                    GetHeaderCell(new List<string>() { "Konsultant" }, 10, font, 8, headerCellBackgroundColor), GetHeaderCell(new List<string>() { "Kategoria" }, 5, font, 8, headerCellBackgroundColor),
                    GetHeaderCell(new List<string>() { "Opis zaproponowanego rozwiązania" }, 20, font, 8, headerCellBackgroundColor), GetHeaderCell(new List<string>() { "Uwagi" }, 15, font, 8, headerCellBackgroundColor)
                };
                idx = 1;
                foreach (IssueDAORepository.ELRENOEnovaReportItem item in requestData)
                {
                    requestCells.Add(GetCell(new List<string>() { idx + "" }, 2, font, 8));
                    requestCells.Add(GetCell(new List<string>() { item.Number + "" }, 10, font, 8));
                    requestCells.Add(GetCell(new List<string>() { item.CreatedDate == null ? "" : item.CreatedDate.Value.ToString("yyyy-MM-dd HH:mm:ss") + "" }, 10, font, 8));
                    // Requests print "-" for priority and for the column beside Tk. Tk uses the
                    // same culture-dependent two-decimal format as Tr and Tz.
                    requestCells.Add(GetCell(new List<string>() { "-" }, 5, font, 8));
                    requestCells.Add(GetCell(new List<string>() { item.ReceiptDate == null ? "" : item.ReceiptDate.Value.ToString("yyyy-MM-dd HH:mm:ss") + "" }, 10, font, 8));
                    requestCells.Add(GetCell(new List<string>() { item.ClosedDate == null ? "" : item.ClosedDate.Value.ToString("yyyy-MM-dd HH:mm:ss") + "" }, 10, font, 8));
                    requestCells.Add(GetCell(new List<string>() { string.Format("{0:0.00}", item.Tk) }, 4, font, 8));
                    requestCells.Add(GetCell(new List<string>() { "-" }, 4, font, 8));
                    requestCells.Add(GetCell(new List<string>() { item.AssigneePerson + "" }, 10, font, 8));
                    requestCells.Add(GetCell(new List<string>() { "" }, 5, font, 8));
                    requestCells.Add(GetCell(new List<string>() { item.LastComment + "" }, 20, font, 8));
                    requestCells.Add(GetCell(new List<string>() { "" }, 15, font, 8));

                    idx++;
                }

                // Again 12 columns, matching the twelve cells added for each request.
                RenderTable(requestCells, document, 12);

                document.Add(GetParagraph("Legenda: Tk - przekroczono czas (w minutach) przeznaczony na realizację konsultacji", TextAlignment.LEFT, font, 6));
                document.Add(GetParagraph("Uwagi:", TextAlignment.LEFT, font, 6));
                document.Add(GetParagraph(".................................................................................................................................................................................................................", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph(".................................................................................................................................................................................................................", TextAlignment.LEFT, font, 8));
                document.Add(GetParagraph(".................................................................................................................................................................................................................", TextAlignment.LEFT, font, 8));
               
                // Second footer call, starting at page 2, made after all landscape content has
                // been added. It has to come before document.Close().
                TryAddFooter(footerText, pdfD, document, startPage: 2);

                document.Close();
                // The bytes are taken after Close, as in the summary report.
                return ms.ToArray();
            }

        }

        /// <summary>
        /// Writes the same incident and request rows as the detailed PDF into a workbook with two
        /// sheets: incidents on the first, requests on the second. Only the first eight PDF columns
        /// are kept, so there is no assignee, category, comment or remarks column. No date window,
        /// cover or totals are written.
        /// </summary>
        private byte[] BuildDetailedExcelReport(List<IssueDAORepository.ELRENOEnovaReportItem> incidentData, List<IssueDAORepository.ELRENOEnovaReportItem> requestData)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // The workbook is disposed when this block ends, after SaveAs has copied its
                // contents into ms.
                using (var workbook = new XLWorkbook())
                {

                    // The sheet names are fixed; sheet order, not name, is what separates
                    // incidents from requests.
                    IXLWorksheet incidentSheet = workbook.Worksheets.Add("Arkusz1");
                    IXLWorksheet requestSheet = workbook.Worksheets.Add("Arkusz2");

                    incidentSheet.Column("B").Width = 5;
                    incidentSheet.Column("C").Width = 25;
                    incidentSheet.Column("D").Width = 20;
                    incidentSheet.Column("E").Width = 10;
                    incidentSheet.Column("F").Width = 20;
                    incidentSheet.Column("G").Width = 20;
                    incidentSheet.Column("H").Width = 10;
                    incidentSheet.Column("I").Width = 10;

                    requestSheet.Column("B").Width = 5;
                    requestSheet.Column("C").Width = 25;
                    requestSheet.Column("D").Width = 20;
                    requestSheet.Column("E").Width = 10;
                    requestSheet.Column("F").Width = 20;
                    requestSheet.Column("G").Width = 20;
                    requestSheet.Column("H").Width = 10;

                    // Row 1 holds the headers; data rows start at row 2.
                    SetExcelWorkSheetHeaderCell(incidentSheet, "B1", "Lp.");
                    SetExcelWorkSheetHeaderCell(incidentSheet, "C1", "Nr zgłoszenia");
                    SetExcelWorkSheetHeaderCell(incidentSheet, "D1", "Data zgłoszenia");
                    SetExcelWorkSheetHeaderCell(incidentSheet, "E1", "Priorytet");
                    SetExcelWorkSheetHeaderCell(incidentSheet, "F1", "Data podjęcia");
                    SetExcelWorkSheetHeaderCell(incidentSheet, "G1", "Data rozwiązania");
                    SetExcelWorkSheetHeaderCell(incidentSheet, "H1", "Tr");
                    SetExcelWorkSheetHeaderCell(incidentSheet, "I1", "Tz");

                    SetExcelWorkSheetHeaderCell(requestSheet, "B1", "Lp.");
                    SetExcelWorkSheetHeaderCell(requestSheet, "C1", "Nr zgłoszenia");
                    SetExcelWorkSheetHeaderCell(requestSheet, "D1", "Data zgłoszenia");
                    SetExcelWorkSheetHeaderCell(requestSheet, "E1", "Priorytet");
                    SetExcelWorkSheetHeaderCell(requestSheet, "F1", "Data podjęcia");
                    SetExcelWorkSheetHeaderCell(requestSheet, "G1", "Data rozwiązania");
                    SetExcelWorkSheetHeaderCell(requestSheet, "H1", "Tk");

                    // idx is both the sheet row and the source of Lp.: row 2 gets Lp. 1, row 3
                    // gets Lp. 2, and so on.
                    int idx = 2;
                    foreach (IssueDAORepository.ELRENOEnovaReportItem item in incidentData)
                    {
                        // (idx - 1) is an int and is stored as a number. The dates and the Tr/Tz
                        // values are passed as formatted strings and stored as text, so the sheet
                        // treats them as text, not numbers.
                        SetExcelWorkSheetCell(incidentSheet, "B" + idx + "", (idx - 1));
                        SetExcelWorkSheetCell(incidentSheet, "C" + idx + "", item.Number);
                        SetExcelWorkSheetCell(incidentSheet, "D" + idx + "", item.CreatedDate == null ? "" : item.CreatedDate.Value.ToString("yyyy-MM-dd HH:mm:ss") + "");
                        SetExcelWorkSheetCell(incidentSheet, "E" + idx + "", item.PriorityName);
                        SetExcelWorkSheetCell(incidentSheet, "F" + idx + "", item.ReceiptDate == null ? "" : item.ReceiptDate.Value.ToString("yyyy-MM-dd HH:mm:ss") + "");
                        SetExcelWorkSheetCell(incidentSheet, "G" + idx + "", item.ClosedDate == null ? "" : item.ClosedDate.Value.ToString("yyyy-MM-dd HH:mm:ss") + "");
                        // Tr and Tz use the same culture-dependent two-decimal text as the PDF.
                        SetExcelWorkSheetCell(incidentSheet, "H" + idx + "", string.Format("{0:0.00}", item.Tr));
                        SetExcelWorkSheetCell(incidentSheet, "I" + idx + "", string.Format("{0:0.00}", item.Tz));

                        idx++;
                    }

                    // The row counter restarts at 2 for the request sheet.
                    idx = 2;
                    foreach (IssueDAORepository.ELRENOEnovaReportItem item in requestData)
                    {
                        SetExcelWorkSheetCell(requestSheet, "B" + idx + "", (idx - 1));
                        SetExcelWorkSheetCell(requestSheet, "C" + idx + "", item.Number);
                        SetExcelWorkSheetCell(requestSheet, "D" + idx + "", item.CreatedDate == null ? "" : item.CreatedDate.Value.ToString("yyyy-MM-dd HH:mm:ss") + "");
                        // Priority is written as "-" for every request, as in the PDF.
                        SetExcelWorkSheetCell(requestSheet, "E" + idx + "", "-");
                        SetExcelWorkSheetCell(requestSheet, "F" + idx + "", item.ReceiptDate == null ? "" : item.ReceiptDate.Value.ToString("yyyy-MM-dd HH:mm:ss") + "");
                        SetExcelWorkSheetCell(requestSheet, "G" + idx + "", item.ClosedDate == null ? "" : item.ClosedDate.Value.ToString("yyyy-MM-dd HH:mm:ss") + "");
                        SetExcelWorkSheetCell(requestSheet, "H" + idx + "", string.Format("{0:0.00}", item.Tk));

                        idx++;
                    }

                    // SaveAs writes the complete .xlsx package into ms before its bytes are copied
                    // out.
                    workbook.SaveAs(ms);
                    ms.Position = 0;
                    return ms.ToArray();
                }

            }
        }

        /// <summary>
        /// Writes a header value in bold, centred horizontally and vertically, with a thin border.
        /// Each property is set through a new worksheet.Cell(cellAddress) lookup, which returns the
        /// same cell each time.
        /// </summary>
        private void SetExcelWorkSheetHeaderCell(IXLWorksheet worksheet, string cellAddress, string v)
        {
            worksheet.Cell(cellAddress).Value = v;
            worksheet.Cell(cellAddress).Style.Font.Bold = true;
            worksheet.Cell(cellAddress).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
            worksheet.Cell(cellAddress).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;

            worksheet.Cell(cellAddress).Style.Border.InsideBorder = XLBorderStyleValues.Thin;
            worksheet.Cell(cellAddress).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
        }

        /// <summary>
        /// Same styling as the header cell, but not bold. XLCellValue takes the int and string
        /// values the callers pass through implicit conversion.
        /// </summary>
        private void SetExcelWorkSheetCell(IXLWorksheet worksheet, string cellAddress, XLCellValue v)
        {
            worksheet.Cell(cellAddress).Value = v;
            worksheet.Cell(cellAddress).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
            worksheet.Cell(cellAddress).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;

            worksheet.Cell(cellAddress).Style.Border.InsideBorder = XLBorderStyleValues.Thin;
            worksheet.Cell(cellAddress).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
        }

        /// <summary>
        /// Turns _params.TimeRange into a dateFrom/dateTo window with the inherited helpers and
        /// builds the file for ReportType 0 (summary PDF), 1 (detailed PDF) or 2 (Excel). TimeRange
        /// must have a value, since .Value on an empty nullable throws. Any other ReportType builds
        /// nothing and returns null.
        /// </summary>
        public async override Task<byte[]> GetReport()
        {
            DateTime dateFrom = GetReportDateFrom(_params.TimeRange.Value);
            DateTime dateTo = GetReportDateTo(_params.TimeRange.Value);

            byte[] resultFileData = null;
            // Type 0 loads one combined list. Types 1 and 2 load incidents and requests separately
            // so they can go into separate tables or sheets.
            if (_params.ReportType == 0)
            {
                List<IssueDAORepository.ELRENOEnovaReportItem> data = await GetReportAllData(dateFrom, dateTo);
                resultFileData = await BuidlSummaryReport(data, dateFrom, dateTo);
            }
            else if (_params.ReportType == 1)
            {
                List<IssueDAORepository.ELRENOEnovaReportItem> reportIncidentData = await GetReportIncidentData(dateFrom, dateTo);
                List<IssueDAORepository.ELRENOEnovaReportItem> reportRequestData = await GetReportRequestData(dateFrom, dateTo);
                resultFileData = BuildDetailedReport(reportIncidentData, reportRequestData, dateFrom, dateTo);
            }
            else if (_params.ReportType == 2)
            {
                List<IssueDAORepository.ELRENOEnovaReportItem> reportIncidentData = await GetReportIncidentData(dateFrom, dateTo);
                List<IssueDAORepository.ELRENOEnovaReportItem> reportRequestData = await GetReportRequestData(dateFrom, dateTo);
                resultFileData = BuildDetailedExcelReport(reportIncidentData, reportRequestData);
            }

            return resultFileData;
        }

        /// <summary>
        /// The single point where all three loaders reach the repository; the window and category
        /// list are passed through unchanged.
        /// </summary>
        private async Task<List<IssueDAORepository.ELRENOEnovaReportItem>> GetReportData(DateTime dateFrom, DateTime dateTo, List<Guid> categoryIds)
        {
            List<IssueDAORepository.ELRENOEnovaReportItem> data = await context.IssueRepository.GetELRENOEvenovaReportData(dateFrom, dateTo, categoryIds);
            return data;
        }

        /// <summary>
        /// Reads both configured category lists, each stored as a JSON array of GUIDs, and queries
        /// them in one call. An empty or null setting adds no ids, and malformed JSON makes
        /// DeserializeObject throw out of this method. An id present in both settings appears twice
        /// in the combined list.
        /// </summary>
        private async Task<List<IssueDAORepository.ELRENOEnovaReportItem>> GetReportAllData(DateTime dateFrom, DateTime dateTo)
        {
            string categoryIdsArr = await context.Configuration.GetValueByKey(ConfigurationKey.ELRENOEnovaIncidentCategoryIds);
            List<Guid> incidentCategoryIds = !string.IsNullOrEmpty(categoryIdsArr) ? JsonConvert.DeserializeObject<List<Guid>>(categoryIdsArr) : new List<Guid>();
            categoryIdsArr = await context.Configuration.GetValueByKey(ConfigurationKey.ELRENOEnovaRequestCategoryIds);
            List<Guid> requestCategoryIds = !string.IsNullOrEmpty(categoryIdsArr) ? JsonConvert.DeserializeObject<List<Guid>>(categoryIdsArr) : new List<Guid>();

            List<Guid> categoryIds = new List<Guid>();
            categoryIds.AddRange(incidentCategoryIds);
            categoryIds.AddRange(requestCategoryIds);

            List<IssueDAORepository.ELRENOEnovaReportItem> data = await GetReportData(dateFrom, dateTo, categoryIds);
            return data;
        }

        /// <summary>
        /// Same parsing as GetReportAllData, but reads only the incident category setting.
        /// </summary>
        private async Task<List<IssueDAORepository.ELRENOEnovaReportItem>> GetReportIncidentData(DateTime dateFrom, DateTime dateTo)
        {
            string categoryIdsArr = await context.Configuration.GetValueByKey(ConfigurationKey.ELRENOEnovaIncidentCategoryIds);
            List<Guid> categoryIds = !string.IsNullOrEmpty(categoryIdsArr) ? JsonConvert.DeserializeObject<List<Guid>>(categoryIdsArr) : new List<Guid>();
            List<IssueDAORepository.ELRENOEnovaReportItem> data = await GetReportData(dateFrom, dateTo, categoryIds);
            return data;
        }
        /// <summary>
        /// Mirror of GetReportIncidentData for the request category setting. The two lists are
        /// loaded by separate repository calls.
        /// </summary>
        private async Task<List<IssueDAORepository.ELRENOEnovaReportItem>> GetReportRequestData(DateTime dateFrom, DateTime dateTo)
        {
            string categoryIdsArr = await context.Configuration.GetValueByKey(ConfigurationKey.ELRENOEnovaRequestCategoryIds);
            List<Guid> categoryIds = !string.IsNullOrEmpty(categoryIdsArr) ? JsonConvert.DeserializeObject<List<Guid>>(categoryIdsArr) : new List<Guid>();
            List<IssueDAORepository.ELRENOEnovaReportItem> data = await GetReportData(dateFrom, dateTo, categoryIds);
            return data;
        }


        /// <summary>
        /// Names have to match what GetReport builds for the same ReportType. Types 1 and 2 share a
        /// base name and differ only in extension, and any other type yields an empty name.
        /// </summary>
        public override string GetReportFileName()
        {
            string fileName = string.Empty;
            if (_params.ReportType == 0)
            {
                fileName = "Pelbefen_Envova_Raport_Podsumowanie.pdf";
            }
            else if (_params.ReportType == 1)
            {
                fileName = "Pelbefen_Envova_Raport_Szczegółowy.pdf";
            }
            else if (_params.ReportType == 2)
            {
                fileName = "Pelbefen_Envova_Raport_Szczegółowy.xlsx";
            }
            return fileName;
        }

        /// <summary>
        /// Excel output (type 2) is labelled with the generic binary content type. Every other
        /// value, including unknown types that produce no file, reports application/pdf.
        /// </summary>
        public override string GetReportFileContentType()
        {
            if (_params.ReportType == 2)
                return "application/octet-stream";

            return "application/pdf";
        }
    }
}
