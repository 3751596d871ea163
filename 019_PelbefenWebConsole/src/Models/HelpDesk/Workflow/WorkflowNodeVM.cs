/*
 * Base form model for editable workflow diagram nodes. It is bound through a custom model binder
 * and always renders the same node definition view. Factory methods build the concrete subclass
 * from a node type, optionally with empty translations for the available languages. They can also
 * build it from a DTO, by resolving the type and then calling the virtual AssignFrom, which
 * subclasses extend. Subclasses build their commands from GetNameDto and GetDescriptionDto. They
 * then pass the command through AssignCreateTranslationIds or AssignUpdateTranslationIds, which
 * fill in translation ids and old texts.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Pelbefen.Shared;
using Pelbefen.Shared.Workflow;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;
using Pelbefen.Web.DTO.Settings.Translation;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Workflow
{
    [ModelBinder(typeof(AbstractModelBinder))]
    public abstract class WorkflowNodeVM : ModalContentVM
    {
        public WorkflowNodeVM() : base("Workflows/EditableNodeDefinition") { }

        /// <summary>
        /// Holds the namespace-qualified name of the runtime subclass. For a stage node this is the
        /// stage class name, not WorkflowNodeVM.
        /// </summary>
        public string Type => GetType().ToString();

        public Guid Id { get; set; }
        public Guid WorkflowId { get; set; }

        [Display(Name = "Name")]
        public Guid? NameId { get; set; }
        [Display(Name = "Name")]
        public string? NameOld { get; set; }
        [Display(Name = "Name")]
        [TranslationRequired]
        public TranslationInlineVM Name { get; set; }
        [Display(Name = "Name")]
        public string? NameTranslated { get; set; }
        public string? WorkflowName { get; set; }
        /// <summary>
        /// Null parts concatenate as empty text. A null WorkflowName with NameTranslated "Review"
        /// gives " - Review".
        /// </summary>
        public string? NameWithWorkflow => WorkflowName + " - " + NameTranslated;

        [Display(Name = "Description")]
        public Guid? DescriptionId { get; set; }
        [Display(Name = "Description")]
        public string? DescriptionOld { get; set; }
        [Display(Name = "Description")]
        public TranslationInlineVM Description { get; set; }
        [Display(Name = "Description")]
        public string? DescriptionTranslated { get; set; }

        [Display(Name = "Run on result")]
        public bool RunOnSwitch { get; set; }
        [Display(Name = "Run on result")]
        public bool RunOnCheck { get; set; }
        [Display(Name = "True")]
        public bool? RunOnTrue { get; set; }
        public Guid? ParentNodeId { get; set; }

        /// <summary>
        /// BindRequired makes model binding add an error when no value for X is posted, even though
        /// the property is nullable.
        /// </summary>
        [BindRequired]
        public double? X { get; set; }
        [BindRequired]
        public double? Y { get; set; }

        /// <summary>
        /// A type outside the six listed cases throws NotImplementedException. Stage action nodes
        /// start with OnlyForAgent set to true.
        /// </summary>
        public static WorkflowNodeVM CreateFromType(WorkflowNodeType nodeType)
        {
            return nodeType switch
            {
                WorkflowNodeType.Stage => new WorkflowNodeStageVM(),
                WorkflowNodeType.StageAction => new WorkflowNodeStageActionVM { OnlyForAgent = true },
                WorkflowNodeType.RuleAction => new WorkflowNodeRuleActionVM(),
                WorkflowNodeType.Approval => new WorkflowNodeApprovalVM(),
                WorkflowNodeType.Condition => new WorkflowNodeConditionVM(),
                WorkflowNodeType.Form => new WorkflowNodeFormVM(),
                _ => throw new NotImplementedException()
            };
        }

        public static WorkflowNodeVM CreateFromType(WorkflowNodeType nodeType, List<LanguageCode> avalaibleLanguages) 
        {
            var vm = CreateFromType(nodeType);
            vm.Name = new TranslationInlineVM(avalaibleLanguages);
            vm.Description = new TranslationInlineVM(avalaibleLanguages);

            // NameId takes the id of the fresh name translation. DescriptionId is left unset here.
            vm.NameId = vm.Name.Id;
            return vm;
        }

        public static WorkflowNodeVM CreateFromDto(WorkflowNodeDto dto, List<LanguageCode> avalaibleLanguages)
        {
            // The DTO decides the subclass, and the subclass override of AssignFrom then adds its
            // own fields on top of the base copy.
            var nodeType = WorkflowDiagramNodeVM.GetNodeType(dto);
            var vm = CreateFromType(nodeType);
            vm.AssignFrom(dto, avalaibleLanguages);

            return vm;
        }

        protected virtual void AssignFrom(WorkflowNodeDto dto, List<LanguageCode> avalaibleLanguages)
        {
            Id = dto.Id;

            NameOld = dto.NameOld;
            // An explicit NameId on the DTO wins over the id of its Name translation. A missing
            // Name becomes an empty inline translation for the languages, so the form always has
            // an object to render.
            NameId = dto.NameId ?? dto.Name?.Id;
            Name = dto.Name == null ? new TranslationInlineVM(avalaibleLanguages) : TranslationInlineVM.FromDto(dto.Name, avalaibleLanguages);
            NameTranslated = dto.NameTranslated;

            DescriptionOld = dto.DescriptionOld;
            DescriptionId = dto.DescriptionId ?? dto.Description?.Id;
            Description = dto.Description == null ? new TranslationInlineVM(avalaibleLanguages) : TranslationInlineVM.FromDto(dto.Description, avalaibleLanguages);
            DescriptionTranslated = dto.DescriptionTranslated;

            // A DTO without a workflow id leaves WorkflowId as Guid.Empty.
            WorkflowId = dto.WorkflowId ?? Guid.Empty;
            WorkflowName = dto.Workflow?.Name;

            X = dto.X;
            Y = dto.Y;
        }


        /// <summary>
        /// Always returns a DTO. Null entries become an empty entry list rather than null.
        /// </summary>
        protected TranslationDto GetNameDto()
        {
            return new TranslationDto
            {
                Id = Name.Id,
                Key = Name.Key,
                Entries = Name.Entries?.ConvertAll(x => new TranslationEntryDto
                {
                    Id = x.Id,
                    LanguageCode = x.LanguageCode,
                    Text = x.Text
                }) ?? new()
            };
        }
        protected TranslationDto GetDescriptionDto()
        {
            // Returns null when there are no entries or every text is blank. For example, texts ""
            // and "  " give null. Otherwise null texts are sent as "".
            if (Description?.Entries == null || Description.Entries.All(x => string.IsNullOrWhiteSpace(x.Text)))
                return null;

            return new TranslationDto
            {
                Id = Description.Id,
                Key = Description.Key,
                Entries = Description.Entries.ConvertAll(x => new TranslationEntryDto
                {
                    Id = x.Id,
                    LanguageCode = x.LanguageCode,
                    Text = x.Text ?? "",
                })
            };
        }

        protected T AssignCreateTranslationIds<T>(T command) where T : CreateWorkflowNodeCommand
        {
            // A non-empty Name id wins; an empty or missing one falls back to NameId. The
            // command's Description must already be set, as the object initializers do before this
            // call.
            command.NameId = Name?.Id is Guid id && id != Guid.Empty ? id : NameId;
            command.NameOld = NameOld;

            // On create, a description id is sent only when the command carries a description, so
            // a blank description gets a null id.
            command.DescriptionId = command.Description is not null ? Description?.Id is Guid idd && idd != Guid.Empty ? idd : DescriptionId : null;
            command.DescriptionOld = DescriptionOld;

            return command;
        }

        protected T AssignUpdateTranslationIds<T>(T command) where T : UpdateWorkflowNodeCommand
        {
            command.NameId = Name?.Id is Guid id && id != Guid.Empty ? id : NameId;
            command.NameOld = NameOld;

            // On update, DescriptionId is still sent when the command carries no description.
            command.DescriptionId = command.Description is not null ? Description?.Id is Guid idd && idd != Guid.Empty ? idd : DescriptionId : DescriptionId;
            command.DescriptionOld = DescriptionOld;

            return command;
        }

        public abstract CreateWorkflowNodeCommand GetCreateCommand();
        public abstract UpdateWorkflowNodeCommand GetUpdateCommand();
    }
}
