// Stand-in for IIS's WCF activation of the site's service endpoints (Mono's WCF gives services no
// HttpContext). POST <endpoint>/<Operation> with a JSON object of named arguments: the endpoint
// file's <%@ ServiceHost Service="Full.Class.Name" %> names the class; a new instance of it runs the
// [OperationContract] method of that name inside the ASP.NET request (session included). Arguments
// are converted to the parameter types (missing ones take their default); the answer is
// {"d": result} as JSON ({"d":null} for void); a thrown exception answers 500 with {"Message": text}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Compilation;
using System.Web.Script.Serialization;
using System.Web.SessionState;

namespace WcfHost
{
    public class ServiceHandler : IHttpHandler, IRequiresSessionState
    {
        public bool IsReusable => true;

        public void ProcessRequest(HttpContext context)
        {
            var json = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
            context.Response.ContentType = "application/json; charset=utf-8";
            object answer;
            try
            {
                string endpoint = File.ReadAllText(context.Request.PhysicalPath);
                string className = Regex.Match(endpoint, "<%@\\s*ServiceHost[^>]*\\sService\\s*=\\s*\"([^\"]+)\"").Groups[1].Value;
                Type type = BuildManager.GetType(className, true);
                string name = context.Request.PathInfo.Trim('/');
                MethodInfo method = type.GetInterfaces()
                    .Where(i => i.IsDefined(typeof(ServiceContractAttribute), false))
                    .SelectMany(i => i.GetMethods())
                    .FirstOrDefault(m => m.Name == name && m.IsDefined(typeof(OperationContractAttribute), false))
                    ?? throw new MissingMethodException(className, name);
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                var args = string.IsNullOrWhiteSpace(body) ? new Dictionary<string, object>() : json.Deserialize<Dictionary<string, object>>(body);
                object[] values = method.GetParameters().Select(p =>
                    args.TryGetValue(p.Name, out object v) && v != null ? json.ConvertToType(v, p.ParameterType)
                    : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
                answer = new Dictionary<string, object> { { "d", method.Invoke(Activator.CreateInstance(type), values) } };
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                context.Response.StatusCode = 500;
                answer = new Dictionary<string, object> { { "Message", e.Message } };
            }
            context.Response.Write(json.Serialize(answer));
        }
    }
}
