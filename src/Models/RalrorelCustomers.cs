/*
 * A customer list together with the Cursor and HasMore values given alongside it in the answer.
 */
using System.Collections.Generic;

namespace Ralrorel.SyncSide.Models
{
    public class RalrorelCustomers
    {
        public List<RalrorelCustomer> Customers { get; set; }
        public string Cursor { get; set; }
        public bool HasMore { get; set; }
    }
}
