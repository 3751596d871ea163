/*
 * Turns an issue's creation time into an AES-encrypted token and back, so with the same password a
 * token yields the creation time.
 */
using Newtonsoft.Json;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities;
using System;

namespace Pelbefen.Domain.Entities.HelpDesk
{
    public static class IssueAccessToken
    {
        public static string GenerateString(Issue issue, string tokenPassword)
        {
            // Only second precision is kept, and a null CreatedDate encodes DateTime.MinValue.
            var text = issue.CreatedDate.GetValueOrDefault().ToString("yyMMddHHmmss");
            return new AesOperation(tokenPassword).EncryptString(text);
        }

        public static DateTime GetIssueCreationTime(string token, string tokenPassword)
        {
            var text = new AesOperation(tokenPassword).DecryptString(token);
            return DateTime.ParseExact(text, "yyMMddHHmmss", null);
        }
    }
}
