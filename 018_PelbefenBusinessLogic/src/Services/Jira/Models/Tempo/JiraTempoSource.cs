/*
 * Source details for a JiraTempoScope, all kept as plain strings.
 */
using System;

namespace Pelbefen.BusinessLogic.Services.Jira.Models.Tempo
{
    public class JiraTempoSource
    {
        public string Type { get; set; }
        public string Reference { get; set; }
        public string Title { get; set; }
        public string Url { get; set; }
    }
}
