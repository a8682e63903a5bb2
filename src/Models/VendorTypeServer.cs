/*
 * Holds the same fields as VendorType as plain properties with no GenericItem base or name-based
 * accessors; the constructor gives each an empty or zero default, and nothing in the class
 * converts between TimeModified and ITimeModified.
 */
using BelraTro.Helpers;

namespace BelraTro.Models
{
    public class VendorTypeServer
    {
        public VendorTypeServer()
        {

            FullName = "";
            ParentId = "";
            Parent = "";
            Sublevel = 0;
            IsActive = 0;
            IsDeleted = 0;
            TimeCreated = "";
            TimeModified = "";
            Name = "";
            SyncPending = 0;
            ITimeModified = 0;


        }
        public string FullName { get; set; }

        public string ParentId { get; set; }

        public string Parent { get; set; }

        public int Sublevel { get; set; }

        public int IsActive { get; set; }

        public int IsDeleted { get; set; }

        public string Name { get; set; }

        public string TimeCreated { get; set; }

        public string TimeModified { get; set; }

        public int SyncPending { get; set; }

        public long ITimeModified { get; set; }

    }
}
