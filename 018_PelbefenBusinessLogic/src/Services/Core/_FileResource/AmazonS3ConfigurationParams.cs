/*
 * Holds S3 connection settings as five nullable string properties with no defaults or validation,
 * so any of them stays null until a caller assigns it.
 */
using Microsoft.Extensions.Logging;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities;


namespace Pelbefen.BusinessLogic.Services.Core._FileResource
{
    public class AmazonS3ConfigurationParams
    {
        public string? InstanceAddress { get; set; }
		public string? BucketName { get; set; }
		public string? Region { get; set; }
        public string? AccessKey { get; set; }
		public string? SecretAccessKey { get; set; }
	}	
}
