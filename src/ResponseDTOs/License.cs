/*
 * ToString returns Name, so anything that formats a License shows its name. Both keys are
 * required.
 */
using System;
using System.Runtime.Serialization;

namespace DorleFen.BirokratSyncAgent.ResponseDTOs
{
    [Serializable, DataContract]
    public class License
    {
        [DataMember(Name = "id", IsRequired = true)]
        public long Id { get; set; }
        [DataMember(Name = "name", IsRequired = true)]
        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
