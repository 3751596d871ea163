/*
 * Server name and version strings, plus a description held as a string-to-string dictionary.
 */
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.Core.ServerInfo;

public class BasicServerInfoDto
{
    public string Name { get; set; }
    public string Version { get; set; }
    public IDictionary<string, string> Description { get; set; }
}
