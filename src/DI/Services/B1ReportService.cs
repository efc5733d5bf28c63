using SAPbobsCOM;
using SBO.DataAccess;

namespace SBO.DI.Services
{
  /// <summary>
  /// Thin wrapper over the DI API ReportLayoutsService; every instance needs an open company
  /// connection when it is constructed.
  /// </summary>
  public class B1ReportService
  {
    private readonly ReportLayoutsService _innerReportLayoutService;

    public B1ReportService()
    {
      // Requires Connection.SboCompany to be connected already, or getting the company service
      // fails.
      var cs = Connection.SboCompany.GetCompanyService();
      _innerReportLayoutService = (ReportLayoutsService)cs.GetBusinessService(ServiceTypes.ReportLayoutsService);

      System.GC.Collect();
    }

    /// <summary>
    /// Gets a report layout object by the report layout code.
    /// </summary>
    /// <param name="layoutCode">The report layout code.</param>
    /// <returns>The report layout object.</returns>
    public ReportLayout GetReportLayout(string layoutCode)
    {
      // Parameter objects must come from the service's own GetDataInterface, not be created
      // directly, so each call asks for a fresh one.
      var layoutParams = (ReportLayoutParams)_innerReportLayoutService.GetDataInterface(ReportLayoutsServiceDataInterfaces.rlsdiReportLayoutParams);
      layoutParams.LayoutCode = layoutCode;
      return _innerReportLayoutService.GetReportLayout(layoutParams);
    }

    /// <summary>
    /// Adds a report layout to the SBO database.
    /// Please note that some of the properties of the report layout object will be assigned by the system.
    /// </summary>
    /// <param name="reportLayout">The report layout object to be added.</param>
    /// <returns>The report layout parameters object.</returns>
    public ReportLayoutParams AddReportLayout(ReportLayout reportLayout)
    {
      return _innerReportLayoutService.AddReportLayout(reportLayout);
    }

    /// <summary>
    /// Deletes a report layout, including all its properties and all its sections, by report layout code.
    /// </summary>
    /// <param name="layoutCode">The report layout code.</param>
    public void DeleteReportLayout(string layoutCode)
    {
      var layoutParams = (ReportLayoutParams)_innerReportLayoutService.GetDataInterface(ReportLayoutsServiceDataInterfaces.rlsdiReportLayoutParams);
      layoutParams.LayoutCode = layoutCode;
      _innerReportLayoutService.DeleteReportLayout(layoutParams);
    }

    /// <summary>
    /// Gets the defaulted report layout for a specific user, and for a specific customer.
    /// </summary>
    /// <param name="cardCode">The card code.</param>
    /// <param name="reportCode">The report code.</param>
    /// <param name="userId">The user id.</param>
    /// <returns>The report layout.</returns>
    public ReportLayout GetDefaultReportLayout(string cardCode, string reportCode, int userId)
    {
      var reportParams = (ReportParams)_innerReportLayoutService.GetDataInterface(ReportLayoutsServiceDataInterfaces.rlsdiReportParams);
      reportParams.CardCode = cardCode;
      reportParams.ReportCode = reportCode;
      // Card code, report code and user id together pick out which default layout is returned.
      reportParams.UserID = userId;
      return _innerReportLayoutService.GetDefaultReportLayout(reportParams);
    }

    /// <summary>
    /// Defaults a report layout for a specific user, and for a specific customer.
    /// </summary>
    /// <param name="cardCode">The card code.</param>
    /// <param name="reportCode">The report code.</param>
    /// <param name="userId">The user id.</param>
    /// <param name="layoutCode">The layout code.</param>
    public void SetDefaultReportLayout(string cardCode, string reportCode, int userId, string layoutCode)
    {
      // The same parameters as GetDefaultReportLayout plus the layout code to assign as the
      // default.
      var defaultReportParams = (DefaultReportParams)_innerReportLayoutService.GetDataInterface(ReportLayoutsServiceDataInterfaces.rlsdiDefaultReportParams);
      defaultReportParams.CardCode = cardCode;
      defaultReportParams.LayoutCode = layoutCode;
      defaultReportParams.ReportCode = reportCode;
      defaultReportParams.UserID = userId;
      _innerReportLayoutService.SetDefaultReport(defaultReportParams);
    }

    /// <summary>
    /// GetReportLayoutFromXmlString
    /// </summary>
    /// <param name="xmlString">The xml string.</param>
    /// <returns>The report layout object.</returns>
    public ReportLayout GetReportLayoutFromXmlString(string xmlString)
    {
      // The cast assumes the XML describes a report layout; any other data interface throws
      // InvalidCastException here.
      var reportLayout = (ReportLayout)_innerReportLayoutService.GetDataInterfaceFromXMLString(xmlString);
      return reportLayout;
    }

    /// <summary>
    /// GetReportLayoutFromXmlFile
    /// </summary>
    /// <param name="fileName">file name as string</param>
    /// <returns>The report layout object.</returns>
    public ReportLayout GetReportLayoutFromXmlFile(string fileName)
    {
      var reportLayout = (ReportLayout)_innerReportLayoutService.GetDataInterfaceFromXMLFile(fileName);
      return reportLayout;
    }

    /// <summary>
    /// Gets the inner report layouts service.
    /// </summary>
    /// <value>The inner report layouts service.</value>
    public ReportLayoutsService InnerReportLayoutsService
    {
      // Exposes the same service instance, so calls made on it share state with this wrapper.
      get { return _innerReportLayoutService; }
    }

    /// <summary>
    /// Get expanded report name as shown in layout manager
    /// </summary>
    /// <param name="type">Type, as in DeliveryNotes (15)</param>
    /// <returns>String telling expanded name of report</returns>
    public static string GetReportName(string type)
    {
      // Single quotes are doubled so the type stays inside the SQL string literal; null is treated
      // as an empty code. For example, O'X becomes O''X.
      var ret = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString("SELECT Name FROM RTYP WHERE Code='" + (type ?? string.Empty).Replace("'", "''") + "'");
      return ret;
    }
  }
}
