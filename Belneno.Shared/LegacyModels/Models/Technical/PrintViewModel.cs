/*
 * Presents a Print and its MediaSection to views by forwarding the print's fields through
 * read-only properties. Each forwarding property reads the print field through null-conditional
 * access, so a model built by the parameterless constructor returns null for every forwarded value
 * instead of throwing. The properties for publication, setting, printing, binding and color types
 * return the referenced object only when its Name is non-empty, so a view can treat null as
 * nothing to show. The numeric, unit, supplement and text properties pass their values straight
 * through.
 */
using Belneno.Shared.LegacyModels.Models.Price;
using Belneno.Shared.LegacyModels.Models.Common;

namespace Belneno.Shared.LegacyModels.Models.Technical
{
    public class PrintViewModel
    {
        /// <summary>
        /// A lowercase public property that holds the wrapped print. The forwarding getters read it
        /// on each access, so replacing it changes every forwarded property at once.
        /// </summary>
        public Print print { get; set; }
        public PrintViewModel(Print print, MediaSection mediaSection)
        {
            this.print = print;
            this.MediaSection = mediaSection;
        }
        /// <summary>
        /// Leaves print and MediaSection null, so every forwarding getter then returns null.
        /// </summary>
        public PrintViewModel()
        {
        }

        public virtual PublicationType PublicationType
        {
            get
            {
                // A null print, a null PublicationType, or a null or empty Name all give null;
                // only a named type is returned.
                if (string.IsNullOrEmpty(print?.PublicationType?.Name))
                {
                    return null;
                }
                else
                {
                    return print?.PublicationType;
                }
            }
        }
        public virtual SettingType SettingType
        {
            get
            {
                if (string.IsNullOrEmpty(print?.SettingType?.Name))
                {
                    return null;
                }
                else
                {
                    return print?.SettingType;
                }
            }
        }
        public virtual PrintingType PrintingType
        {
            get
            {
                if (string.IsNullOrEmpty(print?.PrintingType?.Name))
                {
                    return null;
                }
                else
                {
                    return print?.PrintingType;
                }
            }
        }
        /// <summary>
        /// A nullable int, so a missing print yields null rather than zero.
        /// </summary>
        public virtual int? MaxRaster
        {
            get
            {
                return print?.MaxRaster;
            }
        }
        public virtual Unit MaxRasterUnit
        {
            get
            {
                return print?.MaxRasterUnit;
            }
        }
        public virtual Unit MaxRasterPerUnit
        {
            get
            {
                return print?.MaxRasterPerUnit;
            }
        }
        public virtual int? MaxRasterColor
        {
            get
            {
                return print?.MaxRasterColor;
            }
        }
        public virtual Unit MaxRasterColorUnit
        {
            get
            {
                return print?.MaxRasterColorUnit;
            }
        }
        public virtual Unit MaxRasterColorPerUnit
        {
            get
            {
                return print?.MaxRasterColorPerUnit;
            }
        }
        public virtual BindingType BindingType
        {
            get
            {
                if (string.IsNullOrEmpty(print?.BindingType?.Name))
                {
                    return null;
                }
                else
                {
                    return print?.BindingType;
                }
            }
        }
        public virtual int? Colors
        {
            get
            {
                return print?.Colors;
            }
        }
        public virtual ColorType ColorType
        {
            get
            {
                if (string.IsNullOrEmpty(print?.ColorType?.Name))
                {
                    return null;
                }
                else
                {
                    return print?.ColorType;
                }
            }
        }
        /// <summary>
        /// Returns null when print is null, and callers must tell that apart from false.
        /// </summary>
        public virtual bool? Supplement
        {
            get
            {
                return print?.Supplement;
            }
        }
        public virtual string Text
        {
            get
            {
                return print?.Text;
            }
        }
        /// <summary>
        /// Set independently of print, and none of the forwarding getters read it.
        /// </summary>
        public MediaSection MediaSection { get; set; }


    }
}
