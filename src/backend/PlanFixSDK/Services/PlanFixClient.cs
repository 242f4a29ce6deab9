/*
 * Sends PlanFix XML API requests over HTTP and turns the answers into JSON. Post wraps the
 * parameters in a request element carrying the method name and account, sends it with Basic
 * credentials and throws when the answer's status is not ok. GetListAsJson calls Post page by page
 * and joins the collected items into one array. Settings come from environment variables on each
 * call, and one HttpClient serves every request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json;

namespace PlanFix.SDK.Services
{
    internal static class PlanFixClient
    {
        private const int PageSize = 100;
        private static readonly HttpClient Http = new HttpClient();

        public static string Setting(string name)
        {
            return Environment.GetEnvironmentVariable(name);
        }

        public static XElement Post(string method, params object[] parameters)
        {
            var request = new XElement("request", new XAttribute("method", method), new XElement("account", Setting("PLANFIX_ACCOUNT")), parameters);
            // When PLANFIX_URL is not set, requests go to the public PlanFix XML endpoint.
            var message = new HttpRequestMessage(HttpMethod.Post, Setting("PLANFIX_URL") ?? "https://api.planfix.ru/xml/")
            {
                Content = new StringContent("<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + request, Encoding.UTF8, "application/xml")
            };
            // The credentials are "apiKey:token", encoded as UTF-8 and then Base64 for the Basic
            // scheme.
            var credentials = string.Format("{0}:{1}", Setting("PLANFIX_API_KEY"), Setting("PLANFIX_TOKEN"));
            message.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials)));

            // The body is parsed as XML whatever the HTTP status, so an empty or non-XML body
            // makes XElement.Load throw.
            var response = XElement.Load(Http.Send(message).Content.ReadAsStream());
            if ((string)response.Attribute("status") != "ok")
            {
                throw new InvalidOperationException(string.Format("PlanFix method {0} answered with error code {1}.", method, (string)response.Element("code")));
            }

            return response;
        }

        public static string GetListAsJson(string method, string itemName, params object[] parameters)
        {
            var items = new List<XElement>();
            // Paging stops at the first page holding fewer than PageSize items. With 250 items the
            // pages hold 100, 100 and 50, and with exactly 100 a second request returns none.
            for (var page = 1; ; page++)
            {
                // The caller's parameters array is passed as one item, and XElement expands nested
                // enumerables, so its elements sit beside pageCurrent and pageSize.
                var response = Post(method, parameters, new XElement("pageCurrent", page), new XElement("pageSize", PageSize));
                // Items are taken two levels down, under the answer's list element, as in
                // response/users/user.
                var pageItems = response.Elements().Elements(itemName).ToList();
                items.AddRange(pageItems);
                if (pageItems.Count < PageSize)
                {
                    return string.Format("[{0}]", string.Join(",", items.Select(ToJson)));
                }
            }
        }

        public static string ToJson(XElement element)
        {
            // omitRootObject drops the element's own name, so <project><id>4</id></project>
            // becomes {"id":"4"}. All values come out as strings.
            return JsonConvert.SerializeXNode(element, Formatting.None, true);
        }
    }
}
