/*
 * Maps rows of the Partner table to a LinqToDB entity, renaming its columns to English properties
 * and loading the matching Country row by country code through an association. Two properties
 * without Column attributes turn the integer flag columns into a type string and a boolean.
 */
using LinqToDB.Mapping;

namespace DorleFen.BirokratSyncAgent.BirokratDTOs;

[Table("Partner")]
public class BusinessPartner : BaseDto
{
    [Column(Name = "DavcnaStevilka", Length = 50)]
    public string? TaxNumber { get; set; }

    [Column(Name = "DDV")]
    public int? IsTaxPayer { get; set; }

    [Column(Name = "Drzava", Length = 3)]
    public string? CountryCode { get; set; }

    [Association(ThisKey = nameof(CountryCode), OtherKey = nameof(DorleFen.BirokratSyncAgent.BirokratDTOs.Country.Code))]
    public Country? Country { get; set; }

    [Column(Name = "Sifra")]
    public string? Code { get; set; }

    [Column(Name = "Partner", Length = 52)]
    public string? Name { get; set; }

    [Column(Name = "Ulica", Length = 70)]
    public string? Street { get; set; }

    [Column(Name = "IDStevilka", Length = 22)]
    public string? VatId { get; set; }

    [Column(Name = "Posta", Length = 10)]
    public string? PostalCode { get; set; }

    [Column(Name = "Kraj", Length = 50)]
    public string? City { get; set; }

    [Column(Name = "NeUporabljaj")]
    public int? DoNotUse { get; set; }

    [Column(Name = "VrstaOsebe")]
    public int? IsLegalPerson { get; set; }

    [Column(Name = "DatumVnosa")]
    public string? Updated { get; set; }

    [Column(Name = "MaticnaStevilka")]
    public string? CompanyRegistrationNumber { get; set; }

    /// <summary>
    /// A value of -1 in IsLegalPerson reads as COMPANY, and any other value, null included, reads
    /// as PERSON. Setting COMPANY writes -1, and any other string writes 0.
    /// </summary>
    public string? PartnerType { get { return IsLegalPerson == -1 ? "COMPANY" : "PERSON"; } set { IsLegalPerson = value == "COMPANY" ? -1 : 0; } }
    /// <summary>
    /// Uses the same -1 convention, so a null or 1 in IsTaxPayer reads as false.
    /// </summary>
    public bool TaxPayer { get { return IsTaxPayer == -1; } set { IsTaxPayer = value ? -1 : 0; } }
}
