/*
 * Copies a local help-desk issue, with its file attachments, to a remote Pelbefen instance.
 * DoActionAsync logs in with the stored credentials and keeps the token for two clients: an
 * HttpClient used for the file uploads and a WebApiClient used to create the issue. Attachments
 * are uploaded first, and their temporary ids go into the attribute list. Local type, category,
 * priority and attribute ids are replaced by their external keys before the create call. The
 * remote id that comes back is written as the local issue's external key.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common.Dtos;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Cryptography;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

/// <summary>
/// Only the encrypted password is a property. Serializing these params therefore carries the
/// encrypted form, and plain text exists only when DecryptPassword is called.
/// </summary>
public class PelbefenTransferIssueActionParams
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

	public string DecryptPassword() => SecretCryptography.Decrypt(EncryptedPassword);
}

public class PelbefenTransferIssueAction : IssueAction, IRuleAction
{
	private readonly PelbefenTransferIssueActionParams _params;
	private readonly ILogger<PelbefenTransferIssueAction> _logger;
	private readonly IServiceProvider _serviceProvider;
	private readonly IHttpClientFactory _clientFactory;
	private readonly DAOContext _context;
	private readonly Guid _issueId;
	private readonly IMapper _mapper;

	public bool IsQueuable { get; set; } = true;

	/// <summary>
	/// GetService returns null for services that are not registered, so a missing logger, factory
	/// or mapper only fails later, when it is first used.
	/// </summary>
	public PelbefenTransferIssueAction(Guid issueId, PelbefenTransferIssueActionParams @params, DAOContext context, IServiceProvider serviceProvider, Guid ruleActionId, Guid? ruleId) 
		: base(issueId, ruleActionId, ruleId, null, context)
	{
		_logger = serviceProvider.GetService<ILogger<PelbefenTransferIssueAction>>();
		_serviceProvider = serviceProvider;
		this._params = @params;
		_context = context;
		_clientFactory = serviceProvider.GetService<IHttpClientFactory>();
		_mapper = serviceProvider.GetService<IMapper>();
		_issueId = issueId;
	}

	public Task AddToQueueAsync()
	{
		// The queued payload is the JSON of the params, which includes EncryptedPassword but not
		// the decrypted value.
		return AddToQueueAsync(JsonConvert.SerializeObject(_params), false);
	}

	public async Task DoActionAsync()
	{
		var authService = new AuthServiceAction(_clientFactory, _params.DisableSSL);
		_logger.LogInformation($"[Pelbefen issue transfer] Authenticating with Pelbefen...");
		// Authentication must succeed first, because its token is attached to both the upload
		// client and the API client below.
		var res = await authService.SendPelbefenAsync(_params.PelbefenInstanceUrl, new PelbefenLoginActionRequestDto(_params.DralaDexId, _params.Username, _params.DecryptPassword()));
		_logger.LogInformation($"[Pelbefen issue transfer] Authenticated.");

		var pelbefenApi = _clientFactory.CreateClient();

        if(_params.DisableSSL)
        {
 		    var httpHandler = new HttpClientHandler
			{
				ServerCertificateCustomValidationCallback = (sender, certificate, chain, sslPolicyErrors) => true
			};
            pelbefenApi = new HttpClient(httpHandler);
        } 

		// The Uri constructor throws if PelbefenInstanceUrl is not an absolute URL.
		pelbefenApi.BaseAddress = new Uri(_params.PelbefenInstanceUrl);
		pelbefenApi.DefaultRequestHeaders.Add("Authorization", "Bearer " + res.AuthenticationToken);

		// Get issue and its attachments
		var issue = await _context.IssueRepository.GetIssueAsNoTracking(_issueId);

		// Nothing has been sent to the remote side yet, but the login above has already happened.
		if(issue is null)
			throw new Exception($"[Pelbefen issue transfer] Issue for id: '{_issueId}' was not found.");

		var attachmentFileIds = _context.FileResourceRepository.GetAllAssociatedWithIssue(issue.Id)
			.Data
			.Select(x => (x.Id, x.Name));

		// Uploads run before the issue is created, so the create command can refer to the files'
		// temporary ids.
		var attachments = await UploadAndGetContentAttachments(attachmentFileIds, pelbefenApi);
		var apiClient = new WebApiClient(_clientFactory, _serviceProvider, _mapper, disableSsl: _params.DisableSSL);
		apiClient.SetAuthenticationToken(res.AuthenticationToken);
		apiClient.SetBaseAddress(_params.PelbefenInstanceUrl);

		// The remote side expects its own ids, so the local type and category are sent through
		// their stored external keys.
		var externalIssueTypeId = _context.IssueTypeRepository.GetExternalKeyAsGuid(issue.IssueTypeId);
		var externalIssueCategoryId = _context.IssueCategoryRepository.GetExternalKeyAsGuid(issue.IssueCategoryId);

		var api = new Web.ApiClient.IssueClient(apiClient);

		_logger.LogInformation($"[Pelbefen issue transfer] Transfering issue...");
		var attributeValues = await GetAttributeValueList(issue);
		// The attachment attribute is always appended, even when the issue has no files.
		await IncludeAttachments(attributeValues, attachments);

		// Sending the local issue id as ExternalKey links the remote issue back to this one.
		var response = await api.CreateAsync(new CreateIssueCommand
		{
			IssueTypeId = externalIssueTypeId,
			IssueCategoryId = externalIssueCategoryId,
			ExternalKey = _issueId.ToString(),
			AttributeValueList = attributeValues
		});

		// The status check has to come before reading response.Content.Id.
		await response.EnsureStatusCodeAsync();
		_logger.LogInformation($"[Pelbefen issue transfer] Transfering issue completed. Issue id: '{response.Content.Id}'.");

		// Edit created issue external key value to the issue id
		await _context.IssueRepository.EditIssueExternalKeyWithCommit(issue.Id, response.Content.Id.ToString());
	}

	/// <summary>
	/// Builds the subject, description and priority attributes, plus the asset serial number when
	/// the issue has one, each keyed by the attribute's external Guid.
	/// </summary>
	private async Task<List<AttributeValueForManipulationDto>> GetAttributeValueList(Issue issue)
	{
		issue.AttributeValues = await context.IssueAttributeValue.GetAllForIssueIncludeAttributeDefinitionAsNoTracking(issue.Id);
		// Value on the nullable result throws InvalidOperationException when no external key
		// exists for that system code.
		var issueSubject = (await _context.AttributeDefinitionDAORepository.GetAttributeExternalKeyAsGuidBySystemCode(SystemAttributeCode.IssueSubject)).Value;
		var issueDescription = (await _context.AttributeDefinitionDAORepository.GetAttributeExternalKeyAsGuidBySystemCode(SystemAttributeCode.IssueDescription)).Value;
		var issuePriority = (await _context.AttributeDefinitionDAORepository.GetAttributeExternalKeyAsGuidBySystemCode(SystemAttributeCode.IssuePriority)).Value;
		_ = (await _context.AttributeDefinitionDAORepository.GetAttributeExternalKeyAsGuidBySystemCode(SystemAttributeCode.IssueStatus)).Value;

		// Unlike the system attributes above, the serial-number attribute is found by its name.
		var issueAssetSerialNo = _context.AttributeDefinitionDAORepository.GetExternalKeyByNameAsGuid("IssueAssetSerialNo");

		// Comparison is by string, so the stored ExternalKey must match the Guid's default
		// lowercase hyphenated form.
		var issueAssetSerialNoAttribute = issue.AttributeValues
			.Where(x => x.Attribute.ExternalKey == issueAssetSerialNo.ToString())
			.FirstOrDefault();

		// This requires the issue to have a priority whose external key parses as a Guid;
		// otherwise Value or Parse throws.
		var issuePriorityExternalKey = Guid.Parse(_context.IssuePriorityRepository.GetExternalKey(issue.IssuePriorityId.Value));

		var attributes = new List<AttributeValueForManipulationDto>()
        {
            new()
            {
                DataType = (int)AttributeDataType.String,
                StringValue = issue.Subject,
                AttributeId = issueSubject
            },
            new()
            {
                DataType = (int)AttributeDataType.String,
                StringValue = issue.Description,
                AttributeId = issueDescription,
            },
            new()
            {
                DataType = (int)AttributeDataType.DictionaryValue,
                IdValue = issuePriorityExternalKey,
                AttributeId = issuePriority
            }
        };

		if(issueAssetSerialNoAttribute != null)
		{
			attributes.Add(new AttributeValueForManipulationDto()
			{
				DataType = (int)AttributeDataType.String,
				StringValue = issueAssetSerialNoAttribute.StringValue,
				AttributeId = issueAssetSerialNo,
			});
		}

		return attributes;
	}

	/// <summary>
	/// Files upload one at a time, so the result keeps the input order and pairs each temporary id
	/// with the original file name.
	/// </summary>
	private async Task<List<(Guid temporaryFileId, string temporaryFileName)>> UploadAndGetContentAttachments(IEnumerable<(Guid Id, string Name)> fileIds, HttpClient pelbefenApi)
	{
		var pelbefenActionExtention = new PelbefenActionExtension(_context, pelbefenApi);

		var createdFileIds = new List<(Guid, string)>();

		_logger.LogInformation($"[Pelbefen issue transfer] Uploading file attachments...");
		var counter = 1;
		foreach (var (fileId, fileName) in fileIds)
		{
			var temporaryFileId = await pelbefenActionExtention.UploadFileAsync(fileId, _params.DralaDexId);
			// This is logged after the upload finishes. Count() enumerates the file sequence again
			// on every pass.
			_logger.LogInformation($"Uploading '{fileId}' {counter}/{fileIds.Count()}");
			createdFileIds.Add((temporaryFileId, fileName));
			counter++;
		}
        
		_logger.LogInformation($"[Pelbefen issue transfer] Uploading files completed. Total of {createdFileIds.Count}.");
		return createdFileIds;
	}

	/// <summary>
	/// For files a.txt and b.png, this adds one attribute with both temporary ids and StringValue
	/// "a.txt,b.png". With no files, it adds an empty id list and an empty string.
	/// </summary>
	private async Task IncludeAttachments(List<AttributeValueForManipulationDto> attributes, List<(Guid temporaryFileId, string temporaryFileName)> fileIds)
	{
		var issueAttachmentAttributeId = await _context.AttributeDefinitionDAORepository.GetAttributeExternalKeyAsGuidBySystemCode(SystemAttributeCode.IssueAttachments);
		// Failing here stops the transfer before any issue is created remotely.
		if (!issueAttachmentAttributeId.HasValue)
			throw new Exception("[Pelbefen transfer issue] Issue attachment attribute id has no value.");

		attributes.Add(new AttributeValueForManipulationDto()
		{
			AttributeId = issueAttachmentAttributeId.Value,
			DataType = (int)AttributeDataType.DictionaryValue,
			FileRepositoryType = Shared.FileRepositoryType.DataBase,
			IdValueList = fileIds.Select(x => x.temporaryFileId).ToList(),
			StringValue = string.Join(',', fileIds.Select(x => x.temporaryFileName))
		});
	}
}
