/*
 * Validation rule that accepts a value only when MailAddress parses its text and reports the
 * identical address.
 */
using System.Net.Mail;


namespace BelraTro.Helpers.Validators.Rules
{
    public class IsValidEmailRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }
        public bool Check(T value)
        {
            try
            {
                var email = new MailAddress($"{value}");
                // Text with a display name in angle brackets parses, but Address drops the name,
                // so the equality fails.
                return email.Address == $"{value}";
            }
            catch
            {
                // Any parse error, including on empty text, counts as invalid.
                return false;
            }
        }
    }
}
