/*
 * Holds the credentials and connection settings for sending an issue comment to a Pelbefen
 * instance. It mirrors the issue-transfer params: a username, an encrypted password, the instance
 * URL, a DralaDex id and a flag that skips SSL checks.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common.Dtos;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Shared.Cryptography;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class PelbefenTransferIssueCommentActionParams
{
	public string Username { get; set; }
	public string EncryptedPassword { get; set; }
	public string PelbefenInstanceUrl { get; set; }
	public Guid DralaDexId { get; set; }

    /// <summary>
    /// There could be issues if HTTPS is not configured with the draladex domain properly. We give users ability
    /// to skip ssl checking in our actions to establish a connection with an agent's draladex.
    /// </summary>
    public bool DisableSSL { get; set; }

	/// <summary>
	/// This decrypts again on each call. No plain-text password is stored on the object.
	/// </summary>
	public string DecryptPassword() => SecretCryptography.Decrypt(EncryptedPassword);
}
