/*
 * Condition parameters for an SLA remaining-time threshold on a named field, used by rules and
 * workflows. Stored thresholds are in seconds; the DTO constructors convert them to whole hours
 * when they divide evenly and to minutes otherwise, and ThresholdValueInSeconds converts back when
 * commands are built. All four command builders send seconds, not the displayed unit.
 */
namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;

using Newtonsoft.Json;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

public class SLARemainingTimeConditionParamsVM : BaseConditionParamsVM
{
    public string FieldName { get; set; }

    public int ThresholdValue { get; set; }

    public string TimeUnit { get; set; }

    public override int ConditionType { get { return 10; } }

    public SLARemainingTimeConditionParamsVM()
    {
            
    }

    public SLARemainingTimeConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
    {
        this.FieldName = condition.LeftOperandValue;
        // The stored JSON is read as this same type, so its ThresholdValue holds seconds, not the
        // displayed unit.
        var thresholdValueInSeconds = JsonConvert.DeserializeObject<SLARemainingTimeConditionParamsVM>(condition.RightOperandValue).ThresholdValue;
        var minutes = TimeSpan.FromSeconds(thresholdValueInSeconds).TotalMinutes;

        // Whole hours are shown in hours: 7200 seconds gives 120 minutes, 120 % 60 == 0, so 2 h;
        // 5400 seconds gives 90 minutes and stays 90 min; 90 seconds gives 1.5 minutes, truncated
        // to 1 min; zero seconds lands here as 0 h.
        if (minutes % 60 == 0)
        {
            this.ThresholdValue = (int)(minutes / 60);
            this.TimeUnit = "h";
        }
        else
        {
            this.ThresholdValue = (int)minutes;
            this.TimeUnit = "min";
        }
    }

    /// <summary>
    /// Same seconds-to-unit conversion as the rule constructor, applied to a workflow condition.
    /// </summary>
    public SLARemainingTimeConditionParamsVM(WorkflowConditionDto condition) : base(condition)
    {
        this.FieldName = condition.LeftOperandValue;
        var thresholdValueInSeconds = JsonConvert.DeserializeObject<SLARemainingTimeConditionParamsVM>(condition.RightOperandValue).ThresholdValue;
        var minutes = TimeSpan.FromSeconds(thresholdValueInSeconds).TotalMinutes;

        if (minutes % 60 == 0)
        {
            this.ThresholdValue = (int)(minutes / 60);
            this.TimeUnit = "h";
        }
        else
        {
            this.ThresholdValue = (int)minutes;
            this.TimeUnit = "min";
        }
    }

    /// <summary>
    /// Converts the displayed value back to seconds: 2 h gives 7200, 90 min gives 5400. Any other
    /// unit yields 0, and TimeUnit must not be null because Equals is called on it.
    /// </summary>
    public int ThresholdValueInSeconds
    {
        get
        {
            if (TimeUnit.Equals("h"))
            {
                return (int)TimeSpan.FromHours(this.ThresholdValue).TotalSeconds;
            }
            else if (TimeUnit.Equals("min"))
            {
                return (int)TimeSpan.FromMinutes(this.ThresholdValue).TotalSeconds;
            }

            return 0;
        }
    }

    /// <summary>
    /// RuleId must hold a value before this is called, since its Value is read directly.
    /// </summary>
    public CreateIssueSLARemainingTimeConditionCommand GetCreateRuleConditionCommand()
    {
        return new CreateIssueSLARemainingTimeConditionCommand
        {
            RuleId = RuleId.Value,
            FieldName = FieldName,
            ThresholdValue = ThresholdValueInSeconds,
        };
    }

    public UpdateIssueSLARemainingTimeConditionCommand GetUpdateRuleConditionCommand()
    {
        return new UpdateIssueSLARemainingTimeConditionCommand
        {
            FieldName = this.FieldName,
            ThresholdValue = ThresholdValueInSeconds,
        };
    }

    public CreateIssueSLARemainingTimeWorkflowConditionCommand GetCreateWorkflowConditionCommand()
    {
        return new CreateIssueSLARemainingTimeWorkflowConditionCommand
        {
            WorkflowId = WorkflowId.Value,
            FieldName = FieldName,
            ThresholdValue = ThresholdValueInSeconds,
        };
    }

    /// <summary>
    /// Like the rule update, only field name and threshold in seconds are set.
    /// </summary>
    public UpdateIssueSLARemainingTimeWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
    {
        return new UpdateIssueSLARemainingTimeWorkflowConditionCommand
        {
            FieldName = FieldName,
            ThresholdValue = ThresholdValueInSeconds,
        };
    }
}
