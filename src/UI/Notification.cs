/*
 * Shows SAP Business One client message boxes and status bar texts. The MessageBox and Prompt
 * overloads all reach CreateMessageboxRetry, and the Statusbar overloads all reach
 * CreateStatusbarRetry. Both call the UI API up to three times, pausing 10 ms after each failure,
 * and let a third failure propagate to the caller. The status bar object is fetched once into a
 * static field and reused by every later status bar call. Error-type status bar texts are also
 * written to the default log together with the active form's title and type.
 */
using SBO.AddonLogic;
using SBO.AddonLogic.LRF;
using System;
using System.Windows.Forms;
using SBO.Logging;

namespace SBO.UI
{
  /// <summary>
  /// 
  /// </summary>
  public static class Notification
  {
    #region MessageBox

    /// <summary>
    /// Filled lazily by InitiateCachedStatusbar on the first status bar call. No shown code resets
    /// it, so every later call reuses the same object.
    /// </summary>
    private static SAPbouiCOM.StatusBar _cachedStatusBar;

    /// <summary>
    /// 
    /// </summary>
    /// <param name="message"></param>
    public static void MessageBox(string message)
    {
      // Uses one captioned slot with Button1 as the default. The pressed button is returned by
      // CreateMessagebox but discarded here.
      CreateMessagebox(message, MessageBoxButton.Button1, String.Empty, String.Empty, String.Empty);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="message"></param>
    /// <param name="buttonCaption"></param>
    public static void MessageBox(string message, string buttonCaption)
    {
      CreateMessagebox(message, MessageBoxButton.Button1, buttonCaption, String.Empty, String.Empty);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="question"></param>
    /// <returns></returns>
    public static bool Prompt(string question)
    {
      // Yes is the default button; the result is true only when the Yes button (Button1) is
      // pressed.
      return Prompt(question, true);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="question"></param>
    /// <param name="yesIsDefault"></param>
    /// <returns></returns>
    public static bool Prompt(string question, bool yesIsDefault)
    {
      // Both captions go through PrepareCaption after "&" is prepended to the translated word.
      string buttonTrueCaption = LanguageHandler.PrepareCaption("&" + SboTranslation.Yes);
      string buttonFalseCaption = LanguageHandler.PrepareCaption("&" + SboTranslation.No);

      // Yes goes in the true slot, which becomes Button1, so pressing Yes yields true.
      return Prompt(question, buttonTrueCaption, buttonFalseCaption, yesIsDefault);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="question"></param>
    /// <param name="buttonTrueCaption"></param>
    /// <param name="buttonFalseCaption"></param>
    /// <returns></returns>
    public static bool Prompt(string question, string buttonTrueCaption, string buttonFalseCaption)
    {
      // Button1 is the default, and only a Button1 result maps to true; Button2 or any other
      // returned value gives false.
      return (Prompt(question, buttonTrueCaption, buttonFalseCaption, String.Empty, MessageBoxButton.Button1) == MessageBoxButton.Button1);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="question"></param>
    /// <param name="buttonTrueCaption"></param>
    /// <param name="buttonFalseCaption"></param>
    /// <param name="buttonTrueIsDefault"></param>
    /// <returns></returns>
    public static bool Prompt(string question, string buttonTrueCaption, string buttonFalseCaption, bool buttonTrueIsDefault)
    {
      // Only the preselected button changes. For example, with buttonTrueIsDefault false, Button2
      // is preselected, yet the method still returns true only when Button1 is pressed.
      MessageBoxButton defaultButton = buttonTrueIsDefault ? MessageBoxButton.Button1 : MessageBoxButton.Button2;

      // The third caption is empty, so only the two given captions are passed on.
      return (Prompt(question, buttonTrueCaption, buttonFalseCaption, String.Empty, defaultButton) == MessageBoxButton.Button1);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="question"></param>
    /// <param name="button1Caption"></param>
    /// <param name="button2Caption"></param>
    /// <param name="button3Caption"></param>
    /// <param name="defaultButton"></param>
    /// <returns></returns>
    public static MessageBoxButton Prompt(string question, string button1Caption, string button2Caption, string button3Caption, MessageBoxButton defaultButton)
    {
      // Unlike the bool overloads, this returns the raw button result so callers can tell all
      // three buttons apart.
      return CreateMessagebox(question, defaultButton, button1Caption, button2Caption, button3Caption);
    }

    private static MessageBoxButton CreateMessagebox(string message, MessageBoxButton defaultButton, string btn1Caption, string btn2Caption, string btn3Caption)
    {
      // The application object is read once, so all retry attempts target the same instance.
      var sboApplication = Connection.SboApplication;

      return CreateMessageboxRetry(message, sboApplication, defaultButton, btn1Caption, btn2Caption, btn3Caption);
    }

    private static MessageBoxButton CreateMessageboxRetry(string message, SAPbouiCOM.Application sboApplication, MessageBoxButton defaultButton, string btn1Caption,
      string btn2Caption, string btn3Caption)
    {
      try
      {
        // The integer returned by the UI API is cast directly to MessageBoxButton without a range
        // check.
        return (MessageBoxButton)sboApplication.MessageBox(message, Convert.ToInt32(defaultButton), btn1Caption, btn2Caption, btn3Caption);
      }
      catch
      {
        try
        {
          // After the first failure, the call waits 10 ms and tries again.
          System.Threading.Thread.Sleep(10);
          return (MessageBoxButton)sboApplication.MessageBox(message, Convert.ToInt32(defaultButton), btn1Caption, btn2Caption, btn3Caption);
        }
        catch
        {
          System.Threading.Thread.Sleep(10);
          // This third attempt is not guarded, so its exception reaches the caller after about 20
          // ms of total waiting.
          return (MessageBoxButton)sboApplication.MessageBox(message, Convert.ToInt32(defaultButton), btn1Caption, btn2Caption, btn3Caption);
        }
      }
    }

    #endregion

    #region Statusbar

    /// <summary>
    /// 
    /// </summary>
    /// <param name="message"></param>
    /// <param name="type"></param>
    /// <param name="parameters"></param>
    public static void Statusbar(string message, SAPbouiCOM.BoStatusBarMessageType type, params object[] parameters)
    {
      // Uses bmt_Medium when no display time is given.
      CreateStatusbarRetry(parameters, message, type, SAPbouiCOM.BoMessageTime.bmt_Medium);
    }

    private static void CreateStatusbarRetry(object[] parameters, string message, SAPbouiCOM.BoStatusBarMessageType type,
      SAPbouiCOM.BoMessageTime time)
    {
      // This must run before SetText because _cachedStatusBar is null until the first successful
      // fetch. If all three fetch attempts fail, the exception escapes before any text is set.
      InitiateCachedStatusbar();


      try
      {
        // String.Format is applied only when parameters are passed. For example,
        // StatusbarError("Item {0} missing", "A1") shows "Item A1 missing", while a message with
        // literal braces and no parameters is shown unchanged. A format exception counts as a
        // failed attempt and is retried like a UI error.
        _cachedStatusBar.SetText(parameters.Length != 0 ? String.Format(message, parameters) : message, time, type);
      }
      catch
      {
        try
        {
          System.Threading.Thread.Sleep(10);
          _cachedStatusBar.SetText(parameters.Length != 0 ? String.Format(message, parameters) : message, time, type);
        }
        catch
        {
          System.Threading.Thread.Sleep(10);
          // This third attempt is unguarded, so a failure here propagates and skips the error
          // logging below.
          _cachedStatusBar.SetText(parameters.Length != 0 ? String.Format(message, parameters) : message, time, type);
        }
      }

      // Only smt_Error texts are logged, and only after they were shown. The entry uses the
      // unformatted message template and is written as LogEntryType.Information.
      if (type == SAPbouiCOM.BoStatusBarMessageType.smt_Error)
      {
        // Any exception from reading the active form or writing the log is swallowed, so logging
        // can never make the status bar call fail.
        try
        {
          var form = B1Form.ActiveForm;
          Log.WriteDefaultLogEntry("Statusbar error [" + form.Title + " (" + form.TypeEx + ")]: " + message, LogEntryType.Information);
        }
        catch
        {
        }
      }
    }


    /// <summary>
    /// 
    /// </summary>
    /// <param name="message"></param>
    /// <param name="type"></param>
    /// <param name="time"></param>
    /// <param name="parameters"></param>
    public static void Statusbar(string message, SAPbouiCOM.BoStatusBarMessageType type, SAPbouiCOM.BoMessageTime time, params object[] parameters)
    {
      // Same path as the other Statusbar overload, with a caller-chosen display time.
      CreateStatusbarRetry(parameters, message, type, time);
    }



    private static void InitiateCachedStatusbar()
    {
      // The status bar is fetched only while the cache is empty. After the first success, later
      // calls skip the UI API lookup entirely.
      if (_cachedStatusBar == null)
      {
        try
        {
          _cachedStatusBar = Connection.SboApplication.StatusBar;
        }
        catch
        {
          try
          {
            System.Threading.Thread.Sleep(10);
            _cachedStatusBar = Connection.SboApplication.StatusBar;
          }
          catch (Exception)
          {

            System.Threading.Thread.Sleep(10);
            // The third fetch attempt is unguarded, so its exception propagates to
            // CreateStatusbarRetry's caller.
            _cachedStatusBar = Connection.SboApplication.StatusBar;
          }
        }
      }
    }

    /// <summary>
    /// 
    /// </summary>
    public static void StatusbarClear()
    {
      // Sends empty text with a message type value of -1 instead of a named member. Because -1 is
      // not smt_Error, no log entry is written.
      Statusbar(String.Empty, (SAPbouiCOM.BoStatusBarMessageType)(-1));
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="message"></param>
    /// <param name="parameters"></param>
    public static void StatusbarError(String message, params object[] parameters)
    {
      // Error texts also produce a log entry with the active form's title and type.
      Statusbar(message, SAPbouiCOM.BoStatusBarMessageType.smt_Error, parameters);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="message"></param>
    /// <param name="time"></param>
    /// <param name="parameters"></param>
    public static void StatusbarError(String message, SAPbouiCOM.BoMessageTime time, params object[] parameters)
    {
      // Same as the other StatusbarError, but with an explicit display time.
      Statusbar(message, SAPbouiCOM.BoStatusBarMessageType.smt_Error, time, parameters);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="message"></param>
    /// <param name="parameters"></param>
    public static void StatusbarWarning(String message, params object[] parameters)
    {
      // Warnings are shown but not logged.
      Statusbar(message, SAPbouiCOM.BoStatusBarMessageType.smt_Warning, parameters);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="message"></param>
    /// <param name="time"></param>
    /// <param name="parameters"></param>
    public static void StatusbarWarning(String message, SAPbouiCOM.BoMessageTime time, params object[] parameters)
    {
      // Warning with an explicit display time; not logged.
      Statusbar(message, SAPbouiCOM.BoStatusBarMessageType.smt_Warning, time, parameters);
    }


    /// <summary>
    /// 
    /// </summary>
    /// <param name="message"></param>
    /// <param name="parameters"></param>
    public static void StatusbarSuccess(String message, params object[] parameters)
    {
      // Success texts are shown but not logged.
      Statusbar(message, SAPbouiCOM.BoStatusBarMessageType.smt_Success, parameters);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="message"></param>
    /// <param name="time"></param>
    /// <param name="parameters"></param>
    public static void StatusbarSuccess(String message, SAPbouiCOM.BoMessageTime time, params object[] parameters)
    {
      // Success with an explicit display time; not logged.
      Statusbar(message, SAPbouiCOM.BoStatusBarMessageType.smt_Success, time, parameters);
    }

    #endregion

  }
}
