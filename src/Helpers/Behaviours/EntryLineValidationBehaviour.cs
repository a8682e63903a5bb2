/*
 * A validation behavior for an Entry that exposes one bindable IsValid flag.
 */
namespace BelraTro.Helpers.Behaviours
{
    public class EntryLineValidationBehaviour : BehaviorBase<Entry>
    {
        /// <summary>
        /// Starts as true and binds two-way by default, so a value set on the behavior flows back
        /// to the bound source.
        /// </summary>
        public static readonly BindableProperty IsValidProperty = BindableProperty.Create(
            propertyName: "IsValid",
            returnType: typeof(bool),
            declaringType: typeof(EntryLineValidationBehaviour),
            defaultValue: true,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnIsValidChanged);

        private static void OnIsValidChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is EntryLineValidationBehaviour behaviour && newValue is bool isValid)
            {
            }
        }

        /// <summary>
        /// A CLR wrapper over IsValidProperty; setting a new value runs OnIsValidChanged.
        /// </summary>
        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }
    }

}
