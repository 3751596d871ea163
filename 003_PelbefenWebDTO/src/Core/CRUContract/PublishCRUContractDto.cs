/*
 * Publication outcome: a success flag, a message that starts empty, and optional field and
 * validation details.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Core.CRUContract;

public class PublishCRUContractDto : BaseDto
{
    public bool Success { get; set; }

    public string Message { get; set; } = string.Empty;

    public Dictionary<string, string>? Fields { get; set; }

    public List<string>? ValidationMessages { get; set; }
}
