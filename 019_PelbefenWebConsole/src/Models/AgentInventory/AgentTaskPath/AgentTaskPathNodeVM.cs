/*
 * Base model for the editable node modal of an agent task path, bound through a custom abstract
 * model binder. Nodes are made from a node type through CreateFromType, or from a DTO through
 * CreateFromDto. CreateFromDto derives the type, builds the matching subclass and lets it copy
 * fields through AssignFrom. Each subclass turns its state into create and update commands.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Newtonsoft.Json;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.AgentTaskPath
{
    [ModelBinder(typeof(AbstractModelBinder))]
    public abstract class AgentTaskPathNodeVM : ModalContentVM
    {
        public AgentTaskPathNodeVM() : base("AgentTaskPath/EditableNodeDefinition")
        { }

        /// <summary>
        /// Full runtime type name of the concrete subclass, not of this abstract base.
        /// </summary>
        public string Type => this.GetType().ToString();
        public Guid Id { get; set; }
        public Guid? ParentNodeId { get; set; }
        public Guid AgentTaskPathId { get; set; }
        public string AgentTaskPathName { get; set; }
        [Display(Name = "Enabled")]
        public bool Enabled { get; set; } = true;
        public string Condition { get; set; }
        /// <summary>
        /// With BindRequired, model binding records a model state error when the request carries no
        /// value for X or Y.
        /// </summary>
        [BindRequired]
        public double? X { get; set; }
        [BindRequired]
        public double? Y { get; set; }
        [Display(Name = "Condition")]
        public AgentTaskPathConnectionConditionVM ConditionModel { get; set; }
        [Display(Name = "Run on result")]
        public bool RunOnSwitch { get; set; } = false;
        [Display(Name = "True")]
        public bool? RunOnTrue { get; set; }
        [Display(Name = "Name")]
        public string Name { get; set; }
        [Display(Name = "Continue on error")]
        public bool ContinueOnError { get; set; }
        [Display(Name = "Timeout")]
        public int Timeout { get; set; }
        [Display(Name = "Execution scope")]
        public AgentTaskExecutionScope ExecutionSession { get; set; } = AgentTaskExecutionScope.Agent;
        [Display(Name = "Execution mode")]
        public AgentTaskPathNodeExecutionMode ExecutionMode { get; set; }

        /// <summary>
        /// Condition maps to AgentTaskPathNodeConditionVM, whose command builders throw; any other
        /// enum value throws NotSupportedException.
        /// </summary>
        public static AgentTaskPathNodeVM CreateFromType(AgentTaskPathNodeType nodeType)
        {
            return nodeType switch
            {
                AgentTaskPathNodeType.Start => new AgentTaskPathNodeStartVM(),
                AgentTaskPathNodeType.Stage => new AgentTaskPathNodeStageActionVM(),
                AgentTaskPathNodeType.Condition => new AgentTaskPathNodeConditionVM(),
                _ => throw new NotSupportedException()
            };
        }
        public static AgentTaskPathNodeVM CreateFromDto(AgentTaskNodeDto dto)
        {
            // GetNodeType returns only Start or Stage, so DTOs with an action definition id become
            // stage models and all others become start models.
            AgentTaskPathNodeType type = AgentTaskDiagramNodeVM.GetNodeType(dto);
            AgentTaskPathNodeVM model = CreateFromType(type);
            model.AssignFrom(dto);
            return model;
        }

        /// <summary>
        /// Overrides add their own fields and call this base version. A null AgentTaskPathId
        /// becomes Guid.Empty; Condition and the run flags are not copied.
        /// </summary>
        protected virtual void AssignFrom(AgentTaskNodeDto dto)
        {
            this.Id = dto.Id;
            this.Name = dto.Name;
            this.AgentTaskPathId = dto.AgentTaskPathId.GetValueOrDefault();
            this.X = dto.X;
            this.Y = dto.Y;
            this.Enabled = dto.Enabled;
            this.ContinueOnError = dto.ContinueOnError;
            this.Timeout = dto.Timeout;
            this.ExecutionSession = dto.ExecutionSession;
            this.ExecutionMode = dto.ExecutionMode;
        }

        public abstract CreateAgentTaskPathNodeCommand GetCreateCommand();
        public abstract UpdateAgentTaskPathNodeCommand GetUpdateCommand();
    }
}
