/*
 * Country reference whose id, name, two- and three-letter codes and numeric code are all strings.
 * Unlike the numeric ids elsewhere, Id is a string here, and NumericCode stays text so a leading
 * zero such as 040 is preserved.
 */
using System;
using System.Runtime.Serialization;

namespace DorleFen.BirokratSyncAgent.ResponseDTOs
{
    [Serializable, DataContract]
    public class Country
    {
        [DataMember(Name = "id", IsRequired = true)]
        public string Id { get; set; }

        [DataMember(Name = "name", IsRequired = true)]
        public string Name { get; set; }

        [DataMember(Name = "alpha_2_code", IsRequired = true)]
        public string Alpha2Code { get; set; }

        [DataMember(Name = "alpha_3_code", IsRequired = true)]
        public string Alpha3Code { get; set; }

        [DataMember(Name = "numeric_code", IsRequired = true)]
        public string NumericCode { get; set; }
    }
}
