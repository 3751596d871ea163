/*
 * Maps a FileRepositoryType to a newly created strategy that shares the factory's logger and
 * DAOContext, so each call returns a separate object.
 */
using Microsoft.Extensions.Logging;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.Core._FileResource
{
    public sealed class FileRepositoryStrategyFactory
    {
        private readonly ILogger logger;
        private readonly DAOContext context;

        public FileRepositoryStrategyFactory(ILogger logger, DAOContext context)
        {
            this.logger = logger;
            this.context = context;
        }

        public IFileRepositoryStrategy GetRepository(Shared.FileRepositoryType type)
        {
            // Any value other than DIR or S3, including DataBase, yields the database strategy.
            return type switch
            {
                FileRepositoryType.DataBase => new DatabaseFileRepositoryStrategy(logger, context),
                FileRepositoryType.DIR => new DiskFileRepositoryStrategy(logger, context),
                FileRepositoryType.S3 => new S3FileRepositoryStrategy(logger, context),
                _ => new DatabaseFileRepositoryStrategy(logger, context)
            };
        }
    }
}
