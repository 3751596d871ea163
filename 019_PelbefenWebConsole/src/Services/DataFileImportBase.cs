/*
 * Base for data file importers: it keeps the data file id and ApiContext for subclasses, and each
 * subclass must read and return that file's column headers.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelbefen.Web.ApiClient;

namespace Pelbefen.Web.Console.Services
{
    public abstract class DataFileImportBase
    {
        protected Guid dataFileId { get; set; }
        protected ApiContext apiContext { get; private set; }

        public DataFileImportBase(Guid dataFileId, ApiContext apiContext)
        {
            this.dataFileId = dataFileId;
            this.apiContext = apiContext;
        }

        public abstract Task<List<string>> GetDataFileHeaders();
    }
}
