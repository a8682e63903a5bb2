namespace BelraTro
{
    /// <summary>
    /// Holds the family-automation flag of the open order for the grid rows and queries, which have
    /// no view model to ask.
    /// </summary>
    public static class CommanStatic
    {
        private static bool familyAutomation;

        public static bool GetFamilyAutomation()
        {
            return familyAutomation;
        }

        public static void SetFamilyAutomation(bool value)
        {
            familyAutomation = value;
        }
    }
}
