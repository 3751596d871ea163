/*
 * Holds an API base URL, credentials, a bearer token and an account field id, moving them between
 * a string dictionary and typed properties. FromValues copies the strings as found, leaving null
 * for missing keys, and derives IsJiraCloud. GetValues yields six pairs back. IsNullOrEmpty and
 * JiraTempoEnabled answer two readiness checks from the current property values.
 */
using System.Collections.Generic;
using System.Linq;
using Pelbefen.Shared;

namespace Pelbefen.Web.DTO.Settings.Configuration;

public class JiraConfigurationDto : ConfigurationModelDto
{
    public string JiraApiBaseUrl { get; set; }

    public string JiraApiUsername { get; set; }

    public string JiraApiPassword { get; set; }

    public string JiraTempoBearerToken { get; set; }

    public string JiraTempoAccountFieldId { get; set; }

    public bool IsJiraCloud { get; set; }

    public static JiraConfigurationDto FromValues(Dictionary<string, string> values)
    {
        // IsJiraCloud defaults to true only when the key is absent. Once the key exists, its value
        // must equal "True" exactly, so "False", "true" or a null value all give false.
        bool isJiraCloud = (values.Any((KeyValuePair<string, string> x) => x.Key == ConfigurationKey.JiraIsCloud) ? (values.GetValueOrDefault(ConfigurationKey.JiraIsCloud, true.ToString()) == true.ToString()) : true);
        return new JiraConfigurationDto
        {
            JiraApiBaseUrl = values.GetValueOrDefault(ConfigurationKey.JiraApiBaseUrl),
            JiraApiUsername = values.GetValueOrDefault(ConfigurationKey.JiraApiUsername),
            JiraApiPassword = values.GetValueOrDefault(ConfigurationKey.JiraApiPassword),
            JiraTempoBearerToken = values.GetValueOrDefault(ConfigurationKey.JiraTempoBearerToken),
            JiraTempoAccountFieldId = values.GetValueOrDefault(ConfigurationKey.JiraTempoAccountFieldId),
            IsJiraCloud = isJiraCloud
        };
    }

    /// <summary>
    /// Convert DTO to flat list of [key, value] pairs
    /// </summary>
    public override IEnumerable<ConfigurationDto> GetValues()
    {
        // Values are the raw strings and may be null. Only IsJiraCloud is formatted, as "True" or
        // "False", which FromValues reads back.
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.JiraApiBaseUrl,
            Value = JiraApiBaseUrl
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.JiraApiUsername,
            Value = JiraApiUsername
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.JiraApiPassword,
            Value = JiraApiPassword
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.JiraTempoBearerToken,
            Value = JiraTempoBearerToken
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.JiraTempoAccountFieldId,
            Value = JiraTempoAccountFieldId
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.JiraIsCloud,
            Value = IsJiraCloud.ToString()
        };
    }

    /// <summary>
    /// True when any of base URL, user name or password is null or empty. The bearer token and
    /// account field id are not checked.
    /// </summary>
    public bool IsNullOrEmpty()
    {
        if (string.IsNullOrEmpty(JiraApiBaseUrl) || string.IsNullOrEmpty(JiraApiUsername))
        {
            return true;
        }
        return string.IsNullOrEmpty(JiraApiPassword);
    }

    /// <summary>
    /// Outside cloud mode this is always true. In cloud mode it is true only with a non-empty
    /// bearer token. For example, IsJiraCloud false with a null token gives true, and IsJiraCloud
    /// true with token "" gives false.
    /// </summary>
    public bool JiraTempoEnabled()
    {
        if (!IsJiraCloud || string.IsNullOrEmpty(JiraTempoBearerToken))
        {
            // Reached either when not in cloud mode, which returns true, or in cloud mode without
            // a token, which returns false.
            return !IsJiraCloud;
        }
        return true;
    }
}
