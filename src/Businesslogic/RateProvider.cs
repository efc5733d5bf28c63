/*
 * Lists exchange rate sources with implicit values, NationalBankDk 0 through Nordea 6.
 */
using System;

namespace SBO.Businesslogic
{
    [Obsolete("Contact JD if you see this (candidate for deletion))02-11-2011")]
    public enum RateProvider
    {
        NationalBankDk,
        EuropeanCentralBank,
        BankOfIsrael,
        WestPacNz,
        BankOfCanada,
        CzechNationalBank,
        Nordea
    }
}
