/*
 * An Editor subclass that adds no behavior, with an empty constructor.
 */
namespace BelraTro.Handlers
{ 
    public class BorderLessEditor : Editor
    {
        #region Constructor
        public BorderLessEditor()
        {

        }
        #endregion
    }   
}
