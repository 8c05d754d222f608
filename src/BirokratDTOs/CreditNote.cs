/*
 * Maps a credit note header (Dobropis) and its line rows (DobropisSpecifikacija) to LinqToDB
 * entities. The header inherits Number and MPO from TNumberedDocument, while the line class has
 * its own Stevilka and MPO columns. No association is declared between the two classes, so lines
 * are paired with a header in queries that match those values.
 */
using System;
using LinqToDB.Mapping;

namespace DorleFen.BirokratSyncAgent.BirokratDTOs;

[Table("Dobropis")]
public class CreditNote : TNumberedDocument
{

    [Column(Name = "DatumIzstavitve")]
    public DateTime? DateIssued { get; set; }

    [Column(Name = "DatumPotrdila")]
    public DateTime? DateConfirmed { get; set; }

    /// <summary>
    /// The entry date is mapped as a string, unlike the DateTime columns above, so callers read and
    /// write it as text.
    /// </summary>
    [Column(Name = "DatumVnosa")]
    public string? RecordEntryDate { get; set; }

    [Column(Name = "DatumZaDDV")]
    public DateTime? VatDate { get; set; }

    [Column(Name = "ImePartnerja", Length = 60)]
    public string? PartnerName { get; set; }

    [Column(Name = "KrajPartnerja", Length = 32)]
    public string? PartnerCity { get; set; }

    [Column(Name = "NadaljnaProdaja")]
    public int? NadaljnaProdaja { get; set; }

    [Column(Name = "NaslovPartnerja", Length = 32)]
    public string? PartnerAddress { get; set; }

    [Column(Name = "SifraPartnerja", Length = 10)]
    public string? PartnerCode { get; set; }

    [Column(Name = "Sklic", Length = 30)]
    public string? ReferenceNumber { get; set; }

    [Column(Name = "Storno")]
    public int? Storno { get; set; }

    [Column(Name = "SuperRabat")]
    public decimal? SuperRabat { get; set; }

    /// <summary>
    /// The time of day is kept in its own string column, apart from DateIssued.
    /// </summary>
    [Column(Name = "Ura")]
    public string? Time { get; set; }

    [Column(Name = "VrstaDobropisa")]
    public int? VrstaDobropisa { get; set; }

    [Column(Name = "Znesek")]
    public decimal? Znesek { get; set; }

    [Column(Name = "InterniKomentar")]
    public string? Opomba { get; set; }

    /// <summary>
    /// Declared non-nullable with length 3, the same width as BusinessPartner.CountryCode.
    /// </summary>
    [Column(Name = "DrzavaDDV", Length = 3)]
    public string VATCountryCode { get; set; }
}

/// <summary>
/// One line of a credit note. Stevilka (length 10) and MPO (length 3) have the same widths as the
/// header's Number and MPO.
/// </summary>
[Table("DobropisSpecifikacija")]
public class CreditNoteItem : BaseDto
{
    [Column(Name = "Artikel", Length = 25)]
    public string? ItemCode { get; set; }

    [Column(Name = "Datum")]
    public DateTime? DateIssued { get; set; }

    /// <summary>
    /// Non-nullable int and decimal columns, such as this one and the discount and quantity fields
    /// below, read as 0 in a new instance unless set.
    /// </summary>
    [Column(Name = "DavekOdRazlike")]
    public int DavekOdRazlike { get; set; }

    [Column(Name = "DodatniPopust1")]
    public decimal DodatniPopust1 { get; set; }

    [Column(Name = "DodatniPopust2")]
    public decimal DodatniPopust2 { get; set; }

    [Column(Name = "DodatniPopust3")]
    public decimal DodatniPopust3 { get; set; }

    [Column(Name = "Kolicina")]
    public decimal Quantity { get; set; }

    [Column(Name = "MPO", Length = 3)]
    public string? MPO { get; set; }

    [Column(Name = "NabavnaCena")]
    public decimal? NabavnaCena { get; set; }

    [Column(Name = "NeUpostevajZaDDV")]
    public int? NeUpostevajZaDDV { get; set; }

    [Column(Name = "OsnovniPopust")]
    public decimal OsnovniPopust { get; set; }

    [Column(Name = "ProcentDavka")]
    public decimal? ProcentDavka { get; set; }

    [Column(Name = "Rabat")]
    public decimal Rabat { get; set; }

    [Column(Name = "SifraDavka", Length = 2)]
    public string? SifraDavka { get; set; }

    [Column(Name = "Stevilka", Length = 10)]
    public string? Stevilka { get; set; }

    [Column(Name = "Ura")]
    public string? Time { get; set; }

    [Column(Name = "Zaporedje")]
    public int? Zaporedje { get; set; }

    [Column(Name = "Znesek")]
    public decimal? Znesek { get; set; }

    [Column(Name = "ZnesekBrezDavka")]
    public decimal? ZnesekBrezDavka { get; set; }
}
