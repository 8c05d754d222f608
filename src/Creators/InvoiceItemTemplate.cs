namespace DorleFen.BirokratSyncAgent.Creators
{
    /// <summary>
    /// Supply types that key the business year's item mappings in DocumentCreator.GetItem.
    /// </summary>
    public static class InvoiceItemTemplate
    {
        public const string NORMAL = "NORMAL";
        public const string EXEMPT_SUPPLY = "EXEMPT_SUPPLY";
        public const string DISTANCE_SALE = "DISTANCE_SALE";
    }
}
