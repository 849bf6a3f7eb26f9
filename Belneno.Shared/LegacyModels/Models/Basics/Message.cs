/*
 * Message with a code, header, text and click URL.
 */
using System;

namespace Belneno.Shared.LegacyModels.Models.Basics
{
    public class Message
    {
        public string Code { get; set; }
        public string Header { get; set; }
        public string Text { get; set; }
        public string ClickUrl { get; set; }
        public bool IsInternal
        {
            get
            {
                // True only when ClickUrl begins with "Basics/"; a null ClickUrl gives false, and
                // the empty setter ignores assignments.
                return ClickUrl?.StartsWith("Basics/") ?? false;
            }
            set
            {
            }
        }
    }
}
