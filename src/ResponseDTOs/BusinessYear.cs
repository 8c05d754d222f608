/*
 * Short business-year contract holding only its code and id.
 */
using System;
using System.Runtime.Serialization;

namespace DorleFen.BirokratSyncAgent.ResponseDTOs
{
	[Serializable, DataContract]
	public class BusinessYear
	{
		[DataMember(Name = "code",IsRequired = true)]
		public string Code { get; set; }

		[DataMember(Name = "id",IsRequired = true)]
		public long Id { get; set; }

		/// <summary>
		/// Returns just Code, so anything that formats these objects through ToString shows the
		/// year code.
		/// </summary>
		public override string ToString()
		{
			return Code;
		}
	}
}
