/*
 * Validation rule that passes only when the value is non-null and its text has a non-whitespace
 * character.
 */
using System;

namespace BelraTro.Helpers.Validators.Rules
{
    public class IsNotNullOrEmptyRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }
        public bool Check(T value)
        {
            if (value == null) return false;
            // Interpolation uses ToString, so 0 passes while "  " fails.
            return !String.IsNullOrWhiteSpace($"{value}");
        }
    }
}
