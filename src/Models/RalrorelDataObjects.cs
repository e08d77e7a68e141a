/*
 * The root data object that QueryCommand deserializes GraphQL answers into.
 */
namespace Ralrorel.SyncSide.Models
{
    public class RalrorelDataObjects
    {

        public RalrorelCustomers Customers { get; set; }
        public RalrorelCustomer Customer { get; set; }
    }
}
