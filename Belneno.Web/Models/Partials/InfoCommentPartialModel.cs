/*
 * Holds a list of InfoComment items for a partial view, and AnyInformation reports the negation of
 * IsNullOrEmpty on that list.
 */
using Belneno.Web.Extensions;
using Belneno.Web.Models.ViewModels;
using System.Collections.Generic;

namespace Belneno.Web.Models.Partials
{
    public class InfoCommentPartialModel
    {
        public List<InfoComment> Informations { get; set; }
        public bool AnyInformation => !Informations.IsNullOrEmpty();
    }
}
