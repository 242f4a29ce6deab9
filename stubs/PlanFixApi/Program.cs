// Stand-in for the PlanFix XML API server (../shared/planfix-api.md), answering from planfix-data.xml.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace PlanFixApi
{
    public class Program
    {
        public static void Main(string[] args)
        {
            var prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/xml/";
            Start(prefix, Path.Combine(AppContext.BaseDirectory, "planfix-data.xml"));
            Console.WriteLine("PlanFix stand-in listening on {0}", prefix);
            Thread.Sleep(Timeout.Infinite);
        }

        public static void Start(string prefix, string dataPath)
        {
            var data = XElement.Load(dataPath);
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(() => Serve(listener, data)) { IsBackground = true }.Start();
        }

        private static void Serve(HttpListener listener, XElement data)
        {
            while (true)
            {
                var context = listener.GetContext();
                try
                {
                    var answer = Answer(data, XElement.Load(context.Request.InputStream), context.Request.Headers["Authorization"]);
                    context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(answer.ToString(SaveOptions.DisableFormatting)));
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    context.Response.StatusCode = 400;
                }
                context.Response.Close();
            }
        }

        private static XElement Answer(XElement data, XElement request, string authorization)
        {
            var credentials = string.Format("{0}:{1}", data.Attribute("apiKey").Value, data.Attribute("token").Value);
            if (authorization != "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials)))
            {
                return Error("0001");
            }
            if ((string)request.Element("account") != data.Attribute("account").Value)
            {
                return Error("0004");
            }

            var projects = data.Element("projects");
            switch (request.Attribute("method").Value)
            {
                case "user.getList":
                    return Page(request, "users", data.Element("users").Elements());
                case "project.getList":
                    return Page(request, "projects", projects.Elements().Where(p => (string)p.Element("status") == (string)request.Element("status")));
                case "project.add":
                    var project = request.Element("project");
                    if (string.IsNullOrEmpty((string)project.Element("title")))
                    {
                        return Error("2003");
                    }
                    var id = projects.Elements().Max(p => (int)p.Element("id")) + 1;
                    projects.Add(new XElement("project", new XElement("id", id), project.Element("title"), project.Element("description"), new XElement("status", "ACTIVE")));
                    return Ok(new XElement("project", new XElement("id", id)));
                case "analitic.getDataByCondition":
                    var analitic = data.Elements("analitic").FirstOrDefault(a => (string)a.Attribute("id") == (string)request.Element("analitic").Element("id"));
                    if (analitic == null)
                    {
                        return Error("10002");
                    }
                    var filter = request.Element("filters").Element("filter");
                    var from = Date(filter.Element("fromDate"));
                    var to = Date(filter.Element("toDate"));
                    return Page(request, "analiticDatas", analitic.Elements().Where(d => d.Elements("itemData")
                        .Any(i => (string)i.Element("id") == (string)filter.Element("field") && Date(i.Element("value")) >= from && Date(i.Element("value")) <= to)));
                default:
                    throw new NotSupportedException(string.Format("Method {0} is not served.", request.Attribute("method").Value));
            }
        }

        private static XElement Page(XElement request, string name, IEnumerable<XElement> items)
        {
            var all = items.ToList();
            var size = Math.Min(100, (int)request.Element("pageSize"));
            var page = all.Skip(((int)request.Element("pageCurrent") - 1) * size).Take(size).ToList();
            return Ok(new XElement(name, new XAttribute("count", page.Count), new XAttribute("totalCount", all.Count), page));
        }

        private static DateTime Date(XElement element)
        {
            return DateTime.ParseExact(element.Value, "dd-MM-yyyy", CultureInfo.InvariantCulture);
        }

        private static XElement Ok(XElement result)
        {
            return new XElement("response", new XAttribute("status", "ok"), result);
        }

        private static XElement Error(string code)
        {
            return new XElement("response", new XAttribute("status", "error"), new XElement("code", code));
        }
    }
}
