/*
 * Maps PrometniDavekObracunano, exposing only its Datum2 column as DateTo.
 */
using System;
using LinqToDB;
using LinqToDB.Mapping;

namespace DorleFen.BirokratSyncAgent.BirokratDTOs;

[Table(Name = "PrometniDavekObracunano")]
public class VATReport
{
    [Column(Name = "Datum2")]
    public DateTime? DateTo { get; set; }
}
