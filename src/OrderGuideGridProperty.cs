namespace BelraTro
{
    /// <summary>
    /// An order guide row: the order grid row plus the tick used by the order guide screens.
    /// </summary>
    public class OrderGuideGridProperty : NewOrderGridProperty
    {
        public bool IsChecked { get; set; }
    }
}
