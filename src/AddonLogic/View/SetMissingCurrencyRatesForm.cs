/*
 * Shows a grid with one row per date that lacks an exchange rate and one rate column per currency
 * that lacks a rate on any of those dates. When OK is pressed in update mode, every positive rate
 * the user entered is written back. The constructor designs a grid with only a date column. Then,
 * inside one freeze, it builds the sorted currency list, adds a column per currency, fills the
 * rows and formats the grid. The currency list drives every one of these steps and the save, so it
 * must be set before any of them run. Cells for currencies that a given date does not lack are
 * greyed and locked. Progress from the rate controller appears on the status bar once per date.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SBO.AddonLogic.Control;
using SBO.AddonLogic.LRF;
using SBO.AddonLogic.Model;
using SBO.Businesslogic;
using SBO.DI;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;

namespace SBO.AddonLogic.View
{
	/// <summary>
	/// Form to set rates for currencies where they were not set in SAP B1.
	/// </summary>
	[B1Form("BOY_SBO_SMCRF", B1EventTypes.ItemPressed, B1EventTypes.Validate)]
	public class SetMissingCurrencyRatesForm : ModuleFormAdapterEx
	{
		/// <summary>
		/// Sorted, distinct currency codes from the missing entries; fixes the order of the rate
		/// columns and of every loop that builds or reads a currency column key.
		/// </summary>
		private readonly List<string> _currencies;
		public const string FormType = "BOY_SBO_SMCRF";
		private readonly CurrencyRatesSetController _currencyRatesSetController;
		/// <summary>
		/// Date of the last progress message; starts at MinValue so the first report always shows a
		/// message.
		/// </summary>
		private DateTime _lastDateNotified = DateTime.MinValue;


		private SetMissingCurrencyRatesForm(List<CurrencyRateCheckEntry> missingRates) : base(SboTranslation.SetMissingExchangeRates, BoFormBorderStyle.fbs_Sizable, 570, 370)
		{
			_currencyRatesSetController = new CurrencyRatesSetController(new B1BOB());
			// Subscribed before any save can run, so each rate the controller handles can report
			// progress.
			_currencyRatesSetController.NotifyProgress += NotifyProgress;

			InitializeComponents(DesignForm);

			using (Freeze())
			{
				_currencies = missingRates.Select(x => x.Currency).Distinct().OrderBy(x => x).ToList();
				AddDynamicColumns();
				LoadData(missingRates);
				FormatGrid();
			}
		}

		#region Implementation
		private void NotifyProgress(CurrencyRateToSet obj)
		{
			// Consecutive reports for the same date produce one status message, e.g. three
			// currencies reported for one day give a single message.
			if (obj.Date != _lastDateNotified)
			{
				_lastDateNotified = obj.Date;
				Notification.StatusbarWarning(SboTranslation.UpdateRatesForDatePleaseWait, obj.Date.ToShortDateString());
			}
		}

		private void LoadData(List<CurrencyRateCheckEntry> missingRates)
		{
			// Sorting before Distinct keeps the dates ascending, giving one grid row per date in
			// date order.
			var dates = missingRates.OrderBy(x => x.Date).Select(x => x.Date).Distinct().ToList();
			
			int rowCount = dates.Count;
			// All rows are added in one call so that data table row i corresponds to dates[i].
			DataTableExchangeRates.Rows.Add(rowCount);

			for (var i = 0; i < dates.Count; i++)
			{
				var date = dates[i];
				DataTableExchangeRates.SetValue(DataTable.ExchangeRates.Columns.Date, i, date);

				var ratesForDate = missingRates.Where(x => x.Date == date).Select(x => x.Currency).ToList();
				// Currencies that have a column but are not missing on this date, e.g. columns EUR
				// and USD with only EUR missing on a date yields USD.
				var missingCurrencies = _currencies.Except(ratesForDate);
				foreach (var missingCurrency in missingCurrencies)
				{
					// The grid calls here take i + 1 for data table row i; those cells are greyed
					// and made read-only so no rate is entered where none is missing.
					GridExchangeRates.SetCellFontColor(i + 1, DataTable.ExchangeRates.Columns.CurrencyPrefix + missingCurrency, Color.FromArgb(231, 231, 231));
					GridExchangeRates.SetCellEditable(i + 1, DataTable.ExchangeRates.Columns.CurrencyPrefix + missingCurrency, false);
				}
			}
		}

		private void AddDynamicColumns()
		{
			foreach (var currency in _currencies)
			{
				// Column id is the shared prefix plus the currency code, the same key FormatGrid
				// and UpdateExchangeRates build to find the column.
				DataTableExchangeRates.Columns.Add(DataTable.ExchangeRates.Columns.CurrencyPrefix + currency, BoFieldsType.ft_Rate, 254);
			}
		}

		private void FormatGrid()
		{
			// The date column is read-only; only rate cells can be edited.
			B1GridColumn column = GridExchangeRates.Columns[DataTable.ExchangeRates.Columns.Date];
			column.TitleObject.Caption = SboTranslation.Date;
			column.Editable = false;
			foreach (var currency in _currencies)
			{
				column = GridExchangeRates.Columns[DataTable.ExchangeRates.Columns.CurrencyPrefix + currency];
				column.TitleObject.Caption = currency;
				column.RightJustified = true;
			}

			GridExchangeRates.FixedColumnsCount = 2;
			GridExchangeRates.AutoResizeColumns();
		}
		#endregion

		#region Uids
		/// <summary>
		/// UID constants; the currency prefix equals the data table UID, and each currency column
		/// appends its code to it.
		/// </summary>
		private struct DataTable
		{
			public struct ExchangeRates
			{
				public const string Uid = "BOY_DT1";

				public struct Columns
				{
					public const string Date = "BOY_DT1A";
					public const string CurrencyPrefix = "BOY_DT1";
				}
			}
		}

		private struct Grid
		{
			public const string ExchangeRates = "BOY_G1";
		}
		#endregion

		#region Controls
		private B1DataTable DataTableExchangeRates
		{
			get { return DataTables[DataTable.ExchangeRates.Uid]; }
		}

		private B1Grid GridExchangeRates
		{
			get { return Grids[Grid.ExchangeRates]; }
		}
		#endregion

		#region Events
		public override void EventItem(B1ItemEvent pVal)
		{
			base.EventItem(pVal);

			// Runs only before the OK press is processed and only in update mode, so rates are
			// saved before the form handles OK.
			if (pVal.IsItemPressed(B1Form.Button.OK, BoFormMode.fm_UPDATE_MODE, EventState.BeforeAction))
				UpdateExchangeRates();
		}
		#endregion

		#region Actions
		/// <summary>
		/// Update or inserts the rate for the selected dates using
		/// <see cref="CurrencyRatesSetController.SetRates"/>
		/// </summary>
		private void UpdateExchangeRates()
		{
			List<CurrencyRateToSet> ratesToUpdate = new List<CurrencyRateToSet>();

			foreach (B1DataRow dataRow in DataTableExchangeRates.Rows)
			{
				DateTime date = dataRow.GetValueAsDateTime(DataTable.ExchangeRates.Columns.Date);

				foreach (string currency in _currencies)
				{
					decimal rate = dataRow.GetValueAsDecimal(DataTable.ExchangeRates.Columns.CurrencyPrefix + currency);
					// Cells holding zero or a negative value are skipped, so only entered positive
					// rates are sent.
					if (rate <= 0)
						continue;

					ratesToUpdate.Add(new CurrencyRateToSet(date, currency, rate));
				}
			}

			// The controller is not called when nothing was entered.
			if (ratesToUpdate.Any())
			{
				try
				{
					_currencyRatesSetController.SetRates(ratesToUpdate);
				}
				catch (Exception ex)
				{
					// A failure in SetRates is shown in a message box instead of propagating out
					// of the event handler.
					Notification.MessageBox("Error setting rates: " + ex.Message);
				}
			}
		}
		#endregion

		#region Form design
		private void DesignForm()
		{
			// Only the date column exists at design time; currency columns are added once the
			// missing rates are known.
			B1DataTable dataTableExchangeRates = DataTables.Add(DataTable.ExchangeRates.Uid);
			dataTableExchangeRates.Columns.Add(DataTable.ExchangeRates.Columns.Date, BoFieldsType.ft_Date, 254);

			B1Grid gridExchangeRates = Grids.Add(Grid.ExchangeRates, dataTableExchangeRates, 555, 310, BoMatrixSelect.ms_None);
			gridExchangeRates.Move(5, 5);

			Buttons.AddOk();
			Buttons.AddCancel();

			AddSupportForHebrewLanguage();
		}
		#endregion

		/// <summary>
		/// Opens the form
		/// </summary>
		/// <param name="detailsMissingRates">Missing rates to set</param>
		public static SetMissingCurrencyRatesForm OpenForm(List<CurrencyRateCheckEntry> detailsMissingRates)
		{
			return new SetMissingCurrencyRatesForm(detailsMissingRates);
		}
	}
}
