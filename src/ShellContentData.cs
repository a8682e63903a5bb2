namespace BelraTro
{
    /// <summary>
    /// Messenger message asking AppShell to add a hidden shell item for TargetPage; IsDefault
    /// makes it the current item when no flyout page has been chosen yet.
    /// </summary>
    public class ShellContentData
    {
        public Type TargetPage { get; set; }
        public bool IsDefault { get; set; }
    }
}
