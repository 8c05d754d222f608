/*
 * Maps an item code to a tax rate Id, item type and supply type. The property names differ from
 * the JSON keys, such as ItemCode for "code" and TaxRateId for "tax_rate". Deserialization fails
 * when a key is missing.
 */
using System;
using System.Runtime.Serialization;

namespace DorleFen.BirokratSyncAgent.ResponseDTOs
{
    [Serializable, DataContract]
    public class ItemMapping
    {
        [DataMember(Name = "code", IsRequired = true)]
        public string ItemCode { get; set; }
        [DataMember(Name = "tax_rate", IsRequired = true)]
        public long TaxRateId { get; set; }
        [DataMember(Name = "item_type", IsRequired = true)]
        public string ItemType { get; set; }
        [DataMember(Name = "supply_type", IsRequired = true)]
        public string SupplyType { get; set; }
    }
}
