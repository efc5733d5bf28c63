/*
 * Shows the SQL that failed and the inner error text in two read-only text areas. Buttons let the
 * user close the form, copy either text, or replay the SQL in the client's query screens. OpenForm
 * creates the form, then fills the title and both user data sources inside a freeze. The buttons
 * later read the same data sources back, so those sources are the only store for the two texts.
 * The string overload wraps the SQL in a SqlErrorException with a generic message, so both entry
 * points share the same filling logic.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using SBO.AddonLogic.LRF;
using SBO.AddonLogic.Model;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;

namespace SBO.AddonLogic.View
{
	/// <summary>
	/// Displays an error if an exception ocurrs when exceuting sql directy against the database
	/// </summary>
	[B1Form(FormType, B1EventTypes.ItemPressed)]
	public class SqlErrorForm : ModuleFormAdapterEx
	{
		#region Uids
		/// <summary>
		/// Item UIDs; the Close button is added as the form's OK button under its own id.
		/// </summary>
		private struct Button
		{
			public const string Close = "BOY_5";
			public const string CopySql = "BOY_B1";
			public const string CopyError = "BOY_B2";
			public const string TestInQueryGenerator = "BOY_B3";
		}

		private struct EditText
		{
			public const string SqlThatFailed = "BOY_3";
			public const string OriginalError = "BOY_6";
		}

		private struct StaticText
		{
			public const string Header = "BOY_1";
		}

		/// <summary>
		/// Data sources bound to the two text areas; code reads and writes the texts through these,
		/// not through the edit controls.
		/// </summary>
		private struct UserDatasource
		{
			public const string SqlThatFailed = "BOY_4";
			public const string OriginalError = "BOY_7";
		}

		// Form type
		public const string FormType = "BOY_SBO_SQLREPORT_E";
		#endregion

		#region Implementation
		private SqlErrorForm()
			: base(SboTranslation.SQLError, BoFormBorderStyle.fbs_Sizable, 800, 500)
		{
			// Initialize
			InitializeComponents(DesignForm);
		}
		#endregion

		#region Events
		/// <summary>
		/// Handle form clicks
		/// </summary>
		public override void EventItem(B1ItemEvent pVal)
		{
			base.EventItem(pVal);

			// Each handled button returns early, so one press triggers exactly one action.
			if (pVal.IsItemPressed(Button.Close))
			{
				Close();
				return;
			}

			if (pVal.IsItemPressed(Button.CopySql))
			{
				CopyToClipboard(UserDatasources[UserDatasource.SqlThatFailed].ValueAsString);
				Notification.StatusbarSuccess(SboTranslation.CopiedToClipboard);
				return;
			}

			if (pVal.IsItemPressed(Button.CopyError))
			{
				CopyToClipboard(UserDatasources[UserDatasource.OriginalError].ValueAsString);
				Notification.StatusbarSuccess(SboTranslation.CopiedToClipboard);
				return;
			}

			if (pVal.IsItemPressed(Button.TestInQueryGenerator))
				TestInQueryManager();
		}
		#endregion

		#region Command
		/// <summary>
		/// Opens the query manager with the failed sql
		/// </summary>
		private void TestInQueryManager()
		{
			// Read first because the steps below open and drive other client forms.
			var sql = UserDatasources[UserDatasource.SqlThatFailed].ValueAsString;
			B1MenuItem.ActivateMenuItem("4102");

			// Each step takes whichever form the previous menu call or click left active, so the
			// order of clicks and closes must stay as it is; the item ids refer to items on those
			// client forms.
			var queryWizard = B1Form.ActiveForm;
			queryWizard.Items["1"].Click();
			queryWizard.Close();
			var queryManagerTop = B1Form.ActiveForm;
			queryManagerTop.Items["15"].Click();
			queryManagerTop.EditTexts["3"].ValueAsString = sql;
			queryManagerTop.Items["1"].Click();
		}
		#endregion

		#region Utility
		/// <summary>
		/// Copies to clipboard in another thread see http://support.microsoft.com/?kbid=311304
		/// </summary>
		private void CopyToClipboard(string text)
		{
			// Errors are caught inside the thread, since an exception escaping a background thread
			// would end the process.
			var threadStart = new ThreadStart(() =>
			{
				try
				{
					Clipboard.SetText(text);
				}
				catch (Exception ex)
				{
					Log.WriteDefaultLogEntry("Could not copy to clipboard: " + ex);
					Notification.StatusbarError(ex.Message);
				}

			});

			Thread thread = new Thread(threadStart);
			// Clipboard.SetText requires a single-threaded apartment, so the copy runs on its own
			// STA thread; the thread is not joined, so the caller's success message can show
			// before the copy completes or fails.
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
		}
		#endregion

		#region Form design
		/// <summary>
		/// Design the form
		/// </summary>
		private void DesignForm()
		{
			// Add datasources
			UserDatasources.Add(UserDatasource.SqlThatFailed, BoDataType.dt_LONG_TEXT);
			UserDatasources.Add(UserDatasource.OriginalError, BoDataType.dt_LONG_TEXT);

			// Header
			B1StaticText header = StaticTexts.Add(StaticText.Header, SboTranslation.PleaseCheckTheAboveSqlInTheQueryGeneratorOrSqlManagementStudioToLocateTheError, 770);
			header.ForeColorEx = Color.Maroon;
			header.TextStyle = BoTextStyle.ts_BOLD;
			header.FontSize = 14;
			header.Height = 22;

			// Sql textarea
			B1EditText editTextSql = EditTexts.AddTextArea(EditText.SqlThatFailed, string.Empty, UserDatasource.SqlThatFailed, 775, 350, true);
			// Disabled so the text cannot be edited; the copy buttons read it from the data
			// source.
			editTextSql.Enabled = false;

			// Exception
			B1EditText editTextOriginalException = EditTexts.AddTextArea(EditText.OriginalError, string.Empty, UserDatasource.OriginalError, 775, 50, true);
			editTextOriginalException.Enabled = false;

			// Place items
			header.Move(5, 5);
			editTextSql.PlaceBelow(header, 5);
			editTextOriginalException.PlaceBelow(editTextSql);

			// Buttons
			Buttons.AddOk(Button.Close, SboTranslation.Close);
			Buttons.AddBottomRight(Button.CopySql, SboTranslation.CopySql, 100);
			var buttonCopyError = Buttons.Add(Button.CopyError, SboTranslation.CopyError, 100);
			// Buttons chain leftward from Copy SQL at the bottom right: Copy error sits to its
			// left and the query generator button to the left of that.
			buttonCopyError.PlaceLeftTo(Button.CopySql);
			var buttonTestingInQueryGenerator = Buttons.Add(Button.TestInQueryGenerator, SboTranslation.TestInQueryGenerator, 160);
			buttonTestingInQueryGenerator.PlaceLeftTo(buttonCopyError);

			AddSupportForHebrewLanguage();
		}
		#endregion

		#region UI to data binding
		/// <summary>
		/// Inserts string values into form before it is opened (to avoid flickering)
		/// </summary>
		/// <param name="sqlThatFailed">The sql that failed</param>
		public static void OpenForm(string sqlThatFailed)
		{
			// Wraps the raw SQL so the exception overload does the logging and filling.
			OpenForm(new SqlErrorException(SboTranslation.ErrorExecutingSql, sqlThatFailed));
		}

		/// <summary>
		/// Inserts string values into form before it is opened (to avoid flickering)
		/// </summary>
		/// <param name="exception">The exception thrown by the framework</param>
		public static void OpenForm(SqlErrorException exception)
		{
			// Log call
			Log.WriteDefaultLogEntry(exception.ToString(), LogEntryType.Warning);

			// Open form
			var open = new SqlErrorForm();

			// Fill in data from event args
			using (open.Freeze())
			{
				// Update the window title (and set labels as last update should not hide IME window since the IME window is not build properly to handle control changes)
				if (!string.IsNullOrEmpty(exception.Message))
					open.Title = exception.Message;
				// The title is set first so environment information is appended to the exception
				// message, or to the default title when the message is empty.
				open.AddEnviromentInformationToTitle();

				// Update exception
				if (exception.InnerException != null)
					open.UserDatasources[UserDatasource.OriginalError].ValueAsString = exception.InnerException.Message;

				// Update sql
				open.UserDatasources[UserDatasource.SqlThatFailed].ValueAsString = exception.SqlThatFailed;
			}
		}
		#endregion
	}
}
