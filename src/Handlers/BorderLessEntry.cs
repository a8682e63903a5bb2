/*
 * An Entry subclass with an empty constructor and no added members.
 */
namespace BelraTro.Handlers
{
    public class BorderLessEntry : Entry
    {
        #region Constructor
        public BorderLessEntry()
        {

        }
        #endregion
    }
}
