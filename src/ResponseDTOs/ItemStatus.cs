/*
 * Pairs an item code with its active flag. Both keys must be present, or deserialization fails.
 */
using System;
using System.Runtime.Serialization;

namespace DorleFen.BirokratSyncAgent.ResponseDTOs
{
    [Serializable, DataContract]
    public class ItemStatus
    {
        [DataMember(Name = "code", IsRequired = true)]
        public string ItemCode { get; set; }
        [DataMember(Name = "active", IsRequired = true)]
        public bool Active { get; set; }
    }
}
