/*
 * Links a retail payment code to a payment type Id. Both keys must be present.
 */
using System;
using System.Runtime.Serialization;

namespace DorleFen.BirokratSyncAgent.ResponseDTOs
{
    [Serializable, DataContract]
    public class RetailPaymentTypeMapping
    {
        [DataMember(Name = "code", IsRequired = true)]
        public string Code { get; set; }
        [DataMember(Name = "payment_type", IsRequired = true)]
        public long PaymentTypeId { get; set; }
    }
}
