/*
 * Binds BaseInvoiceItem to RacuniSpecifikacija, adding a nullable base discount and a time-of-day
 * string.
 */
using LinqToDB.Mapping;

namespace DorleFen.BirokratSyncAgent.BirokratDTOs;

[Table(Name = "RacuniSpecifikacija")]
public class WholesaleInvoiceItem : BaseInvoiceItem
{
    [Column(Name = "OsnovniPopust")]
    public decimal? OsnovniPopust { get; set; }

    [Column(Name = "Ura")]
    public string? Ura { get; set; }
}
