/*
 * Gathers everything a media details view shows into one object: the print, column, reference,
 * text, delivery and file-type lists, two MediaText blocks and a list of message strings.
 */
using System;
using System.Collections.Generic;
using Belneno.Shared.LegacyModels.Models.Common;

namespace Belneno.Shared.LegacyModels.Models.Technical
{
    public class DetailsViewModel
    {
        /// <summary>
        /// Gives every list an empty instance so consumers can enumerate or add items without null
        /// checks.
        /// </summary>
        public DetailsViewModel()
        {
            Columns = new List<ColumnViewModel>();
            MediaDeliveryTypes = new List<MediaDeliveryType>();
            MediaFileTypes = new List<MediaFileType>();
            MediaTexts = new List<MediaTextViewModel>();
            Messages = new List<String>();
            Prints = new List<PrintViewModel>();
            References = new List<ReferenceModel>();
        }

        /// <summary>
        /// Chains to the parameterless constructor first and then replaces the lists with the ones
        /// passed in, so a null argument leaves that property null. Messages is not a parameter and
        /// keeps its empty list.
        /// </summary>
        public DetailsViewModel(IList<PrintViewModel> prints, IList<ColumnViewModel> columns,
            IList<ReferenceModel> references, IList<MediaTextViewModel> mediaTexts,
            IList<MediaDeliveryType> mediaDeliveryTypes, IList<MediaFileType> mediaFileTypes,
            MediaText technicalInformationMediaText, MediaText columnInformationMediaText) : this()
        {
            Prints = prints;
            Columns = columns;
            References = references;
            MediaTexts = mediaTexts;
            MediaDeliveryTypes = mediaDeliveryTypes;
            MediaFileTypes = mediaFileTypes;

            TechnicalInformation = technicalInformationMediaText;
            ColumnInformation = columnInformationMediaText;
        }

        public IList<String> Messages { get; set; }

        /// <summary>
        /// References, TechnicalInformation and ColumnInformation have private setters, so only the
        /// constructors assign them.
        /// </summary>
        public IList<ReferenceModel> References { get; private set; }

        public IList<PrintViewModel> Prints { get; set; }

        public IList<MediaTextViewModel> MediaTexts { get; set; }

        public IList<MediaDeliveryType> MediaDeliveryTypes { get; set; }

        public IList<MediaFileType> MediaFileTypes { get; set; }

        public IList<ColumnViewModel> Columns { get; set; }

        public MediaText TechnicalInformation
        {
            get;
            private set;
        }

        public MediaText ColumnInformation
        {
            get;
            private set;
        }
    }
}
