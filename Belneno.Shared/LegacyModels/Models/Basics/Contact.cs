/*
 * Holds contact data whose display properties fall back across alternative sources. Code and Label
 * prefer the task values over the situation values, Email prefers ContactEmail, and Phone tries
 * ContactPhone, then PersonPhone, then PersonMobile. Their setters discard any assigned value, so
 * these properties always reflect the underlying fields.
 */
namespace Belneno.Shared.LegacyModels.Models.Basics
{
    public class Contact
    {
        public string Code { get => TaskCode ?? SituationCode; set { } }

        public string Label { get => TaskName ?? SituationName; set { } }


        public string TaskCode { get; set; }
        public string TaskName { get; set; }

        public string SituationCode { get; set; }
        public string SituationName { get; set; }

        /// <summary>
        /// With both name parts null the result is a single space. A null part counts as empty, so
        /// a single name gets a leading or trailing space.
        /// </summary>
        public string Name { get => FirstName + " " + LastName; set { } }

        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Title { get; set; }

        public string Email { get => ContactEmail ?? PersonEmail; set { } }
        public string ContactEmail { get; set; }
        public string PersonEmail { get; set; }

        public string Phone { get => ContactPhone ?? PersonPhone ?? PersonMobile; set { } }
        public string ContactPhone { get; set; }
        public string PersonPhone { get; set; }
        public string PersonMobile { get; set; }

        public string Address { get; set; }

        public string PostalCode { get; set; }
        public string City { get; set; }

        public string VisitingAddress { get; set; }
        public string VisitingPostalCode { get; set; }
        public string VisitingCity { get; set; }

        public string Ftp { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Text { get; set; }
    }
}
