/*
 * A SearchBar subclass that declares only an empty constructor.
 */
namespace BelraTro.Handlers
{

    public class CurvedSearchbar : SearchBar
    {
        public CurvedSearchbar()
        {
        }
    }
}
