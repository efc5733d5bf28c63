/*
 * Extension methods that run SAP Business One DI API calls and turn a nonzero return code into a
 * SapB1Exception carrying the company's last error description. ExecuteSboFunction is the common
 * path: it falls back to the connection's default company when none is given, runs the function
 * and checks its result. The generic Add, Update and Remove call the same-named method on a
 * business object through late binding. The typed AddEx, UpdateEx, RemoveEx, CancelEx and CloseEx
 * wrappers route document, business partner and item calls through the same check.
 */
namespace SBO
{
    using System;

    using SAPbobsCOM;

    using SBO.Businesslogic;
    using SBO.DI;

    public static class SapBusinessObjectExtensions
    {
        /// <summary>
        /// Read on each access, so it reflects whatever company Connection holds when the call is
        /// made.
        /// </summary>
        private static ICompany DefaultCompany
        {
            get
            {
                return Connection.SboCompany;
            }
        }

        public static void ExecuteSboFunction(this ICompany company, Func<int> sboFunction)
        {
            // A null company falls back to the default; if that is null too, ApplicationException
            // is thrown before sboFunction runs.
            company = company ?? DefaultCompany;

            if (company == null)
            {
                throw new ApplicationException("No company object.");
            }

            var code = sboFunction();

            if (code != 0)
            {
                var message = company.GetLastErrorDescription();
                // A blank description is replaced so the message is not empty; e.g. a return of
                // -10 with no description gives Code -10 and the text No error description.
                message = string.IsNullOrWhiteSpace(message) ? "No error description" : message;

                throw new SapB1Exception(code, message);
            }
        }

        public static void Add<TBusinessObject>(this ICompany company, TBusinessObject businessObject)
        {
            // The dynamic variable resolves Add at run time, so a type without a parameterless Add
            // whose result converts to int fails with a runtime binder exception. Add runs here,
            // before the company check in ExecuteSboFunction; the lambda only returns the stored
            // result.
            dynamic boIntHack = businessObject;
            int result = boIntHack.Add();
            var functionToExecute = new Func<int>(() => result);
            company.ExecuteSboFunction(functionToExecute);
        }

        public static TKey Add<TBusinessObject, TKey>(this ICompany company, TBusinessObject businessObject, Func<string, TKey> keyConvertFunction)
        {
            company.Add(businessObject);
            // The key is read from the same fallback company right after the add, then converted
            // by the caller's function.
            var newObjectKey = (company ?? DefaultCompany).GetNewObjectKey();

            return keyConvertFunction(newObjectKey);
        }

        public static void Update<TBusinessObject>(this ICompany company, TBusinessObject businessObject)
        {
            dynamic boIntHack = businessObject;
            int result = boIntHack.Update();
            var functionToExecute = new Func<int>(() => result);
            company.ExecuteSboFunction(functionToExecute);
        }

        public static void Remove<TBusinessObject>(this ICompany company, TBusinessObject businessObject)
        {
            dynamic boIntHack = businessObject;
            int result = boIntHack.Remove();
            var functionToExecute = new Func<int>(() => result);
            company.ExecuteSboFunction(functionToExecute);
        }

        #region SALES and PURCHASE Documents

        internal static int AddEx(this IDocuments document, ICompany company = null)
        {
            // Document keys come back as strings and are converted with Convert.ToInt32, so the
            // new document's key is returned as an int.
            return company.Add(document, Convert.ToInt32);
        }

        internal static void UpdateEx(this IDocuments document, ICompany company = null)
        {
            // Unlike the generic Update, the call runs inside ExecuteSboFunction, after the
            // company check has passed.
            var functionToExecute = new Func<int>(() => document.Update());
            company.ExecuteSboFunction(functionToExecute);
        }

        internal static void RemoveEx(this IDocuments document, ICompany company = null)
        {
            var functionToExecute = new Func<int>(() => document.Remove());
            company.ExecuteSboFunction(functionToExecute);
        }

        internal static void CancelEx(this IDocuments document, ICompany company = null)
        {
            var functionToExecute = new Func<int>(() => document.Cancel());
            company.ExecuteSboFunction(functionToExecute);
        }

        internal static void CloseEx(this IDocuments document, ICompany company = null)
        {
            var functionToExecute = new Func<int>(() => document.Close());
            company.ExecuteSboFunction(functionToExecute);
        }

        #endregion

        #region BusinessPartner

        internal static void AddEx(this IBusinessPartners businessPartner, ICompany company = null)
        {
            // As with the document wrappers, Add runs only once a company is known, and a nonzero
            // result becomes a SapB1Exception.
            var functionToExecute = new Func<int>(() => businessPartner.Add());
            company.ExecuteSboFunction(functionToExecute);
        }

        internal static void UpdateEx(this IBusinessPartners businessPartner, ICompany company = null)
        {
            var functionToExecute = new Func<int>(() => businessPartner.Update());
            company.ExecuteSboFunction(functionToExecute);
        }

        internal static void RemoveEx(this IBusinessPartners businessPartner, ICompany company = null)
        {
            var functionToExecute = new Func<int>(() => businessPartner.Remove());
            company.ExecuteSboFunction(functionToExecute);
        }

        #endregion

        #region Item

        internal static void AddEx(this IItems items, ICompany company = null)
        {
            var functionToExecute = new Func<int>(() => items.Add());
            company.ExecuteSboFunction(functionToExecute);
        }

        internal static void UpdateEx(this IItems items, ICompany company = null)
        {
            var functionToExecute = new Func<int>(() => items.Update());
            company.ExecuteSboFunction(functionToExecute);
        }

        internal static void RemoveEx(this IItems items, ICompany company = null)
        {
            var functionToExecute = new Func<int>(() => items.Remove());
            company.ExecuteSboFunction(functionToExecute);
        }

        #endregion
    }
}
