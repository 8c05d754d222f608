/*
 * Links a payment type Id to a bank code, an index and a bank-transfer flag. All four keys must be
 * present.
 */
using System;
using System.Runtime.Serialization;

namespace DorleFen.BirokratSyncAgent.ResponseDTOs
{
    [Serializable, DataContract]
    public class PaymentTypeMapping
    {
        [DataMember(Name = "payment_type", IsRequired = true)]
        public long PaymentTypeId { get; set; }
        [DataMember(Name = "bank_code", IsRequired = true)]
        public string BankCode { get; set; }
        [DataMember(Name = "payment_type_index", IsRequired = true)]
        public long PaymentTypeIndex { get; set; }
        [DataMember(Name = "is_bank_transfer", IsRequired = true)]
        public bool IsBankTransfer { get; set; }
    }
}
