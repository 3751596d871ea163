/*
 * Returns the first non-blank value among AccountId, Key and Username, in that order. It returns
 * null for a null user or when all three are blank.
 */
using Atlassian.Jira;
using Pelbefen.BusinessLogic.Services.Jira.Models;

namespace Pelbefen.BusinessLogic.Services.Jira.Extensions
{
    public static class JiraExtensions
    {
        public static string GetIdentifier(this Atlassian.Jira.JiraUser user)
        {
            if (!string.IsNullOrWhiteSpace(user?.AccountId)) { return user.AccountId; }
            if (!string.IsNullOrWhiteSpace(user?.Key)) { return user.Key; }
            if (!string.IsNullOrWhiteSpace(user?.Username)) { return user.Username; }
            return null;
        }
    }
}
