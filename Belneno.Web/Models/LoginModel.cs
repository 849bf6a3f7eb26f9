using System.ComponentModel.DataAnnotations;

namespace Belneno.Web.Models
{
    /// <summary>
    /// Bound to the login form; the Required messages are the texts shown when a field is left
    /// empty.
    /// </summary>
    public class LoginModel
    {
        /// <summary>
        /// Gets or sets the username
        /// </summary>
        [Required(ErrorMessage = "Vänligen ange användarnamn")]
        public string Username { get; set; }

        /// <summary>
        /// Gets or sets the password
        /// </summary>
        [Required(ErrorMessage = "Vänligen ange lösenord")]
        public string Password { get; set; }
   }
}
