/*
 * Writes debug messages for one workflow run and wraps each one in a logging scope that names the
 * issue and workflow ids. The ids are read on every call, so changing the properties retargets
 * later messages.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using System;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.Workflows
{
    /// <summary>
    /// Debug log of one workflow run: every entry carries the issue and the workflow it belongs to.
    /// </summary>
    public class WorkflowLogger
    {
        private readonly ILogger logger;

        public Guid? IssueId { get; set; }
        public Guid? WorkflowId { get; set; }

        public WorkflowLogger(ILoggerFactory? loggerFactory, Guid? issueId, Guid? workflowId)
        {
            // Without a factory, the null logger makes every call a no-op.
            logger = loggerFactory?.CreateLogger<WorkflowLogger>() ?? NullLogger<WorkflowLogger>.Instance;
            IssueId = issueId;
            WorkflowId = workflowId;
        }

        public void Debug(string messageTemplate, params object?[] args)
        {
            if (!logger.IsEnabled(LogLevel.Debug))
            {
                return;
            }

            // The scope covers this one message only.
            using (logger.BeginScope("IssueId={IssueId} WorkflowId={WorkflowId}", IssueId, WorkflowId))
            {
                logger.LogDebug(messageTemplate, args);
            }
        }
    }
}
