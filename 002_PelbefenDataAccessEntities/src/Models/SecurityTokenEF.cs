/*
 * Stored token value with its SecurityTokenType, creation and expiration times, and an optional
 * Parameters string. It has no navigations.
 */
using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Entities.Models;

public class SecurityTokenEF : HorizonEntityBase
{
    public string Value { get; set; }
    public SecurityTokenType TokenType { get; set; }
    public DateTime ExpirationDate { get; set; }
    public DateTime CreatedDate { get; set; }
    public string? Parameters { get; set; }
}
