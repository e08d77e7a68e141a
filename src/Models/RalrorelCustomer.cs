/*
 * Customer record as found under Customers in a GraphQL answer; GetUpdatesFor turns a list of
 * these into DataTable rows.
 */
namespace Ralrorel.SyncSide.Models
{
    public class RalrorelCustomer 
    {
        /// <summary>
        /// The key is the customer name, so two customers with the same name share a key.
        /// </summary>
        public string RalrorelKey => Name;
        public string Name { get; set; }
        public string Address { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Country { get; set; }
        public string Contact { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public string CustomerType { get;set;}
        public string IsActive { get; set; }
        public string AccountName { get; set; }
    }
}
