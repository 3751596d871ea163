/*
 * Converts an issue date-difference condition between stored rule, SLA and workflow condition DTOs
 * and the create and update commands for each of those three owners. The condition is kept as two
 * objects: LeftArgument holds the two substraction attributes, each an attribute id plus a
 * DateTimeNow flag, and RightArgument holds the threshold value and time unit. The DTO
 * constructors parse each half from its own JSON column. The builders flatten both halves into the
 * command's fields, and the rule builders first let AutoMapper fill the command from this object.
 */
using AutoMapper;
using Microsoft.AspNetCore.Mvc.Rendering;
using Newtonsoft.Json;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.Console.Models.HelpDesk.RuleCondition;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using System;
using System.ComponentModel.DataAnnotations;
using System.IO.Compression;
using System.Reflection.Emit;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueDateDifferenceParamsVM : BaseConditionParamsVM
    {
        /// <summary>
        /// Left part of the equation
        /// </summary>
        public DateDifferenceLeftArgumentConditionParams LeftArgument { get; set; }

        /// <summary>
        /// Right part of the equation
        /// </summary>
        public DateDifferenceRightArgumentConditionParams RightArgument { get; set; }
        public override int ConditionType => (int)RuleConditionType.IssueDateDifference;

        /// <summary>
        /// Both halves are created up front, so the builders below can read their members on a new
        /// object without hitting null.
        /// </summary>
        public IssueDateDifferenceParamsVM() : base()
        {
            LeftArgument = new DateDifferenceLeftArgumentConditionParams();
            RightArgument = new DateDifferenceRightArgumentConditionParams();
        }

        public IssueDateDifferenceParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            // LeftOperandValue must hold the JSON of the left half and RightOperandValue that of
            // the right half. A JSON null in either leaves that half null, and the builders below
            // then throw when they read it.
            LeftArgument = JsonConvert.DeserializeObject<DateDifferenceLeftArgumentConditionParams>(condition.LeftOperandValue);
            RightArgument = JsonConvert.DeserializeObject<DateDifferenceRightArgumentConditionParams>(condition.RightOperandValue);
        }

        public IssueDateDifferenceParamsVM(SLAConditionDto condition) : base(condition)
        {
            LeftArgument = JsonConvert.DeserializeObject<DateDifferenceLeftArgumentConditionParams>(condition.LeftOperandValue);
            RightArgument = JsonConvert.DeserializeObject<DateDifferenceRightArgumentConditionParams>(condition.RightOperandValue);
        }

        public IssueDateDifferenceParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            LeftArgument = JsonConvert.DeserializeObject<DateDifferenceLeftArgumentConditionParams>(condition.LeftOperandValue);
            RightArgument = JsonConvert.DeserializeObject<DateDifferenceRightArgumentConditionParams>(condition.RightOperandValue);
        }

        /// <summary>
        /// The mapper builds the command from this object first, and the six assignments after it
        /// replace whatever the mapper put in those members. Both the left and the right
        /// substraction attributes are read from LeftArgument, which holds all four of those
        /// values, while RightArgument supplies only the threshold and the unit.
        /// </summary>
        public CreateIssueDateDifferenceRuleConditionCommand GetCreateCommand(IMapper mapper)
        {
            CreateIssueDateDifferenceRuleConditionCommand command = mapper.Map<CreateIssueDateDifferenceRuleConditionCommand>(this);
            command.LeftSubstractionAttributeId = LeftArgument.LeftSubstractionAttributeId;
            command.LeftSubstractionAttributeDateTimeNow = LeftArgument.LeftSubstractionAttributeDateTimeNow;
            command.RightSubstractionAttributeId = LeftArgument.RightSubstractionAttributeId;
            command.RightSubstractionAttributeDateTimeNow = LeftArgument.RightSubstractionAttributeDateTimeNow;
            command.ThresholdValue = RightArgument.ThresholdValue;
            command.TimeUnit = RightArgument.TimeUnit;
            return command;
        }

        /// <summary>
        /// This is the same flattening as the create builder but into the update command type. Any
        /// owner id comes only from the mapper step, since none is set explicitly here.
        /// </summary>
        public UpdateIssueDateDifferenceConditionCommand GetUpdateCommand(IMapper mapper)
        {
            UpdateIssueDateDifferenceConditionCommand command = mapper.Map<UpdateIssueDateDifferenceConditionCommand>(this);
            command.LeftSubstractionAttributeId = LeftArgument.LeftSubstractionAttributeId;
            command.LeftSubstractionAttributeDateTimeNow = LeftArgument.LeftSubstractionAttributeDateTimeNow;
            command.RightSubstractionAttributeId = LeftArgument.RightSubstractionAttributeId;
            command.RightSubstractionAttributeDateTimeNow = LeftArgument.RightSubstractionAttributeDateTimeNow;
            command.ThresholdValue = RightArgument.ThresholdValue;
            command.TimeUnit = RightArgument.TimeUnit;
            return command;
        }

        /// <summary>
        /// Unlike the rule builders this one uses no mapper: the owner comes from SLADefinitionId,
        /// and the action type is the integer SLAConditionActionTypeId cast to
        /// SLAConditionActionType. Reading .Value on either throws if it is unset, and the cast
        /// does not check that the number names a defined enum member.
        /// </summary>
        public CreateIssueDateDifferenceSLAConditionCommand GetCreateSLAConditionCommand()
        {
            return new CreateIssueDateDifferenceSLAConditionCommand()
            {
                ActionType = (SLAConditionActionType)SLAConditionActionTypeId.Value,
                SLADefinitionId = SLADefinitionId.Value,
                LeftSubstractionAttributeId = LeftArgument.LeftSubstractionAttributeId,
                LeftSubstractionAttributeDateTimeNow = LeftArgument.LeftSubstractionAttributeDateTimeNow,
                RightSubstractionAttributeId = LeftArgument.RightSubstractionAttributeId,
                RightSubstractionAttributeDateTimeNow = LeftArgument.RightSubstractionAttributeDateTimeNow,
                ThresholdValue = RightArgument.ThresholdValue,
                TimeUnit = RightArgument.TimeUnit,
            };
        }
        /// <summary>
        /// The update variant leaves out the SLA definition id and the action type, carrying only
        /// the six date-difference values.
        /// </summary>
        public UpdateIssueDateDifferenceSLAConditionCommand GetUpdateSLAConditionCommand()
        {
            return new UpdateIssueDateDifferenceSLAConditionCommand()
            {
                LeftSubstractionAttributeId = LeftArgument.LeftSubstractionAttributeId,
                LeftSubstractionAttributeDateTimeNow = LeftArgument.LeftSubstractionAttributeDateTimeNow,
                RightSubstractionAttributeId = LeftArgument.RightSubstractionAttributeId,
                RightSubstractionAttributeDateTimeNow = LeftArgument.RightSubstractionAttributeDateTimeNow,
                ThresholdValue = RightArgument.ThresholdValue,
                TimeUnit = RightArgument.TimeUnit,
            };
        }

        /// <summary>
        /// WorkflowId.Value throws if no workflow id is set, and the other six values are copied as
        /// in the SLA builder.
        /// </summary>
        public CreateIssueDateDifferenceWorkflowConditionCommand GetCreateWorkflowConditionCommand()
        {
            return new CreateIssueDateDifferenceWorkflowConditionCommand()
            {
                WorkflowId = WorkflowId.Value,
                LeftSubstractionAttributeId = LeftArgument.LeftSubstractionAttributeId,
                LeftSubstractionAttributeDateTimeNow = LeftArgument.LeftSubstractionAttributeDateTimeNow,
                RightSubstractionAttributeId = LeftArgument.RightSubstractionAttributeId,
                RightSubstractionAttributeDateTimeNow = LeftArgument.RightSubstractionAttributeDateTimeNow,
                ThresholdValue = RightArgument.ThresholdValue,
                TimeUnit = RightArgument.TimeUnit,
            };
        }
        /// <summary>
        /// As with the other update builders, no owner id is included, only the six values taken
        /// from the two halves.
        /// </summary>
        public UpdateIssueDateDifferenceWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
        {
            return new UpdateIssueDateDifferenceWorkflowConditionCommand()
            {
                LeftSubstractionAttributeId = LeftArgument.LeftSubstractionAttributeId,
                LeftSubstractionAttributeDateTimeNow = LeftArgument.LeftSubstractionAttributeDateTimeNow,
                RightSubstractionAttributeId = LeftArgument.RightSubstractionAttributeId,
                RightSubstractionAttributeDateTimeNow = LeftArgument.RightSubstractionAttributeDateTimeNow,
                ThresholdValue = RightArgument.ThresholdValue,
                TimeUnit = RightArgument.TimeUnit,
            };
        }
    }
}
