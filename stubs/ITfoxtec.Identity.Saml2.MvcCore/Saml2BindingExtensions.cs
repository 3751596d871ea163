// Stands in for ITfoxtec.Identity.Saml2.MvcCore's binding extensions: turns a bound redirect binding into an MVC redirect result.
using Microsoft.AspNetCore.Mvc;

namespace ITfoxtec.Identity.Saml2.MvcCore;

public static class Saml2BindingExtensions
{
    public static IActionResult ToActionResult(this Saml2RedirectBinding binding)
    {
        return new RedirectResult(binding.RedirectLocation.OriginalString);
    }
}
