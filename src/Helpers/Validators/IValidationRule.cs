/*
 * Rule that tests a value of type T with Check and carries a settable message string.
 */
namespace BelraTro.Helpers.Validators
{
    public interface IValidationRule<T>
    {
        string ValidationMessage { get; set; }
        bool Check(T value);
    }
}
