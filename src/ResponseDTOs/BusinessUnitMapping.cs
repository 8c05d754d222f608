/*
 * Links a business unit id to a code and, optionally, to a price list.
 */
using System;
using System.Runtime.Serialization;

namespace DorleFen.BirokratSyncAgent.ResponseDTOs
{
	[Serializable, DataContract]
	public class BusinessUnitMapping
	{
		[DataMember(Name = "code", IsRequired = true)]
		public string Code { get; set; }

		[DataMember(Name = "business_unit", IsRequired = true)]
		public long BusinessUnitId { get; set; }
		
		/// <summary>
		/// Nullable, so the key may carry null and leave no price list.
		/// </summary>
		[DataMember(Name = "price_list", IsRequired = true)]
		public long? PriceListId { get; set; }
	}
}
