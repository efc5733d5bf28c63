namespace SBO.Businesslogic
{
    public enum ValuationMethodKeyOption
    {
        DatabaseValue = 1,   // eg. M = Movering average / I = FIFO / S = Standard
        DiApiValue = 2       // eg. vmimPriceListBased
    }
}
