/*
 * Resolves an inventory number for a help-desk issue and stores it in the issue's inventory number
 * attribute. It reads the issue's device serial number and workstation number attributes. It looks
 * up the inventory number through TerytService by serial first, then falls back to the workstation
 * number. A first commit saves the attribute. A history entry is added and committed only when
 * that first commit reports affected rows.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services.Custom;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.Other;
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class VeltatiaSetIssueInventoryNumberAction : IssueAction, IRuleAction
    {
        private readonly ICallingUserService _callingUserService;
        private readonly IServiceProvider _serviceProvider;
        private readonly ILogger<VeltatiaSetIssueInventoryNumberAction> _logger;
        private readonly DAOContext _context;

        public VeltatiaSetIssueInventoryNumberAction(Guid issueId, DAOContext context, ICallingUserService callingUserService, 
            IServiceProvider serviceProvider)
            : base(issueId, context)
        {
            _callingUserService = callingUserService;
            _serviceProvider = serviceProvider;
            _context = context;
            // GetService returns null when no logger is registered, which is why every log call
            // below uses the null-conditional operator.
            _logger = serviceProvider.GetService<ILogger<VeltatiaSetIssueInventoryNumberAction>>();
        }

        public bool IsQueuable { get; set; }
        public Task AddToQueueAsync()
        {
            throw new NotImplementedException();
        }

        public async Task DoActionAsync()
        {
            var terytService = new TerytService(context, _logger);
            // The service is initialized here, before any of the inventory lookups further down
            // use it.
            await terytService.InitializeAsync();

            // Get IssueWorkstationNumber attribute definition ID Guid
            var attributeIssueWorkstationNumber =
                await context.AttributeDefinitionDAORepository.GetAttributeIdByName(VELTATIAService.IssueWorkstationNumber);

            // A missing attribute definition ends the action with a warning and leaves the issue
            // unchanged.
            if (attributeIssueWorkstationNumber is null)
            {
                _logger?.LogWarning(
                    $"[VeltatiaSetIssueInventoryNumberAction] Attribute {VELTATIAService.IssueWorkstationNumber} was not found - skip");
                return;
            }

            // Get value for issue workstation number.
            var issueWorkstationNumber = await context.IssueAttributeValue.GetForIssue(
                attributeIssueWorkstationNumber!.Value, issueId);

            var attributeIssueDeviceSerialNo =
                await context.AttributeDefinitionDAORepository.GetAttributeIdByName(VELTATIAService.IssueDeviceSerialNo);

            // The serial number definition is checked the same way, after the workstation value
            // has already been read.
            if (attributeIssueDeviceSerialNo is null)
            {
                _logger?.LogWarning(
                    $"[VeltatiaSetIssueInventoryNumberAction] Attribute {VELTATIAService.IssueDeviceSerialNo} was not found - skip");
                return;
            }

            // Get value for issue serial number.
            var issueDeviceSerialNo = await context.IssueAttributeValue.GetForIssue(
                attributeIssueDeviceSerialNo!.Value, issueId);

            // With no serial number the action stops silently, so the workstation fallback below
            // is reached only when a serial exists.
            if (string.IsNullOrEmpty(issueDeviceSerialNo?.StringValue))
            {
                return;
            }
            
            // By device serial number.
            var deviceInventoryNo =
                await terytService.GetIssueDeviceInventoryNoAsync(issueDeviceSerialNo.StringValue);

            // When device is not pc. e.g. phone but serial is not known , 
            if (string.IsNullOrEmpty(deviceInventoryNo) && issueWorkstationNumber is not null)
            {
                // This runs only when the serial lookup returned null or empty and the issue has a
                // workstation attribute row. That row's StringValue may itself be null.
                deviceInventoryNo =
                    await terytService.GetIssueDeviceInventoryNoByWorkstationNumberAsync(issueWorkstationNumber.StringValue);
            }

            var issue = (await context.IssueRepository.GetAsync(issueId)).Data.FirstOrDefault();

            // Get IssueInventoryNo attribute definition ID Guid
            var attributeIdInventoryNumber =
                await context.AttributeDefinitionDAORepository.GetAttributeIdByName(
                    VELTATIAService.IssueDeviceInventoryNo);

            var attributeValueInventoryNumber = await context.IssueAttributeValue.GetForIssue(
                attributeIdInventoryNumber!.Value, issueId);
            
            // The previous value is captured before the edit so the history entry can show before
            // and after. It is null when the issue had no inventory number row.
            var oldValue = attributeValueInventoryNumber?.StringValue;
            
            // Editing current value if it not exists then inserting new.
            await VELTATIAService.AddOrEditIssueAttributeValue(context, issue, _logger, VELTATIAService.IssueDeviceInventoryNo, deviceInventoryNo);

            // History is written only when the first commit reports at least one affected row.
            if (await context.CommitAsync() > 0)
            {
                var issueHistoryService = new IssueHistoryService(context, _callingUserService);

                // The entry pairs the captured old value with the newly resolved inventory number
                // for the same attribute.
                var issueHistory = issueHistoryService.PrepareIssueHistoryForAttribute(issueId,
                    attributeIdInventoryNumber.Value, null!, oldValue, null!, deviceInventoryNo);
                await context.IssueHistoryRepository.AddAsync(issueHistory);

                // A second commit persists the history row added after the first save.
                await context.CommitAsync();
            }    
        }
    }
}
