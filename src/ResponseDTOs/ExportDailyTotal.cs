/*
 * Wraps one daily total in an export, under an export entry id of its own rather than the total's
 * number.
 */
using System;
using System.Runtime.Serialization;

namespace DorleFen.BirokratSyncAgent.ResponseDTOs
{
	[Serializable, DataContract]
	public class ExportDailyTotal
	{
		[DataMember(Name = "id",IsRequired = true)]
		public long Id { get; set; }
		 	
		[DataMember(Name = "daily_total",IsRequired = true)]
		public DailyTotal DailyTotal { get; set; }
	}
}
