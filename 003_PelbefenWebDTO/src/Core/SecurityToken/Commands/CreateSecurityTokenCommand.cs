/*
 * Create command carrying a token string and its SecurityTokenType, with no validation attributes
 * on either.
 */
using MediatR;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.SecurityToken.Commands;

public class CreateSecurityTokenCommand : CreateCommand
{
    public string Value { get; set; }
    public SecurityTokenType TokenType { get; set; }
}
