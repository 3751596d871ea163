namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    /// <summary>
    /// Names stored as a condition's left operand by the condition kinds that have a single operand.
    /// </summary>
    public static class RuleConditionConstants
    {
        public static class LeftOperands
        {
            public const string IssuePersonHasAnySubordinates = nameof(IssuePersonHasAnySubordinates);
            public const string IssueRelatedPersonIsAbsent = nameof(IssueRelatedPersonIsAbsent);
            public const string KnowledgeBasePostLastRateValue = nameof(KnowledgeBasePostLastRateValue);
            public const string LastGeneratedAssetProtocolType = nameof(LastGeneratedAssetProtocolType);
            public const string LastUpdatedAssetAttribute = nameof(LastUpdatedAssetAttribute);
            public const string RecipientEmailCc = nameof(RecipientEmailCc);
        }
    }
}
