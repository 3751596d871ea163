/*
 * Holds the left operand (a value or an attribute id), the right operand, the operator and a
 * condition type for a rule condition. Newtonsoft.Json leaves every one of these properties out
 * when it serializes the object.
 */
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
public class ConditionParams
{
 [JsonIgnore]
        public string LeftOperandValue { get; set; } = null!;


    [JsonIgnore]
    public Guid? LeftOperandAttriuteId { get; set; } = null;

    [JsonIgnore]
    public string RightOperandValue { get; set; } = null!;

    [JsonIgnore]
    public string Operator { get; set; } = null!;

    [JsonIgnore]
    public int? ConditionType { get; set; } = null;

    public ConditionParams() { }
    /// <summary>
    /// Copies both operands, the attribute id and the operator from c.
    /// </summary>
    public ConditionParams(ConditionParams c)
    {
        LeftOperandValue = c.LeftOperandValue;
        LeftOperandAttriuteId = c.LeftOperandAttriuteId;
        RightOperandValue = c.RightOperandValue;
        Operator = c.Operator;
    }
}
