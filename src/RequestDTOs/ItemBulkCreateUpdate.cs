/*
 * Data contracts for bulk item requests. ItemBulkCreateUpdateRequest sends a list of price list
 * ids with the items to create or update, and ItemBulkStatusesRequest sends only item codes. Every
 * member is serialized even at its default, so active is sent as false and tax_rate_value as 0
 * when unset.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace DorleFen.BirokratSyncAgent.RequestDTOs
{
    [Serializable, DataContract]
    public class ItemBulkCreateUpdate
    {
        [DataMember(Name = "code")]
        public string Code { get; set; }
        [DataMember(Name = "name")]
        public string Name { get; set; }
        [DataMember(Name = "unit_name")]
        public string UnitName { get; set; }
        [DataMember(Name = "ean_code")]
        public string EanCode { get; set; }
        [DataMember(Name = "active")]
        public bool Active { get; set; }
        [DataMember(Name = "tax_rate_value")]
        public decimal TaxRateValue { get; set; }
        /// <summary>
        /// Each entry pairs a price_list value with a price that includes tax, so one item can
        /// carry several prices.
        /// </summary>
        [DataMember(Name = "prices")]
        public List<ItemPrice> Prices { get; set; }
        [DataMember(Name = "category_name")]
        public string CategoryName { get; set; }
    }

    [Serializable, DataContract]
    public class ItemBulkCreateUpdateRequest
    {
        /// <summary>
        /// Sent alongside the items and separate from the price_list value inside each ItemPrice.
        /// </summary>
        [DataMember(Name = "price_list_ids")]
        public List<long> PriceListIds { get; set; }
        [DataMember(Name = "items")]
        public List<ItemBulkCreateUpdate> Items { get; set; }
    }

    [Serializable, DataContract]
    public class ItemBulkStatusesRequest
    {
        /// <summary>
        /// Only the codes are sent; the answer is expected as ItemStatus entries of code and active
        /// flag.
        /// </summary>
        [DataMember(Name = "item_codes")]
        public List<string> ItemCodes { get; set; }
    }

    [Serializable, DataContract]
    public class ItemPrice
    {
        [DataMember(Name = "price_list")]
        public long PriceList { get; set; }
        [DataMember(Name = "price_with_tax")]
        public decimal PriceWithTax { get; set; }
    }
}
