/*
 * Writes a list of currency rates one by one through the business-object layer, raising
 * NotifyProgress with each rate just before it is set.
 */
using System;
using System.Collections.Generic;
using SBO.AddonLogic.Model;
using SBO.AddonLogic;
using SBO.AddonLogic.Function;
using SBO.DataAccess.QueryProvider;
using SBO.DataAccess;
using SBO.DI;

namespace SBO.AddonLogic.Control
{
    class CurrencyRatesSetController
    {
	    private readonly SBO.DI.B1BOB _bob;

	    public CurrencyRatesSetController(SBO.DI.B1BOB bob)
	    {
		    _bob = bob;
	    }

		public event Action<CurrencyRateToSet> NotifyProgress;

		public void SetRates(List<CurrencyRateToSet> ratesToSet)
		{
			foreach (var rateInformation in ratesToSet)
			{
				OnNotifyProgress(rateInformation);

				_bob.SetCurrencyRate(rateInformation.Currency, rateInformation.Date, Convert.ToDouble(rateInformation.Rate), true);
			}
		}

		protected virtual void OnNotifyProgress(CurrencyRateToSet obj)
		{
			NotifyProgress?.Invoke(obj);
		}
    }
}
