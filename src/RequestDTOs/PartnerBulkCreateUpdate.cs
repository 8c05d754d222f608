/*
 * Data contract for creating or updating a partner in bulk, written with snake_case JSON names. No
 * member sets EmitDefaultValue, so null strings are written as null and tax_payer is sent as false
 * when unset.
 */
using System;
using System.Runtime.Serialization;

namespace DorleFen.BirokratSyncAgent.RequestDTOs
{
    [Serializable, DataContract]
    public class PartnerBulkCreateUpdate
    {
        [DataMember(Name = "code")]
        public string Code { get; set; }
        [DataMember(Name = "name")]
        public string Name { get; set; }
        [DataMember(Name = "partner_type")]
        public string PartnerType { get; set; }
        [DataMember(Name = "street")]
        public string Street { get; set; }
        [DataMember(Name = "city")]
        public string City { get; set; }
        [DataMember(Name = "zip_code")]
        public string ZipCode { get; set; }
        /// <summary>
        /// The country is a single ISO code string here, unlike the three-form Country object on
        /// the response side.
        /// </summary>
        [DataMember(Name = "country_iso_code")]
        public string CountryIsoCode { get; set; }
        [DataMember(Name = "tax_payer")]
        public bool TaxPayer { get; set; }
        [DataMember(Name = "tax_number")]
        public string TaxNumber { get; set; }
        [DataMember(Name = "vat_id")]
        public string VatId { get; set; }
        [DataMember(Name = "company_registration_number")]
        public string CompanyRegistrationNumber { get; set; }
    }
}
