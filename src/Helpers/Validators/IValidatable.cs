/*
 * Contract for a change-notifying object that holds rules checking T values, a list of error
 * messages and a settable validity flag.
 */
using System.Collections.Generic;
using System.ComponentModel;
using BelraTro.Helpers.Validators;

namespace BelraTro.Helpers.Validators
{
    public interface IValidatable<T> : INotifyPropertyChanged
    {

        List<IValidationRule<T>>? Validations { get; }
        List<string> Errors { get; set; }
        bool Validate();
        bool IsValid { get; set; }
    }
}
