/*
 * Holds the list of string values for a dictionary-based rule condition, read from the JSON in the
 * right operand.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

public class DictionaryConditionParams : ConditionParams
{
    public List<string> DictionaryValues { get; set; }


    public DictionaryConditionParams()
    {

    }

    public DictionaryConditionParams(ConditionParams c) : base(c)
    {
        // Deserializes the whole right operand into a temporary instance and keeps only its
        // DictionaryValues.
        DictionaryValues = JsonConvert.DeserializeObject<DictionaryConditionParams>(c.RightOperandValue).DictionaryValues;
    }

}
