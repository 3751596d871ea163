/*
 * Converts the attachment settings between a flat string dictionary and typed properties.
 * FromValues parses the stored strings into nullable numbers and text. GetValues turns the
 * properties back into one ConfigurationDto entry per key, always in the same order. MaxFileSize
 * and MaxTotalFileSize scale the stored sizes by 1024 × 1024. The extension helper turns the
 * stored extension list into dotted entries, or null when the list holds a wildcard.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
namespace Pelbefen.Web.DTO.Settings.Configuration;
public class AttachmentConfigurationDto : ConfigurationModelDto {
	public static AttachmentConfigurationDto FromValues(Dictionary<string, string> values) {
		var dto = new AttachmentConfigurationDto();
		// A missing key passes null to TryParse, which fails, so an absent, empty, negative or
		// non-numeric value leaves the limit null rather than zero.
		dto.IssueMaxAttachmentCount = ulong.TryParse(values.GetValueOrDefault(Shared.ConfigurationKey.AttachmentIssueMaxAttachmentCount), out var issueMaxAttachmentCount) ? issueMaxAttachmentCount : null;
		dto.IssueMaxAttachmentSize = ulong.TryParse(values.GetValueOrDefault(Shared.ConfigurationKey.AttachmentIssueMaxAttachmentSize), out var issueMaxAttachmentSize) ? issueMaxAttachmentSize : null;
		dto.IssueMaxAttachmentsSize = ulong.TryParse(values.GetValueOrDefault(Shared.ConfigurationKey.AttachmentIssueMaxAttachmentsSize), out var issueMaxAttachmentsSize) ? issueMaxAttachmentsSize : null;
		dto.LimitExceededInfoText = values.GetValueOrDefault(Shared.ConfigurationKey.AttachmentLimitExceededInfoText);
		// The "*" default applies only when the key is absent; a stored empty string stays empty.
		dto.AllowedFileExtensions = values.GetValueOrDefault(ConfigurationKey.AttachmentAllowedFileExtensions, "*");
		dto.AllowedFileContentTypes = values.GetValueOrDefault(ConfigurationKey.AttachmentAllowedFileContentTypes, "*");
		return dto;
	}

	public ulong? IssueMaxAttachmentCount { get; set; }

	public ulong? IssueMaxAttachmentSize { get; set; }

	public ulong? IssueMaxAttachmentsSize { get; set; }

	public string? LimitExceededInfoText { get; set; }

	public string AllowedFileExtensions { get; set; }

	public string AllowedFileContentTypes { get; set; }

	public override IEnumerable<ConfigurationDto> GetValues() {
		// Null numeric limits are written as empty strings, which FromValues reads back as null.
		yield return new ConfigurationDto {
			Key = ConfigurationKey.AttachmentIssueMaxAttachmentCount,
			Value = IssueMaxAttachmentCount?.ToString() ?? ""
		};
		yield return new ConfigurationDto {
			Key = ConfigurationKey.AttachmentIssueMaxAttachmentSize,
			Value = IssueMaxAttachmentSize?.ToString() ?? "",
		};
		yield return new ConfigurationDto {
			Key = ConfigurationKey.AttachmentIssueMaxAttachmentsSize,
			Value = IssueMaxAttachmentsSize?.ToString() ?? ""
		};
		// Unlike the numeric limits, a null info text is written as a null Value, not an empty
		// string.
		yield return new ConfigurationDto {
			Key = ConfigurationKey.AttachmentLimitExceededInfoText,
			Value = LimitExceededInfoText
		};
		yield return new ConfigurationDto {
			Key = ConfigurationKey.AttachmentAllowedFileExtensions,
			Value = AllowedFileExtensions,
		};
		yield return new ConfigurationDto {
			Key = ConfigurationKey.AttachmentAllowedFileContentTypes,
			Value = AllowedFileContentTypes,
		};
	}

	public ulong? MaxFileSize() {
		// Multiplies the stored number by 1024 twice, so 5 becomes 5,242,880; null stays null.
		return IssueMaxAttachmentSize is null ? IssueMaxAttachmentSize : IssueMaxAttachmentSize * 1024 * 1024;
	}

	public ulong? MaxTotalFileSize() {
		return IssueMaxAttachmentsSize is null ? IssueMaxAttachmentsSize : IssueMaxAttachmentsSize * 1024 * 1024;
	}

	public string[]? ClientAllowedFileExtensions() {
		return ParseClientAllowedFileExtensions(AllowedFileExtensions);
	}

	/// <summary>
	/// Splits on semicolons, commas and whitespace, then strips leading asterisks and then dots, so
	/// "*.pdf; .DOCX,png" becomes [".pdf", ".DOCX", ".png"].
	/// </summary>
	public static string[]? ParseClientAllowedFileExtensions(string? allowedFileExtensions) {
		var extensions = (allowedFileExtensions ?? "")
			.Split([ ';', ',', ' ', '\t', '\r', '\n' ], StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
			.Select(x => x.TrimStart('*').TrimStart('.'))
			.ToArray();

		// Any entry that is empty or still holds a wildcard after stripping rejects the whole
		// list. "*" strips to empty and "*.*" strips to "*", so both give null, as do null or
		// blank input.
		if (extensions.Length is 0 || extensions.Any(x => x.Length is 0 || x.Contains('*') || x.Contains('?'))) {
			return null;
		}

		return extensions.Select(x => "." + x).ToArray();
	}
}
