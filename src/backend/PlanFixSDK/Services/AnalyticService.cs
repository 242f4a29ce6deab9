/*
 * Builds the analytic and date-filter parameters for analitic.getDataByCondition and hands them to
 * PlanFixClient.GetListAsJson. That call fetches every page and returns all matching labor records
 * as one JSON array.
 */
using System;
using System.Xml.Linq;

namespace PlanFix.SDK.Services
{
    public class AnalyticService
    {
        private const string DateFormat = "dd-MM-yyyy";

        public string GetLaborRecordsAsJson(DateTime dateFrom, DateTime dateTo)
        {
            // The analytic id and date field id come from PLANFIX_LABOR_ANALITIC_ID and
            // PLANFIX_LABOR_DATE_FIELD_ID. Both bounds are written as dd-MM-yyyy, so 15 June 2020
            // becomes 15-06-2020.
            var analitic = new XElement("analitic", new XElement("id", PlanFixClient.Setting("PLANFIX_LABOR_ANALITIC_ID")));
            var filter = new XElement("filter",
                new XElement("field", PlanFixClient.Setting("PLANFIX_LABOR_DATE_FIELD_ID")),
                new XElement("fromDate", dateFrom.ToString(DateFormat)),
                new XElement("toDate", dateTo.ToString(DateFormat)));
            return PlanFixClient.GetListAsJson("analitic.getDataByCondition", "analiticData", analitic, new XElement("filters", filter));
        }
    }
}
