/*
 * Polls each tenant's default mailbox on a schedule and turns the downloaded mails into help desk
 * work. Fields are read from tag-delimited text in each mail body. OnStartAsync waits for the host
 * to signal work, reads all DralaDex records through the system context and calls ScanMailbox for
 * each one. ScanMailbox skips a mailbox until its sync interval has passed, then
 * ExecuteActionAsync downloads mails and dispatches each one. A mail can register a new incident
 * (RegisterIssue), add a status-changing comment (AddIssueComment) or apply a numbered action code
 * (HandleAction). OnStartAsync must run first, because it creates mailboxCheckTime and sets _host,
 * which ScanMailbox uses.
 */
using Mail.Protocol.Log;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using MimeKit;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.Other;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Mailboxes;
using Pelbefen.Shared;
using Pelbefen.Shared.WorkSchedules;
using Pelbefen.Utilities;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Utilities.Others;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace Pelbefen.BusinessLogic.Core.Services.Custom;

/// <summary>
/// Holds the scan loop state in instance fields, so one instance serves one running loop; the check
/// times live only in memory and start empty each time OnStartAsync is called.
/// </summary>
public class VELTATIAService
{
    private readonly ILogger<VELTATIAService> logger;
    private readonly ILogger<MailProtocolLog> mailProtocolLogger;
    private readonly DAOContextFactory contextFactory;
    private readonly IServiceProvider serviceProvider;
    private TimeSpan Interval = TimeSpan.FromSeconds(60);
    /// <summary>
    /// Replaced on every ScanMailbox call with the organization mail mask dictionary of the
    /// DralaDex record currently being scanned.
    /// </summary>
    private Dictionary<Guid, string> mailMask;
    public VELTATIAService(ILogger<VELTATIAService> logger, ILogger<MailProtocolLog> mailProtocolLogger, DAOContextFactory contextFactory, IServiceProvider serviceProvider)
    {
        this.logger = logger;
        this.mailProtocolLogger = mailProtocolLogger;
        this.contextFactory = contextFactory;
        this.serviceProvider = serviceProvider;
    }
    private const double IntervalSeconds = 1;
    /// <summary>
    /// Keyed by mailbox configuration Id and holding the local time of the last processing run; a
    /// missing key reads as DateTime.MinValue, so a mailbox is always processed on its first scan.
    /// </summary>
    private Dictionary<Guid, DateTime> mailboxCheckTime;
    /// <summary>
    /// Set in OnStartAsync; ScanMailbox writes processing errors into its LastError, so calling
    /// ScanMailbox before OnStartAsync would fail on a null host.
    /// </summary>
    private IHorizonHostedService _host;
    /// <summary>
    /// Expression-bodied, so the literal is parsed again on every access; these ids are passed to
    /// AddIssueComment as the status to set together with the comment.
    /// </summary>
    private Guid IssueStatusClose => Guid.Parse("66aff099-1bdc-49c1-8e12-096138a25ab4");
    private Guid IssueStatusInProgress => Guid.Parse("25c5c81d-c2d1-4884-8df7-b2fbecd00be7");
    private Guid IssueAppointmentStatus => Guid.Parse("9a05d256-1e5f-46ff-9f99-4c9485fbad97");
    private Guid IssueRepairDoneStatus => Guid.Parse("98982f63-5ecd-45b3-867c-dc4e60cc5b2d");
    /// <summary>
    /// Public and static, unlike the other status ids, so they can be read without an instance of
    /// this service.
    /// </summary>
    public static Guid IssueDeviceReplacementStatus => Guid.Parse("7ec71109-51c2-4c77-9882-50f6bbb4e67b");
    public static Guid IssueProtocolGeneratedStatus => Guid.Parse("5444c1ac-4a60-4815-8ca9-992c94f80bf6");
    private Guid IssueInConsultationStatus => Guid.Parse("49484cb7-2448-44d3-9ae4-7bdadb2389de");

    /// <summary>
    /// Each value equals its property name through nameof, and AddOrEditIssueAttributeValue looks
    /// up the attribute definition by that text, so renaming a property changes which attribute is
    /// written.
    /// </summary>
    public static string IssueServiceItem => nameof(IssueServiceItem);
    public static string IssueLocation => nameof(IssueLocation);
    public static string IssueLocationCode => nameof(IssueLocationCode);
    public static string IssueWorkstationNumber => nameof(IssueWorkstationNumber);
    public static string IssueDeviceSerialNo => nameof(IssueDeviceSerialNo);
    public static string IssueDeviceInventoryNo => nameof(IssueDeviceInventoryNo);

    public async Task OnStartAsync(CancellationToken cancellationToken, IHorizonHostedService host)
    {
        mailboxCheckTime = [];
        _host = host;

        while (!cancellationToken.IsCancellationRequested)
        {
            try
            {
                // Blocks until the host hands out the next unit of work, so each loop pass is one
                // full scan of every DralaDex record.
                await host.WaitForWork();

                List<Domain.Entities.DralaDex> horizons = null;
                using (SystemDAOContext systemContext = contextFactory.CreateContextForSystem())
                {
                    horizons = (await systemContext.DralaDexRepository.GetAllAsync()).Data;

                    foreach (Domain.Entities.DralaDex horizon in horizons)
                    {
                        // Cancellation is checked between records and returns at once, without
                        // reporting any work status for the unfinished pass.
                        if (cancellationToken.IsCancellationRequested)
                        {
                            return;
                        }

                        // Errors raised while ScanMailbox reads the configuration or filters are
                        // not caught there; they reach the general catch below and abort the
                        // remaining records for this pass.
                        await ScanMailbox(horizon);
                    }

                    // Success is reported only after every record has been scanned without an
                    // uncaught exception.
                    await host.ReportWorkStatus(WorkScheduleStatus.Success);
                }
            }
            catch (OperationCanceledException)
            {
                // A cancelled operation reports Stalled and ends the loop for good, unlike other
                // failures.
                await host.ReportWorkStatus(WorkScheduleStatus.Stalled);
                return;
            }
            catch (Exception ex)
            {
                // Other exceptions are recorded and reported as Failed, but the loop goes on and
                // waits for the next work signal.
                host.LastError = ex.ToString();
                logger.LogError(ex, $"{nameof(VELTATIAService)} - service exception.");
                await host.TryReportWorkStatus(WorkScheduleStatus.Failed, ex.ToString());
            }
        }
    }

    private async Task ScanMailbox(Domain.Entities.DralaDex horizon)
    {
        // The context is scoped to this DralaDex record and is disposed when the scan returns, so
        // all later calls in this chain share it.
        using var context = contextFactory.CreateContextForHorizon(horizon.Id);
        MailboxConfiguration configuration;

        // check configuration
        configuration = await context.MailboxConfiguration.GetDefaultMailboxConfiguration();

        // A record without a default mailbox configuration is skipped silently.
        if (configuration == null)
        {
            return;
        }

        List<MailFilter> filters = (await context.MailFilter.GetAllAsync()).Data;
        mailMask = await context.OrganizationsRepository.GetOrganizationIdMailsMaskDictionary();

        // check sync interval
        DateTime checkTime = mailboxCheckTime.GetValueOrDefault(configuration.Id, DateTime.MinValue);

        // Throttle per mailbox: with IncomingMailSyncInterval 5 and a last run at 10:00, the mail
        // is processed at the first wake after 10:05 and skipped before that.
        if (DateTime.Now > checkTime.AddMinutes(configuration.IncomingMailSyncInterval))
        {
            // execute processing
            try
            {
                logger.LogInformation($"[{nameof(VELTATIAService)}] [{configuration.Name}] Executing action for mailbox.");
                await ExecuteActionAsync(context, configuration, filters);
            }
            catch (Exception ex)
            {
                // A processing error is recorded and logged but not rethrown, so the check time
                // below is still updated and a failing mailbox is retried only after its interval.
                _host.LastError = ex.ToString();
                logger.LogError(ex, $"[{nameof(VELTATIAService)}] [{configuration.Name}] Executing action for mailbox exception.");
            }

            // update sync time
            mailboxCheckTime[configuration.Id] = DateTime.Now;
            // ExecuteActionAsync reads this as the lower bound of the next download; ScanMailbox
            // itself calls no commit after setting it.
            configuration.IssueGenerationTime = DateTime.Now;
        }
    }
    private async Task ExecuteActionAsync(DAOContext context, MailboxConfiguration configuration, List<MailFilter> filters)
    {
        // get downloading scope
        DateTime fromDate = (configuration.IssueGenerationTime ?? DateTime.UtcNow.AddHours(-1));

        // When mails are marked as read over IMAP, the start is moved back one more day, because
        // the search works on whole days.
        if (configuration.IncomingMailMarkAsReaded && configuration.IncomingMailServerProtocol == MailProtocol.IMAP)
        {
            //imap imap search is limited by entire days
            fromDate = fromDate.AddDays(-1);
        }
        logger.LogInformation($"[{nameof(VELTATIAService)}] [{configuration.Name}] Starting action execution, downloading mails starting from: {fromDate}");
        List<MimeMessage> mails = new List<MimeMessage>();
        // Sorting by date ascending processes the oldest mails first, so a mail that opens an
        // issue is handled before later mails in the same batch that refer to it.
        mails = (await Mailbox.GetThreads(configuration, fromDate, context, mailProtocolLogger)).OrderBy(c => c.Date).ToList();
        if (!mails.Any())
        {
            logger.LogInformation($"[{nameof(VELTATIAService)}] [{configuration.Name}] No mails found");
            return;
        }
        // Min and Max cannot throw here, because the empty case returned above.
        logger.LogInformation($"[{nameof(VELTATIAService)}] [{configuration.Name}] Mails downloaded ({mails.Count}), min. mail date utc: {mails.Min(x => x.Date.UtcDateTime)}, max. mail date utc: {mails.Max(x => x.Date.UtcDateTime)}");

        foreach (MimeMessage mail in mails)
        {

            // Only the plain text body is parsed; MimeKit returns null for TextBody when there is
            // no text part, so such mails are skipped by the whitespace check.
            string body = mail.TextBody;
            string subject = mail.Subject;
            string from = mail.From.Mailboxes.FirstOrDefault()?.Address;
            IEnumerable<MimeEntity> attachments = mail.Attachments;
            if (!string.IsNullOrWhiteSpace(body))
            {
                // Each field is the text between the first occurrence of its opening and closing
                // tag; later repeats of a tag in the same body are ignored.
                string operation = body.BetweenFirstOccurrence("<operation>", "</operation>");
                string title = body.BetweenFirstOccurrence("<title>", "</title>");
                string description = body.BetweenFirstOccurrence("<description>", "</description>");
                string service = body.BetweenFirstOccurrence("<service>", "</service>");
                string priority = body.BetweenFirstOccurrence("<priority>", "</priority>");
                string locationId = body.BetweenFirstOccurrence("<location_id>", "</location_id>");
                string registrationDate = body.BetweenFirstOccurrence("<registration_date>", "</registration_date>");
                string solution = body.BetweenFirstOccurrence("<solution>", "</solution>");
                string deadline = body.BetweenFirstOccurrence("<deadline>", "</deadline>");
                string veltatiaId = body.BetweenFirstOccurrence("<id_veltatia>", "</id_veltatia>");
                string infonetId = body.BetweenFirstOccurrence("<id_infonet>", "</id_infonet>");
                string action = body.BetweenFirstOccurrence("<action>", "</action>");
                string content = body.BetweenFirstOccurrence("<content>", "</content>");
                string issueNumber = body.BetweenFirstOccurrence("<issueNumber>", "</issueNumber>");
                string SDPNumber = body.BetweenFirstOccurrence("<NumerSDP>", "</NumerSDP>");
                string DeviceSerialNumberNew = body.BetweenFirstOccurrence("<DeviceSerialNumberNew>", "</DeviceSerialNumberNew>");

                // A body without a title tag uses the mail subject as the title.
                if (string.IsNullOrEmpty(title))
                {
                    title = subject;
                }

                // The operation tag is tested first against fixed literal values, and the action
                // tag is used only when the operation matches none of them.
                if (operation.Equals("Otwarcie", StringComparison.OrdinalIgnoreCase))
                {
                    await RegisterIssue(context, title, description, priority, registrationDate, service, locationId, veltatiaId, from);
                }
                else if (operation.Equals("Anulowanie serwisu", StringComparison.OrdinalIgnoreCase))
                {
                    // GetIssueIdForVELTATIA returns Guid.Empty when no issue matches, and that
                    // value is passed on to AddIssueComment as it is.
                    Guid ticket = await GetIssueIdForVELTATIA(context, veltatiaId);
                    await AddIssueComment(context, title, description, ticket, from, IssueStatusClose);
                }
                else if (operation.Equals("Informacja dla Serwisu", StringComparison.OrdinalIgnoreCase))
                {
                    Guid ticket2 = await GetIssueIdForVELTATIA(context, veltatiaId);
                    await AddIssueComment(context, title, description, ticket2, from, IssueStatusInProgress);
                }
                else if (!string.IsNullOrEmpty(action))
                {
                    // HandleAction gets the raw subject rather than the title and uses the content
                    // tag as the comment text.
                    await HandleAction(context, action, subject, content, issueNumber, from, SDPNumber, DeviceSerialNumberNew, attachments);
                }
            }
        }
    }

    private async Task RegisterIssue(DAOContext context, string title, string description, string priority, string registrationDate, string service, string locationId, string veltatiaId, string reporterEmail)
    {
        //infonet identifies messages by this veltatia id. It is included in every workflow message. We cannot reject mail without it - it is needed for further correspondance
        if (!string.IsNullOrEmpty(veltatiaId) && context.IssueRepository.ExistsByExternalKey(veltatiaId))
        {
            //we dont want to duplicate existing issue - so reject this message.
            return;
        }

        // Resolved per call from the root provider, because this service has no request scope of
        // its own.
        ICallingUserService callingUserService = serviceProvider.GetService<ICallingUserService>();
        IItemChangeHubService itemChangeHub = serviceProvider.GetService<IItemChangeHubService>();

        Guid? incidentTypeId = await context.IssueTypeRepository.GetIssueTypeIdBySystemCode(IssueTypeCode.Incident);
        // The priority is looked up by name in the context's user language; an unknown name only
        // logs a warning and the issue is created with no priority.
        Guid? priorityId = await context.IssuePriorityRepository.GetPriorityIdForNameAsync(priority, context.UserLanguage);
        bool hasPriority = priorityId.HasValue;
        if (!hasPriority)
        {
            logger.LogWarning($"[{nameof(VELTATIAService)}] [RegisterIssue] Priority for requested name '{priority} does not exist in database!' - skipping");
        }

        var issue = await new IssueBuilder(context, callingUserService)
                                        .AddIssueTypeId(incidentTypeId)
                                        .AddSubject(title)
                                        .AddDescription(description) // it may be HTML
                                        .AddCommunicationChannel(CommunicationChannelCode.Email)
                                        .AddExternalKey(veltatiaId)
                                        .BuildAsync(false, true);

        // Parsed with the current culture; if parsing fails, the creation date falls back to the
        // local time now.
        bool success = DateTime.TryParse(registrationDate, out DateTime regDate);
        if (!success) logger.LogWarning($"[VELTATIAService] field <registration_date> was in incorrect format! (YYYY-MM-DD GG:MM:SS) - skipping!");
        issue.CreatedDate = success ? regDate : DateTime.Now;
        issue.ReporterEmail = reporterEmail;
        issue.IssuePriorityId = hasPriority ? priorityId : null;

        TerytService terytService = new(context, logger);
        // The TERYT service must be initialized before the location lookups below.
        await terytService.InitializeAsync();

        VeltatiaDataItem location = null;
        string workstationNumber = "";
        string deviceSerialNumber = "";

        //they are sending more "S/N" - this one they didnt tell in documentation (but they tell other values are tested - so why not :D)
        List<string> locationPatterns = ["Numer stacji:", "Nazwa stacji:"];
        // "S/N" comes before "S/N:", so for "S/N: ABC" the first pattern captures only ":", which
        // the check below skips, and then "S/N:" captures "ABC".
        List<string> serialPatterns = ["Numer seryjny urządzenia:", "S/N", "S/N:"];

        foreach (string pattern in locationPatterns)
        {
            if (description.Contains(pattern, StringComparison.OrdinalIgnoreCase))
            {
                // The lookbehind needs the pattern followed by at most one whitespace and captures
                // the next run of non-whitespace; "Numer stacji: 12345 abc" gives "12345".
                string regexPattern = @$"(?<={Regex.Escape(pattern)}\s?)(\S+)";
                Match match = Regex.Match(description, regexPattern, RegexOptions.IgnoreCase);

                if (match.Success)
                {
                    workstationNumber = match.Value;
                    break;
                }
            }
        }

        foreach (string pattern in serialPatterns)
        {
            if (description.Contains(pattern, StringComparison.OrdinalIgnoreCase))
            {
                string regexPattern = @$"(?<={Regex.Escape(pattern)}\s?)(\S+)";
                Match match = Regex.Match(description, regexPattern, RegexOptions.IgnoreCase);

                if (match.Success)
                {
                    deviceSerialNumber = match.Value;
                    // A lone ":" is not taken as a serial number; the loop moves on to the next
                    // pattern.
                    if (deviceSerialNumber.Equals(":")) { continue; }
                    break;
                }
            }
        }

        // Try to find using workstation number first
        if (!string.IsNullOrEmpty(workstationNumber))
        {
            // The workstation number is tried first, because it is parsed from the description.
            location = await terytService.GetLocationByWorkstationNumberAsync(workstationNumber);
        }

        // If not found, try using location_id
        if (location == null)
        {
            // The location tag code is used whenever the workstation lookup found nothing or no
            // workstation number was parsed.
            location = await terytService.GetLocationByCodeAsync(locationId);
        }

        // The issue is added before its attribute values so they can reference it as Parent, and
        // everything is saved by the single commit below.
        await context.IssueRepository.AddAsync(issue);

        // should this be also done in event? we dont have access to the object used by event...
        await AddOrEditIssueAttributeValue(context, issue, logger, IssueServiceItem, service);
        // An unknown location is stored as an empty string, not skipped.
        await AddOrEditIssueAttributeValue(context, issue, logger, IssueLocation, location?.ToString() ?? "");
        await AddOrEditIssueAttributeValue(context, issue, logger, IssueLocationCode, locationId);
        await AddOrEditIssueAttributeValue(context, issue, logger, IssueWorkstationNumber, workstationNumber);
        await AddOrEditIssueAttributeValue(context, issue, logger, IssueDeviceSerialNo, deviceSerialNumber);
        // The follow-up steps run only if the commit saved at least one change.
        int changesCount = await context.CommitAsync();
        if (changesCount > 0)
        {
            // Runs after the commit; a null type or category id is passed as an empty Guid.
            await context.IssueRepository.CompleteIssueAutoNumbers(issue.Id, issue.IssueTypeId.GetValueOrDefault(), issue.IssueCategoryId.GetValueOrDefault());

            // New-issue rules always run, and incident rules run only when the issue still has the
            // incident type id.
            await new RulesInvoker(EventType.RegisteredNewIssue, issue, context, serviceProvider).Invoke();

            if (issue.IssueTypeId == incidentTypeId)
                await new RulesInvoker(EventType.RegisteredNewIcident, issue, context, serviceProvider).Invoke();

            await itemChangeHub.NotiffyCreatedIssue(DateTime.Now);
        }

        // update (or invoke new querry listing issues with requested)?
        await new IssueUserAccessService(context).AddIssueToQueue(issue.Id);
    }
    private async Task AddIssueComment(DAOContext context, string title, string description, Guid issueId, string reporterEmail, Guid? issueStatusId = null, IEnumerable<MimeEntity> attachments = null)
    {
        // service user for comment
        ICallingUserService callingUserService = serviceProvider.GetService<ICallingUserService>();
        // only modify comment when issue is not locked and that's customer usor service
        if (await context.IssueRepository.IsIssueConfirmed(issueId))
        {
            logger.LogError($"[{nameof(VELTATIAService)}] It is not possible to add comment to confirmed issue!");
            return;
        }

        bool isIssueClosed = await context.IssueRepository.IsIssueClosed(issueId);
        // The configuration value is compared with the text of true.ToString(), which is "True".
        bool addCommentToClosedIssue = await context.Configuration.ExistsByKeyValue(ConfigurationKey.PossibilityToAddCommentToCloseIssue, true.ToString());
        if (isIssueClosed && addCommentToClosedIssue == false)
        {
            logger.LogError($"[{nameof(VELTATIAService)}] It is not possible to add comment to closed issue!");
            return;
        }

        // instatiate the comment service with the required issueId and user service
        IssueCommentService issueCommentService = new(issueId, context, callingUserService, serviceProvider);

        //sanitize input string
        string contents = HtmlSanitizer.SanitizeHtmlMail(description ?? "");

        // if title is available, then the title will be added before the description
        if (!string.IsNullOrEmpty(title))
        {
            // The title and description are joined with an HTML line break and sanitized together,
            // replacing the text built above.
            contents = HtmlSanitizer.SanitizeHtmlMail(title + " <br /> " + description);
        }

        logger.LogInformation($"[{nameof(VELTATIAService)}] Adding issue comment...");
        AddCommentToIssueActionParams commentParams = new()
        {
            Contents = contents,
            Author = reporterEmail,
        };
        if (issueStatusId.HasValue)
        {
            commentParams.IssueStatusId = issueStatusId;
        }
        // The attachment list is created only when attachments were passed, which is the only case
        // in which the loop below can add to it.
        if (attachments != null)
        {
            commentParams.Attachments ??= [];
        }

        foreach (MimeEntity attachment in attachments ?? [])
        {
            // Single parts and embedded messages are converted to comment attachments; any other
            // entity type yields null and is dropped.
            IssueCommentAttachment attachmentEF =
                attachment is MimePart mimePart ? IssueFromMailboxCreatorService.MimemPartToCommentAttachment(mimePart, context, false) :
                attachment is MessagePart messagePart ? IssueFromMailboxCreatorService.MessagePartToCommentAttachment(messagePart, context, false) :
                null;
            if (attachmentEF != null)
            {
                commentParams.Attachments.Add(attachmentEF);
            }
        }

        // add comment to issue
        if (issueStatusId != null)
        {
            // The issue type id is read fresh from the repository, and a status id makes the
            // comment also change the issue status.
            await issueCommentService.AddCommentWithSetStatus(commentParams, issueStatusId, (await context.IssueRepository.GetAsync(issueId)).Data.FirstOrDefault()?.IssueTypeId);
        }
        else
        {
            await issueCommentService.AddComment(commentParams, (await context.IssueRepository.GetAsync(issueId)).Data.FirstOrDefault()?.IssueTypeId);
        }
    }
    private async Task HandleAction(DAOContext context, string action, string mailTitle, string issueComment, string issueNumber, string from, string SDPNumber, string DeviceSerialNumberNew, IEnumerable<MimeEntity> attachments = null)
    {
        // Codes are kept as strings and matched after parsing, so int.TryParse followed by
        // ToString normalizes input; " 05 " parses to 5 and matches "5".
        const string actionWorkInProgress = "1";
        const string actionConsultationDone = "2";
        const string actionIssueDone = "3";
        const string actionDeactivation = "4";
        const string actionDone = "5";
        const string actionConsultationRequest = "6";
        const string actionClose = "7";

        if (!int.TryParse(action, out var actionCode))
        {
            logger.LogError($"[{nameof(VELTATIAService)}] <action> was not type of int");
            return;
        }

        // Without an issueNumber tag, the number is taken from a subject such as "Re: ##
        // Incident-123 ## info", which yields "Incident-123" after trimming.
        if (string.IsNullOrEmpty(issueNumber) && mailTitle != null)
        {
            Match match = Regex.Match(mailTitle, @"##\s*(Incident.*?)##", RegexOptions.IgnoreCase);
            if (match.Success)
            {
                string privatePart = match.Groups[1].Value.Trim();
                if (!string.IsNullOrEmpty(privatePart))
                {
                    issueNumber = privatePart;
                }
            }
        }

        // An issue that is not found stops the action before any attribute is written.
        Issue issue = await context.IssueRepository.GetByNumber(issueNumber);

        if (issue == null)
        {
            logger.LogError($"[{nameof(VELTATIAService)}] [HandleAction] issue for '{issueNumber}' was not found");
            return;
        }

        // These attribute names are literal strings, unlike the nameof-based names used when an
        // issue is registered.
        if (!string.IsNullOrEmpty(SDPNumber))
        {
            await AddOrEditIssueAttributeValue(context, issue, logger, "IssueSDPNumber", SDPNumber);
        }

        if (!string.IsNullOrEmpty(DeviceSerialNumberNew))
        {
            await AddOrEditIssueAttributeValue(context, issue, logger, "IssueDeviceSerialNoNew", DeviceSerialNumberNew);
        }

        switch (actionCode.ToString())
        {
            case actionWorkInProgress:
                await AddIssueComment(context, "", issueComment, issue.Id, from, IssueStatusInProgress);
                break;
            case actionConsultationDone:
                await AddIssueComment(context, "", issueComment, issue.Id, from, IssueAppointmentStatus);
                break;
            case actionIssueDone:
                await AddIssueComment(context, "", issueComment, issue.Id, from, IssueRepairDoneStatus);
                break;
            case actionDeactivation:
                await AddIssueComment(context, "", issueComment, issue.Id, from, IssueDeviceReplacementStatus);
                break;
            case actionDone:
                // Only the done action passes the mail attachments on to the comment.
                await AddIssueComment(context, "", issueComment, issue.Id, from, IssueProtocolGeneratedStatus, attachments);
                break;
            case actionConsultationRequest:
                await AddIssueComment(context, "", issueComment, issue.Id, from, IssueInConsultationStatus);
                break;
            case actionClose:
                // The cancel status is looked up by its system code instead of a fixed id.
                await AddIssueComment(context, "", issueComment, issue.Id, from, await context.IssueStatusRepository.GetIssueStatusIdByCode(SystemIssueStatusCode.Canceled));
                break;
            default:
                // Parsed numbers outside 1 to 7 are logged and ignored.
                logger.LogError($"[{nameof(VELTATIAService)}] [HandleAction] <action> out of range");
                break;
        }
    }
    /// <summary>
    /// Public and static so it can be called without an instance; it sanitizes the value, finds the
    /// attribute definition by name, and either updates the issue's existing value or adds a new
    /// one.
    /// </summary>
    public static async Task AddOrEditIssueAttributeValue(DAOContext context, Issue issue, ILogger logger, string attributeName, string stringValue)
    {
        stringValue = HtmlSanitizer.SanitizeHtmlMail(stringValue);
        AttributeDefinition attributeDefinition = await context.AttributeDefinitionDAORepository.GetByName(attributeName);

        if (attributeDefinition != null)
        {
            if (attributeDefinition.DictionaryDefinitionId == null)
            {
                await AddOrEditIssueAttributeStringValue(context, issue, attributeDefinition.Id, stringValue);
            }
            else
            {
                // For a dictionary attribute, the value is first added to its dictionary if it is
                // not already there, and only then stored on the issue.
                await context.DictionaryValueRepository.AddIfNotExists(attributeDefinition.DictionaryDefinitionId.Value, stringValue);
                // One value is kept per attribute and issue pair: an existing row is edited,
                // otherwise a new one is created with a fresh Id and the context's DralaDexId.
                var serialNumber = await context.IssueAttributeValue.GetForIssue(attributeDefinition.Id, issue.Id);
                if (serialNumber != null)
                {
                    serialNumber.Parent = issue;
                    serialNumber.StringValue = stringValue;
                    await context.IssueAttributeValue.EditAsync(serialNumber);
                }
                else
                {
                    await context.IssueAttributeValue.AddAsync(new()
                    {
                        Id = Guid.NewGuid(),
                        DataType = AttributeDataType.String,
                        StringValue = stringValue,
                        Parent = issue,
                        AttributeId = attributeDefinition.Id,
                        DralaDexId = context.DralaDexId
                    });
                }
            }
        }
        else
        {
            // An attribute that is not defined for this tenant is skipped with a warning and
            // nothing is stored.
            logger.LogWarning($"[{nameof(VELTATIAService)}] Issue attribute '{attributeName}' was not found - skipping!");
            return;
        }
    }

    /// <summary>
    /// The same edit-or-add step without the dictionary step, used for attributes that have no
    /// dictionary definition.
    /// </summary>
    private static async Task AddOrEditIssueAttributeStringValue(DAOContext context, Issue issue, Guid attributeDefinitionId, string stringValue)
    {
        var serialNumber = await context.IssueAttributeValue.GetForIssue(attributeDefinitionId, issue.Id);
        if (serialNumber != null)
        {
            serialNumber.Parent = issue;
            serialNumber.StringValue = stringValue;
            await context.IssueAttributeValue.EditAsync(serialNumber);
        }
        else
        {
            await context.IssueAttributeValue.AddAsync(new()
            {
                Id = Guid.NewGuid(),
                DataType = AttributeDataType.DictionaryValue,
                StringValue = stringValue,
                Parent = issue,
                AttributeId = attributeDefinitionId,
                DralaDexId = context.DralaDexId
            });
        }
    }

    /// <summary>
    /// An id that parses as a Guid is used directly as the issue id without any lookup; any other
    /// text, such as "ABC-1", is looked up as an external key, and no match returns Guid.Empty.
    /// </summary>
    private async Task<Guid> GetIssueIdForVELTATIA(DAOContext context, string id)
    {
        Guid guid = default(Guid);
        if (!Guid.TryParse(id, out guid))
        {
            guid = await context.IssueRepository.GetIssueIdByExternalKey(id);
        }

        if (guid == default(Guid))
        {
            logger.LogError($"[{nameof(VELTATIAService)}] Issue for '{id}' was not found!");
            return Guid.Empty;
        }

        return guid;
    }
}
