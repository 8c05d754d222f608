/*
 * Abstract base that adds a text Number (length 10) and MPO (length 3) to numbered documents such
 * as CreditNote.
 */
using LinqToDB.Mapping;

namespace DorleFen.BirokratSyncAgent.BirokratDTOs
{
    public abstract class TNumberedDocument : BaseDto
    {
        [Column(Name = "Stevilka", Length = 10)]
        public string Number { get; set; }
        
        [Column(Name = "MPO", Length = 3)]
        public string MPO { get; set; }
    }
}
