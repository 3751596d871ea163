/*
 * Decides whether an uploaded file is accepted by checking its extension and content type against
 * allow-lists stored in configuration. ValidateFile loads both lists and hands them to IsAllowed,
 * which requires both checks to pass. Each list is split into wildcard patterns and matched
 * case-insensitively. An empty list, or a list holding "*", allows everything.
 */
using Path = System.IO.Path;
using Microsoft.AspNetCore.Http;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Shared;
using System.IO.Enumeration;

namespace Pelbefen.BusinessLogic.Helpers;
public class FileHelper
{
    public static async Task<bool> ValidateFile(IFormFile file, DAOContext context)
    {
        // When the key has no entry, FirstOrDefault gives null, which parses to an empty list and
        // so allows every extension.
        string? allowedExtensionsExpr = (await context.Configuration.GetByKey(ConfigurationKey.AttachmentAllowedFileExtensions)).Data.FirstOrDefault()?.Value;
        string? allowedContentTypesExpr = (await context.Configuration.GetByKey(ConfigurationKey.AttachmentAllowedFileContentTypes)).Data.FirstOrDefault()?.Value;

        return IsAllowed(file.FileName, file.ContentType, allowedExtensionsExpr, allowedContentTypesExpr);
    }

    public static bool IsAllowed(string fileName, string contentType, string? allowedExtensionsExpr, string? allowedContentTypesExpr)
        => IsExtensionAllowed(fileName, allowedExtensionsExpr)
        && IsContentTypeAllowed(contentType, allowedContentTypesExpr);

    public static bool IsExtensionAllowed(string fileName, string? allowedExtensionsExpr)
    {
        var extensions = ParseExpressions(allowedExtensionsExpr)
            .Select(x => x.TrimStart('*').TrimStart('.'))
            .ToList();

        // "*.pdf; .DOCX" becomes "pdf" and "DOCX". An entry such as "*." or "." trims to "" and
        // opens the list to any file.
        if (extensions.Count == 0 || extensions.Any(x => x is "" or "*")) return true;

        var name = Path.GetFileName(fileName ?? "").Trim();
        // When a list is active, a name without an extension, such as "README", is rejected.
        if (string.IsNullOrWhiteSpace(Path.GetExtension(name).TrimStart('.'))) return false;

        // Patterns are wildcards, so "doc*" accepts both "doc" and "docx".
        return extensions.Any(expr => FileSystemName.MatchesSimpleExpression(expr, Path.GetExtension(name).TrimStart('.'), ignoreCase: true));
    }

    public static bool IsContentTypeAllowed(string contentType, string? allowedContentTypesExpr)
    {
        var exprs = ParseExpressions(allowedContentTypesExpr);
        if (exprs.Length == 0 || exprs.Contains("*")) return true;
        if (string.IsNullOrWhiteSpace(contentType)) return false;

        return exprs.Any(expr => FileSystemName.MatchesSimpleExpression(expr, contentType.Trim(), ignoreCase: true));
    }

    private static readonly char[] ExpressionSeparators = [';', ',', ' ', '\t', '\r', '\n'];
    /// <summary>
    /// "pdf, docx\njpg" splits into three entries, and empty pieces between separators are dropped.
    /// </summary>
    private static string[] ParseExpressions(string? expr) => (expr ?? "").Split(ExpressionSeparators, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
}
