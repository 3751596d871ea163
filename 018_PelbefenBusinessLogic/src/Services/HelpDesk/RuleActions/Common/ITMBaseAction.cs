/*
 * Provides a base for rule actions that either store themselves as a scheduled queue entry or send
 * a request body straight to HelixApiClient and return its string reply. The constructor captures
 * the subject id, data context, parameters and rule ids, and every method reads that state.
 * AddToQueueAsync looks up the action definition, copies its settings into a new RuleActionQueue
 * row with the request body re-serialized as JSON, and commits it. DoActionAsync runs the same
 * path as DoActionWithResultAsync and drops the result. The nested classes are payload shapes, and
 * most of them stamp their own Action name when constructed.
 */
using System;
using System.Collections.Generic;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Synchronization;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Linq;
using Pelbefen.BusinessLogic.Extensions.Services;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common
{
    /// <summary>
    /// The generic string argument matches the text that DoActionWithResultAsync returns from the
    /// integration call.
    /// </summary>
    public abstract class ITMBaseAction : IRuleAction<string>
    {
        /// <summary>
        /// subjectId and context can be set only by the constructor, while _params, RuleActionId
        /// and RuleId stay reassignable by subclasses.
        /// </summary>
        protected Guid subjectId { get; private set; }
        protected DAOContext context { get; private set; }
        protected ITMActionParams _params { get; set; }
        protected Guid RuleActionId { get; set; }
        protected Guid? RuleId { get; set; }

        /// <summary>
        /// Starts as a copy of _params.IsQueuable; changing it later does not touch _params, and
        /// AddToQueueAsync serializes the flag from _params, not this property.
        /// </summary>
        public bool IsQueuable { get; set; }

        /// <summary>
        /// _params must not be null, because IsQueuable is read from it at once.
        /// </summary>
        public ITMBaseAction(Guid subjectId, ITMActionParams _params, DAOContext context, Guid ruleActionId, Guid? ruleId)
        {
            this.subjectId = subjectId;
            this.context = context;
            this._params = _params;
            IsQueuable = _params.IsQueuable;
            RuleActionId = ruleActionId;
            RuleId = ruleId;
        }

        /// <summary>
        /// Virtual so subclasses can build the body. AddToQueueAsync calls it, so an override
        /// decides what gets stored in the queued Parameters JSON.
        /// </summary>
        public virtual Task<string> GetRequestBody() => Task.FromResult(_params.RequestBody);

        public virtual async Task AddToQueueAsync()
        {
            // Expects a definition stored under RuleActionId and takes the first entry of the
            // repository result's Data.
            var actionDefinition = (await context.RuleActionDefinitionRepository.GetAsync(RuleActionId)).Data.FirstOrDefault();
            // The queue row copies code, name, module, result and retry settings from the
            // definition, starts as Scheduled with a UTC creation time, and keeps RuleId as its
            // rule link. Its Parameters hold only IsQueuable and the body from GetRequestBody, so
            // ContextOfAssignmentPersonToAsset is null in the queued JSON.
            var actionOnQueue = new RuleActionQueue()
            {
                Id = Guid.NewGuid(),
                RuleActionDefinitionId = actionDefinition.Id,
                ActionCode = actionDefinition.ActionCode,
                Name = actionDefinition.Name,
                Module = actionDefinition.Module,
                Status = (int)ActionExecutionStatusEnum.Scheduled,
                WithResult = actionDefinition.WithResult,
                RepeatInErrorCase = actionDefinition.RepeatInErrorCase,
                CreatedDate = DateTime.UtcNow,
                RuleDefinitionId = RuleId,
                Parameters = JsonConvert.SerializeObject(new ITMActionParams() { IsQueuable = _params.IsQueuable, RequestBody = await GetRequestBody() })
            };

            await context.RuleActionQueueRepository.AddAsync(actionOnQueue);
            await context.CommitAsync();
        }

        /// <summary>
        /// Waits for the full integration call but discards the returned string.
        /// </summary>
        public virtual async Task DoActionAsync() => await DoActionWithResultAsync();

        public virtual async Task<string> DoActionWithResultAsync()
        {
            // The using declaration disposes the client when the method ends, after the awaited
            // call has finished.
            using var client = await HelixApiClient.CreateDefaultAsync(context);
            // Sends _params.RequestBody directly rather than GetRequestBody(), so a subclass that
            // overrides only GetRequestBody changes what gets queued but not what is sent here.
            return await client.IntegrationAction(_params.RequestBody);
        }

        /// <summary>
        /// These payload classes set Action in their constructors, so a freshly created instance
        /// already names its operation when serialized.
        /// </summary>
        public class ResourceRelationAddOrUpdateParams
        {
            public ResourceRelationAddOrUpdateParams()
            {
                Action = "ResourceRelationAddOrUpdate";
            }
            public string Action { get; set; }
            public int Type { get; set; }
            public string MasterId { get; set; }
            public string SlaveId { get; set; }
            public bool Deleted { get; set; }
            public string CreatedBy { get; set; }
            public string RemovedBy { get; set; }
        }

        public class UnitAddOrUpdateActionParams
        {
            public UnitAddOrUpdateActionParams()
            {
                Action = "UnitAddOrUpdate";
            }
            public string Action { get; set; }
            public int Type { get; set; }
            public string FullPath { get; set; }
            public string LdapPath { get; set; }
            public string GUID { get; set; }
            public string DomainControllerName { get; set; }
            public string DomainControllerAddress { get; set; }
            public string PelbefenId { get; set; }
        }

        public class UnitRemoveActionParams
        {
            public UnitRemoveActionParams()
            {
                Action = "UnitAddOrUpdate";
            }
            public string Action { get; set; }
            public int Type { get; set; }
            public bool Deleted { get; set; }
            public string PelbefenId { get; set; }
        }

        public class ResourceAddOrUpdateParams
        {
            public ResourceAddOrUpdateParams()
            {
                Action = "ResourceAddOrUpdate";
            }
            public string Action { get; set; }
            public int Type { get; set; }
            public string OUId { get; set; }
            public string LUId { get; set; }
            public string LdapPath { get; set; }
            public string GUID { get; set; }
            public string Name { get; set; }
            public string InventoryNo { get; set; }
            public string Description { get; set; }
            public string UserFirstName { get; set; }
            public string UserLastName { get; set; }
            public string UserLogin { get; set; }
            public string UserEmail { get; set; }
            public string UserMobilePhone { get; set; }
            public string UserAddressCity { get; set; }
            public string UserAddressPostCode { get; set; }
            public string UserAddressStreet { get; set; }
            public string UserAddressPlace { get; set; }
            public string TelephoneNo { get; set; }
            public string DomainControllerName { get; set; }
            public string DomainControllerAddress { get; set; }
            public bool Disabled { get; set; }
            public int? AgentId { get; set; }
            public string PelbefenId { get; set; }
        }

        public class DomainPCAddOrUpdateParams
        {
            public DomainPCAddOrUpdateParams()
            {
                Action = "DomainPCAddOrUpdate";
            }
            /// <summary>
            /// Builds the payload from a workstation. OUId, LastLogon and ManagedById are stored as
            /// the ToString text of the source values, and a null DirectoryServiceObjectId becomes
            /// an empty GUID string.
            /// </summary>
            public DomainPCAddOrUpdateParams(DirectoryServiceWorkstation w)
            {
                Action = "DomainPCAddOrUpdate";
                OUId = w.OrganizationalStructureId.ToString() ?? "";
                LdapPath = w.DirectoryServiceDn;
                GUID = w.DirectoryServiceObjectId ?? "";
                Name = w.Name;
                Description = w.Description;
                LastLogon = w.LastLogon.ToString() ?? "";
                ManagedById = w.ManagedById.ToString() ?? "";
                Disabled = w.Disabled;
            }
            public string Action { get; set; }
            public string OUId { get; set; }
            public string LdapPath { get; set; }
            public string GUID { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
            public string LastLogon { get; set; }
            public string ManagedById { get; set; }
            public bool Disabled { get; set; }
        }

        public class UserGroupAddOrUpdateParams
        {
            public UserGroupAddOrUpdateParams()
            {
                Action = "UserGroupAddOrUpdate";
                // Starting with an empty list lets callers add member ids without a null check.
                MemberIds = new List<string>();
            }
            public string Action { get; set; }
            public string OUId { get; set; }
            public string LdapPath { get; set; }
            public string GUID { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
            public List<string> MemberIds { get; set; }
        }

        /// <summary>
        /// Unlike the other payloads it has no Action field, and the parameterless constructor
        /// leaves both ids at 0.
        /// </summary>
        public class InstallApplicationParams
        {
            public int AgentId { get; set; }
            public int TaskTemplateId { get; set; }

            public InstallApplicationParams()
            {
            }
            public InstallApplicationParams(int agentId, int taskTemplateId)
            {
                AgentId = agentId;
                TaskTemplateId = taskTemplateId;
            }
        }

        public class LiquidateResourceParams
        {
            public LiquidateResourceParams()
            {
                Action = "ResourceLiquidate";
            }
            public string Action { get; set; }
            public string PelbefenId { get; set; }
        }

        public class ArchiveResourceParams
        {
            public ArchiveResourceParams()
            {
                Action = "ResourceArchive";
            }
            public string Action { get; set; }
            public string PelbefenId { get; set; }
        }
    }
}
