/*
 * Mirrors the projects of a GitLab group into a text dictionary, one dictionary value per project.
 * DoActionAsync builds an authenticated HttpClient from the params, reads and deserializes the
 * JSON project list, and checks the target dictionary. For each project it then adds or updates a
 * value keyed by the project id, committing and regenerating full-path values after every project.
 * AddToQueueAsync instead hands the serialized params to the base queue.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Shared.Cryptography;
using Pelbefen.Shared.Helpdesk;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    /// <summary>
    /// Settings stored as JSON when the action is queued. Both tokens stay encrypted here and are
    /// decrypted only when a request header is built.
    /// </summary>
    public class GitLabGetProjectsActionParams
    {
        public string PersonalAccessTokenEncrypted { get; set; }
        public string GroupName { get; set; }
        public string CustomUrl { get; set; }
        public Guid? DictionaryDefinitionId { get; set; }
        public EGitLabHostType HostType { get; set; }
        public string BearerTokenEncrypted { get; set; }
        public bool DisableSSL { get; set; }


        public string DecryptPersonalAccessToken()
        {
            return SecretCryptography.Decrypt(PersonalAccessTokenEncrypted);
        }

        public string DecryptBearer()
        {
            return SecretCryptography.Decrypt(BearerTokenEncrypted);
        }

    }

    /// <summary>
    /// Holds a subset of each element of the projects JSON array; Newtonsoft ignores any other
    /// fields in the response.
    /// </summary>
    public class GitLabProjectDto
    {
        public int Id { get; set; }
        public string Name{ get; set; }
        public bool Archived { get; set; }
    }

    public class GitLabGetProjectsAction : IssueAction, IRuleAction
    {
        /// <summary>
        /// Defaults to true here, while the other actions copy this flag from their params.
        /// </summary>
        public bool IsQueuable { get; set; } = true;
        private readonly GitLabGetProjectsActionParams _params;
        private readonly ILogger<GitLabGetProjectsAction> _logger;
        private readonly IServiceProvider _serviceProvider;
        private readonly IHttpClientFactory _clientFactory;
        private readonly DAOContext _context;
        private readonly Guid _issueId;
        private readonly IMapper _mapper;

        /// <summary>
        /// The logger, HTTP client factory and mapper come from the service provider. GetService
        /// returns null for an unregistered service, so a missing logger shows up only when
        /// DoActionAsync first logs.
        /// </summary>
        public GitLabGetProjectsAction(Guid issueId, GitLabGetProjectsActionParams @params, DAOContext context, IServiceProvider serviceProvider, Guid ruleActionId, Guid? ruleId) : base(issueId, ruleActionId, ruleId, default, context)
        {
            _logger = serviceProvider.GetService(typeof(ILogger<GitLabGetProjectsAction>)) as ILogger<GitLabGetProjectsAction>;
            _serviceProvider = serviceProvider;

            _params = @params;
            _context = context;

            _clientFactory = serviceProvider.GetService<IHttpClientFactory>();
            _mapper = (IMapper)serviceProvider.GetService(typeof(IMapper));
            _issueId = issueId;
        }

        /// <summary>
        /// Serializes the params, with the tokens still encrypted, for the base queue.
        /// </summary>
        public Task AddToQueueAsync()
        {
            return base.AddToQueueAsync(JsonConvert.SerializeObject(_params), false);
        }


        public async Task DoActionAsync()
        {
            _logger.LogInformation("[GitLab Get Projects Action] Trying to get project information...");
            var httpClientHandler = new HttpClientHandler();

            httpClientHandler.ServerCertificateCustomValidationCallback =
                (sender, certificate, chain, sslPolicyErrors) => { return true; };

            var client = _clientFactory.CreateClient();
            string url = null;

            if (_params.DisableSSL)
            {
                client = new HttpClient(httpClientHandler);
            }
            // For GitLab.com the personal access token goes in the PRIVATE-TOKEN header, and the
            // path is relative to the v4 groups endpoint; for example, GroupName "tools" gives
            // groups/tools/projects.
            if (_params.HostType == EGitLabHostType.GitLabCom)
            {
                client.DefaultRequestHeaders.Add("PRIVATE-TOKEN", _params.DecryptPersonalAccessToken());
                client.BaseAddress = new Uri("https://gitlab.com/api/v4/groups/");
                url = _params.GroupName + "/projects";
            }
            else if (_params.HostType == EGitLabHostType.PrivateInstance)
            {
                // A private instance authenticates with a Bearer header. Because url stays null,
                // GetAsync requests CustomUrl itself, so CustomUrl has to be the full address of
                // the project list.
                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + _params.DecryptBearer());
                client.BaseAddress = new Uri(_params.CustomUrl);
            }

            var response = await client.GetAsync(url);

            // Any non-success status throws here, before the dictionary is touched.
            response.EnsureSuccessStatusCode();

            var content = await response.Content.ReadAsStringAsync();
            List<GitLabProjectDto> projectsDto;

            // Malformed JSON is logged and ends the action quietly, leaving the dictionary
            // unchanged.
            try
            {
                projectsDto = JsonConvert.DeserializeObject<List<GitLabProjectDto>>(content);
            }
            catch
            {
                _logger.LogError("[GitLab Get Projects Action] Failed while trying to deserialize data.");
                return;
            }
            _logger.LogInformation("[GitLab Get Projects Action] Trying to get project information completed.");

            // DictionaryDefinitionId must be set; reading Value of an empty nullable throws
            // InvalidOperationException.
            Guid dictId = _params.DictionaryDefinitionId.Value;
            var resultDict = await _context.DictionaryDefinitionRepository.GetAsync(dictId);
            var dictionary = resultDict.Data.FirstOrDefault();
            // Only a text dictionary can hold project names. The type check runs before the null
            // check, and a missing dictionary is logged as information rather than as an error.
            if (dictionary != null && dictionary.DictionaryValueType != (int)DictionaryValueType.Text)
            {
                _logger.LogError($"[GitLab Get Projects Action] Dicionary '{dictId}' value type must be a text!");
                return;
            }

            if (dictionary == null)
            {
                _logger.LogInformation($"[GitLab Get Projects Action] Dictionary for ID: '{dictId}' was not found.");
                return;
            }

            // One-based counter used only in the progress log lines, for example "3/12".
            int i = 1;
            foreach (var project in projectsDto)
            {

                // Read once per project: if the latest index is 4, a new value gets 5. Only the
                // add path uses this index, and updates keep their existing order.
                var latestOrderIndex = await _context.DictionaryValueRepository.GetLatestOrderIndex(dictId);

                var dictionaryValue = new DictionaryValue()
                {
                    Id = Guid.NewGuid(),
                    DictionaryDefinitionId = dictionary.Id,
                    Value = project.Name,
                    OrderIndex = latestOrderIndex+1,
                    ExternalKey = project.Id.ToString(),
                    HiddenForSelection = project.Archived

                };
                // Matching on the project id rather than the name means a renamed project updates
                // its existing value instead of adding a second one. Archived projects become
                // HiddenForSelection.
                var existingValue = _context.DictionaryValueRepository.GetByExternalKey(dictionary.Id, dictionaryValue.ExternalKey);

                if (existingValue == null)
                {
                    _logger.LogInformation($"[GitLab Get Projects Action] Adding new dictionary value: {dictionaryValue.Id} | {i}/{projectsDto.Count}");
                    await context.DictionaryValueRepository.AddAsync(dictionaryValue);
                }
                else
                {
                    _logger.LogInformation($"[GitLab Get Projects Action] Updating dictionary value: {dictionaryValue.Id} | {i}/{projectsDto.Count}");
                    // The update passes only the external key, name and hidden flag, so the stored
                    // value keeps its id and order index.
                    await context.DictionaryValueRepository.UpdateDicionaryValueByExternalKey(dictionaryValue.ExternalKey, dictionaryValue.Value, dictionaryValue.HiddenForSelection);
                }
                // Each project is committed on its own, so a failure partway through keeps the
                // changes already made for earlier projects. The full-path values of the whole
                // dictionary are then regenerated after every project.
                await context.CommitAsync();

                DictionaryValueFullPathValueGenerator generator = new DictionaryValueFullPathValueGenerator(_context);

                await generator.Generate(dictId);

                i++;


            }


        }


    }
}
