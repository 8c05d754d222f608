/*
 * One page of API results. HasNextPage is true only when next holds non-blank text, so a null or
 * empty next marks the last page.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DorleFen.BirokratSyncAgent.ResponseDTOs
{
    [Serializable, DataContract]
    public class PaginatedResponse<T>
    {
        [DataMember(Name = "results", IsRequired = true)]
        public List<T> Elements { get; set; }
        [DataMember(Name = "next", IsRequired = true)]
        public string NextUrl { get; set; }
        [IgnoreDataMember]
        public bool HasNextPage => !string.IsNullOrWhiteSpace(NextUrl);
    }
}
