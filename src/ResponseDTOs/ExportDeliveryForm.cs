/*
 * Wraps one delivery form in an export, under an export entry id of its own, since the form itself
 * has no id.
 */
using System;
using System.Runtime.Serialization;

namespace DorleFen.BirokratSyncAgent.ResponseDTOs
{
	[Serializable, DataContract]
	public class ExportDeliveryForm
	{
		[DataMember(Name = "id", IsRequired = true)]
		public long Id { get; set; }
		 	
		[DataMember(Name = "delivery_form", IsRequired = true)]
		public DeliveryForm DeliveryForm { get; set; }
	}
}
