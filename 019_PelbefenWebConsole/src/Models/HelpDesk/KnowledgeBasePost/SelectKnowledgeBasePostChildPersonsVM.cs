/*
 * Modal form for attaching persons to a knowledge base post under one relation context, with its
 * view path fixed by the constructor. The context and the person list are both required. For the
 * list, Required fails only when it is null, so an empty list passes.
 */
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBasePost
{
    public class SelectKnowledgeBasePostChildPersonsVM : ModalContentVM
    {
        public Guid KnowledgeBasePostId { set; get; }

        [Display(Name = "Relation context")]
        [Required(ErrorMessage = "Relation context is required!")]
        public Guid? RelationContextId { set; get; }

        [Display(Name = "Persons")]
        [Required(ErrorMessage = "Persons are required!")]
        public List<Guid> PersonIds { set; get; }


        public SelectKnowledgeBasePostChildPersonsVM() : base("KnowledgeBasePosts/SelectKnowledgeBasePostChildPersonsView")
        {

        }
    }
}
