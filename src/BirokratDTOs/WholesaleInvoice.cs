/*
 * Maps wholesale invoice headers (Racuni) on top of BaseInvoice. It adds service, payment and due
 * dates, the partner's code, name, address and city as text columns, and a VAT country code.
 */
using System;
using LinqToDB.Mapping;

namespace DorleFen.BirokratSyncAgent.BirokratDTOs;

[Table("Racuni")]
public class WholesaleInvoice : BaseInvoice
{
    [Column(Name = "DatumDUR")]
    public DateTime? DateOfService { get; set; }

    [Column(Name = "DatumPlacila")]
    public DateTime? DatePaid { get; set; }

    [Column(Name = "DatumZapadlosti")]
    public DateTime? DateDue { get; set; }

    /// <summary>
    /// The partner fields use the same widths as the CreditNote ones: code 10, name 60, and address
    /// and city 32.
    /// </summary>
    [Column(Name = "SifraPartnerja", Length = 10)]
    public string? PartnerCode { get; set; }

    [Column(Name = "ImePartnerja", Length = 60)]
    public string? PartnerName { get; set; }

    [Column(Name = "NaslovPartnerja", Length = 32)]
    public string? PartnerAddress { get; set; }

    [Column(Name = "KrajPartnerja", Length = 32)]
    public string? PartnerCity { get; set; }

    [Column(Name = "NadaljnaProdaja", Length = 3)]
    public int? NadaljnaProdaja { get; set; }

    [Column(Name = "PlacanoSIT")]
    public decimal? PlacanoSIT { get; set; }

    [Column(Name = "Vneseno")]
    public decimal? Vneseno { get; set; }

    [Column(Name = "Sklic", Length = 30)]
    public string? ReferenceNumber { get; set; }

    [Column(Name = "StevilkaObracunaDavka")]
    public int? StevilkaObracunaDavka { get; set; }

    [Column(Name = "Storno")]
    public int? Storno { get; set; }

    [Column(Name = "InterniKomentar")]
    public string? Opomba { get; set; }

    /// <summary>
    /// Non-nullable and three characters wide, as in CreditNote.VATCountryCode and
    /// BusinessPartner.CountryCode.
    /// </summary>
    [Column(Name = "DrzavaDDV", Length = 3)]
    public string VATCountryCode { get; set; }
}
