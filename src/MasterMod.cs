namespace BelraTro
{
    /// <summary>
    /// A plain lookup row (tax, order type, price level, payment method, item type) as the queries
    /// return it with the aliases Id, Name, Rate and Type. It is not a table of its own.
    /// </summary>
    public class MasterMod
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public double Rate { get; set; }
        public string Type { get; set; }
    }
}
