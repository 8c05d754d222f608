/*
 * Maps the Drzave table. BusinessPartner joins to it by matching its CountryCode against Code.
 */
using LinqToDB.Mapping;

namespace DorleFen.BirokratSyncAgent.BirokratDTOs;

[Table("Drzave")]
public class Country : BaseDto
{
    [Column(Name = "OznakaDrzave")]
    public string? Code { get; set; }

    [Column(Name = "SifraISO")]
    public string? IsoCode { get; set; }
}
