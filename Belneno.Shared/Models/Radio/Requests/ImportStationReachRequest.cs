/*
 * Holds an uploaded file's name and content as strings, and validation requires a file name.
 */
using System.ComponentModel.DataAnnotations;

namespace Belneno.Shared.Models.Radio.Requests
{
    public class ImportStationReachRequest 
    {
        [Required(ErrorMessage = "You must select a file!")]
        public string FileName { get; set; }
        public string FileContent { get; set; }
    }
}
