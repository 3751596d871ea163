/*
 * Declares an empty class with only a parameterless constructor.
 */
using System;

namespace Pelbefen.Web.Console.Models.HelpDesk
{
    public class HelpDeskSharedResource
    {
        public HelpDeskSharedResource()
        {

        }
    }
}
