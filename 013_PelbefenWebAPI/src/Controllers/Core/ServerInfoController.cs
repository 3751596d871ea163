/*
 * Returns a fixed product name with the assembly version and description; the class carries no
 * Authorize attribute.
 */
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Shared.Identification;
using Pelbefen.Web.DTO.Core.ServerInfo;

namespace Pelbefen.Web.API.Controllers.Core;

[ApiController]
[Route("api/serverinfo")]
public class ServerInfoController : Controller
{
	[HttpGet]
	public IActionResult GetBasicServerInfo()
	{
		BasicServerInfoDto dto = new()
		{
			Name = "Pelbefen",
			Version = Assembly.Version,
			Description = AssemblyDescription.AsDictionary()
		};

		return Ok(dto);
	}
}
