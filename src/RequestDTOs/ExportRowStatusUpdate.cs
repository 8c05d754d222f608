/*
 * Data contracts for reporting an export row's status. Id and status are always written.
 * EmitDefaultValue false leaves out status_description, and number in the derived type, when they
 * are null.
 */
using System;
using System.Runtime.Serialization;

namespace DorleFen.BirokratSyncAgent.RequestDTOs
{
    [Serializable, DataContract]
    public class ExportRowWithNumberStatusUpdate : ExportRowStatusUpdate
    {
        [DataMember(Name = "number", EmitDefaultValue = false)]
        public string Number { get; set; }
    }

    [Serializable, DataContract]
    public class ExportRowStatusUpdate
    {
        [DataMember(Name = "id")]
        public long Id { get; set; }
        [DataMember(Name = "status")]
        public string Status { get; set; }
        [DataMember(Name = "status_description", EmitDefaultValue = false)]
        public string StatusDescription { get; set; }
    }
}
