/*
 * Describes a business partner as it arrives in JSON: numeric id, code, name, street, city and
 * zip, tax number, VAT id, a tax-payer flag, a partner type string and a nested Country. It is
 * embedded in bank statement entry closings, delivery forms, payments and grouped invoices. Zip
 * code, tax number and VAT id are strings, so leading zeros and letter prefixes are preserved.
 */
using System;
using System.Runtime.Serialization;

namespace DorleFen.BirokratSyncAgent.ResponseDTOs
{
	[Serializable, DataContract]
	public class BusinessPartner
	{
		[DataMember(Name = "id",IsRequired = true)]
		public long Id { get; set; }
		 	
		[DataMember(Name = "code", IsRequired = true)]
		public string Code { get; set; }
		 
		[DataMember(Name = "name",IsRequired = true)]
		public string Name { get; set; }
		 
		[DataMember(Name = "street",IsRequired = true)]
		public string Street { get; set; }
		 
		[DataMember(Name = "city",IsRequired = true)]
		public string City { get; set; }
		 	
		[DataMember(Name = "zip_code",IsRequired = true)]
		public string ZipCode { get; set; }
		 	
		[DataMember(Name = "tax_number",IsRequired = true)]
		public string TaxNumber { get; set; }
		 	
		[DataMember(Name = "vat_id",IsRequired = true)]
		public string VatId { get; set; }
		
		[DataMember(Name = "tax_payer",IsRequired = true)]
		public bool TaxPayer { get; set; }
		
		[DataMember(Name = "partner_type",IsRequired = true)]
		public string PartnerType { get; set; }

		[DataMember(Name = "country",IsRequired = true)]
		public Country Country { get; set; }
	}
}
