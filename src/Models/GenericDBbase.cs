/*
 * Supplies GenericDB's lock: one static object per closed type T, because C# keeps separate
 * statics for each generic instantiation.
 */
using SQLite;
using SQLitePCL;

namespace BelraTro.Models
{
    public class GenericDBbase<T> : GenericDBFunctions<T> where T : GenericItemBase, new()
    {
        static object locker = new object();

        public GenericDBbase()
        {
        }

        public GenericDBbase(string sFileName)
            : base(sFileName)
        {
        }

        public override object GetLocker()
        {
            return locker;
        }
    }
}
