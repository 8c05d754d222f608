/*
 * Maps a payment-type code row: a float code, its description and an optional disabled flag.
 */
using LinqToDB.Mapping;

namespace DorleFen.BirokratSyncAgent.BirokratDTOs
{
    public abstract class BasePaymentType : BaseDto
    {
        [Column(Name = "NacinPlacila")]
        public float Code { get; set; }

        [Column(Name = "OpisNacinaPlacila", Length = 50)]
        public string Name { get; set; }

        [Column(Name = "Onemogoceno")]
        public short? Disabled { get; set; }
    }
}
