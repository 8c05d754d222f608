/*
 * A tax rate's Id and decimal value. Both keys are required.
 */
using System;
using System.Runtime.Serialization;

namespace DorleFen.BirokratSyncAgent.ResponseDTOs
{
    [Serializable, DataContract]
    public class TaxRate
    {
        [DataMember(Name = "value", IsRequired = true)]
        public decimal Value { get; set; }
        [DataMember(Name = "id", IsRequired = true)]
        public long Id { get; set; }
    }
}
