/*
 * Grants a person full access to mailboxes over remote Exchange PowerShell. DoActionAsync first
 * resolves the distinguished name of the issue's reporter, author or first new person. It then
 * collects the configuration items of the configured type linked to the issue and keeps those with
 * no rejected CI approval. For each kept item it decrypts the stored password, opens a WSMan
 * runspace and runs Add-MailboxPermission with the item's DN as Identity and the person's DN as
 * User. The first item that fails stops the loop, and permissions already granted for earlier
 * items stay in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Security.Cryptography;
using System.DirectoryServices.AccountManagement;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;
using System.Security;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.DirectoryServices;
using System.IO;
using System.Security.Permissions;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.Shared.Cryptography;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    /// <summary>
    /// Queued settings. UserCredentialPassword holds the encrypted secret, which is decrypted just
    /// before each runspace is opened.
    /// </summary>
    public class GrantMailboxPermissionsForUserActionParams
    {
        public Guid DomainControllerId { get; set; }
        /// <summary>
        /// 0 selects the issue reporter, 1 the author and 2 the first new person of the issue. Any
        /// other value leaves the person DN null.
        /// </summary>
        public int IssuePersonRelationContext { get; set; }
        public Guid ConfigurationItemTypeId { get; set; }
        public string UserCredentialName { get; set; }
        public string UserCredentialPassword { get; set; }
        public bool IsQueuable { get; set; }
    }

    public class GrantMailboxPermissionsForUserAction : IssueAction, IRuleAction
    {
        private readonly Microsoft.Extensions.Logging.ILogger<RulesInvoker> logger;
        private readonly System.IServiceProvider serviceProvider;
        protected GrantMailboxPermissionsForUserActionParams _params { get; private set; }

        public bool IsQueuable { get; set; }

        public GrantMailboxPermissionsForUserAction(
            Guid issueId,
            GrantMailboxPermissionsForUserActionParams _params,
            DAOContext context,
            IServiceProvider serviceProvider,
            Guid ruleActionId,
            Guid? ruleId
            ) : base(issueId, ruleActionId, ruleId, default, context)
        {
            this._params = _params;
            this.serviceProvider = serviceProvider;
            this.logger = (ILogger<RulesInvoker>)serviceProvider.GetService(typeof(ILogger<RulesInvoker>));
            IsQueuable = _params.IsQueuable;
        }

        public Task AddToQueueAsync()
        {
            return base.AddToQueueAsync(JsonConvert.SerializeObject(_params), default);
        }
        
        public async Task DoActionAsync()
        {
            string personDn = null;

            // Each branch reads Value on the returned id, so the issue must have a reporter, an
            // author or at least one new person respectively; otherwise InvalidOperationException
            // is thrown.
            if (_params.IssuePersonRelationContext == 0)
            {

                var reporterId = await context.IssueRepository.GetIssueReporterId(issueId);
                personDn = await context.PersonDAORepository.GetPersonDirectoryServiceDn(reporterId.Value);

            }
            else if (_params.IssuePersonRelationContext == 1)
            {

                var authorId = await context.IssueRepository.GetIssueAuthorId(issueId);
                personDn = await context.PersonDAORepository.GetPersonDirectoryServiceDn(authorId.Value);
            }
            else if (_params.IssuePersonRelationContext == 2)
            {

                var personIds = await context.PersonDAORepository.GetAllNewPersonIdsOfIssue(issueId);
                var newPersonId = personIds.FirstOrDefault();
                personDn = await context.PersonDAORepository.GetPersonDirectoryServiceDn(newPersonId.Value);
            }

            var configurationItems_Id = await context.ConfigurationItemRepository.GetConfigurationItemIdsAssociatedWithIssue(issueId, _params.ConfigurationItemTypeId);

            List<Guid> approved_CIs = new List<Guid>();

            // An item is kept unless some approval for it on this issue was rejected, so items
            // with no approvals at all are kept too.
            foreach (Guid configurationItemId in configurationItems_Id)
            {
                bool anyRejectCIApproval = await context.IssueApprovalRepository.AnyRejectCIApproval(issueId, configurationItemId);

                if (!anyRejectCIApproval)
                {
                    approved_CIs.Add(configurationItemId);
                }
            }

            foreach (var configurationItemId in approved_CIs)
            {
                try
                {
                    string itemDn = await context.ConfigurationItemRepository.GetConfigurationItemDirectoryServiceDn(configurationItemId);
                    // Decrypted again for every item. The plain text is copied into a read-only
                    // SecureString for the PSCredential.
                    var dePass = SecretCryptography.Decrypt(_params.UserCredentialPassword);
                    var user = _params.UserCredentialName;
                    SecureString pw = ConvertToSecureString(dePass);
                    PSCredential creds = new PSCredential(user, pw);
                    // The connection targets the Exchange PowerShell configuration with the
                    // supplied credentials. The runspace and pipeline are opened and disposed once
                    // per item.
                    var connectionInfo = new WSManConnectionInfo(new Uri("http://mail1.exchange.example/PowerShell/"),
                                                                                                    "http://schemas.microsoft.com/powershell/Microsoft.Exchange",
                                                                                                    creds);
                    using (var runspace = RunspaceFactory.CreateRunspace(connectionInfo))
                    {
                        runspace.Open();
                        using (var powershell = PowerShell.Create(runspace))
                        {
                            powershell.AddCommand("Add-MailboxPermission");
                            powershell.AddParameter("Identity", itemDn);
                            powershell.AddParameter("User", personDn);
                            powershell.AddParameter("AccessRights", "FullAccess");
                            // Invoke does not throw for non-terminating cmdlet errors, so the
                            // error stream is checked and its records are joined with "; " into
                            // one exception message.
                            powershell.Invoke();
                            if (powershell.Streams.Error.Count > 0)
                                throw new Exception(string.Join("; ", powershell.Streams.Error.Select(e => e.ToString())));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Every failure, including connection and decryption errors, is rethrown as a
                    // plain Exception. Its message carries the class prefix and the full inner
                    // text with stack trace, and the rethrow ends the loop over the remaining
                    // items.
                    throw new Exception("[GrantMailboxPermissionsForUserAction] " + ex.ToString());
                }

            }
        }

        private Shared.Domain.Discovery.IDomainDiscoveryContext CreateADContext(DomainController domain)
        {
            using (var scope = serviceProvider.CreateScope())
            {
                return serviceProvider.GetService<LdapDiscoveryContextFactory>().CreateAsync(domain).Result;
            }
        }

        /// <summary>
        /// Copies the characters one by one and makes the result read-only. A null password throws
        /// ArgumentNullException, and an empty one gives an empty SecureString.
        /// </summary>
        private SecureString ConvertToSecureString(string password)
        {
            if (password == null)
                throw new ArgumentNullException("password");

            var securePassword = new SecureString();
            foreach (char c in password)
                securePassword.AppendChar(c);
            securePassword.MakeReadOnly();
            return securePassword;
        }

    }
}
