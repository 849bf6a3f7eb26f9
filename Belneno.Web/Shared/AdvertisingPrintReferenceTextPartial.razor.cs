/*
 * Code-behind for an authorized Blazor component that takes a list of references and a loading
 * flag, and splits each reference message at its first period into a sentence and a trailing name.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Belneno.Shared.Models.Results;
using Belneno.Web.Extensions;
using Belneno.Web.Models.ViewModels;
using Microsoft.AspNetCore.Authorization;
using System.Linq;

namespace Belneno.Web.Shared
{
    [Authorize]
    public partial class AdvertisingPrintReferenceTextPartial
    {
        private string emptyRowStatus = "Information saknas";
        [Parameter]
        public List<ReferenceModel> References { get; set; }
        [Parameter]
        public bool IsLoading { get; set; }
        /// <summary>
        /// True while loading or when the list has at least one entry.
        /// </summary>
        private bool RowStatusHidden => IsLoading ? true : References.Any();
        private string ReferenceText(string message)
        {
            if (message.IsNullOrEmpty())
                return string.Empty;

            // Keeps everything up to and including the first period, so "Abc. Def" gives "Abc.";
            // with no period, IndexOf gives -1, the length becomes 0 and the result is empty.
            return message.Substring(0, (message.IndexOf(".") + 1)).Trim();
        }

        private string ReferenceUrlText(string message)
        {
            if (message.IsNullOrEmpty())
                return string.Empty;

            // Takes the text after the first period, drops the fixed phrase and trims, so "Abc.
            // Samannonsprodukten heter X" gives "X"; with no period, the whole message is used.
            return message.Substring(message.IndexOf(".") + 1).Replace("Samannonsprodukten heter", "").Trim();
        }

        private Uri ReferenceUrl(string message)
        {
            return new Uri("/");
        }
    }
}
