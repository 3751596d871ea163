/*
 * A file repository with a Type, a Configuration string and a Default flag, holding its
 * FileResourceEF entries. This class does not limit Default to one repository.
 */
using LinqToDB.Mapping;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class FileRepositoryEF : HorizonEntityBase
    {
        /// <summary>
        /// FileResource starts as an empty set, so it is not null on a new instance.
        /// </summary>
        public FileRepositoryEF()
        {
            FileResource = new HashSet<FileResourceEF>();
        }

        public string? Name { get; set; }
        public string? Configuration { get; set; }
        public FileRepositoryType Type { get; set; }
        public bool Default { get; set; }
        
        public virtual ICollection<FileResourceEF> FileResource { get; set; }

    }
}
