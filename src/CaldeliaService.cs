/*
 * Calls a SOAP web service method by name at run time without a prebuilt proxy. It downloads the
 * service's WSDL, generates a client proxy class from it with CodeDom, compiles that class into an
 * in-memory assembly, then creates the proxy and invokes the named method by reflection. Each call
 * repeats the download and compile work, while one static cookie container is shared across all
 * calls.
 */
using System;
using System.Web;
using System.Net;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.Reflection;
using System.Text;
using System.IO;


namespace NorteNor
{
    /// <summary>
    /// CaldeliaService 的摘要说明
    /// 这个类可以远程调用WEB服务
    ///
    /// 例子：
    ///string result = CaldeliaService.Service("http://192.168.3.100:81/WS_RF/WS_RF.asmx", "RF_HelloWorld", new object[] { "boss" }).ToString();
    ///Response.Write(result);
    /// </summary>
    public class CaldeliaService
    {
        /// <summary>
        /// 远程调用WEB服务
        /// </summary>
        /// <param name="url"></param>
        /// <param name="methodname"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        static CookieContainer rmcookie = new CookieContainer();

        public static object Service(string url, string methodname, object[] args)
        {
            string @namespace = "EnterpriseServerBase.WebService.DynamicWebCalling";

            try
            {
                //获取WSDL 
                WebClient wc = new WebClient();
                // The url must be the bare service endpoint, since "?WSDL" is appended directly.
                Stream stream = wc.OpenRead(url + "?WSDL");
                System.Web.Services.Description.ServiceDescription sd = System.Web.Services.Description.ServiceDescription.Read(stream);
                stream.Close();
                wc.Dispose();
                // Only the first service described in the WSDL is used, and its name becomes the
                // generated class name.
                string classname = sd.Services[0].Name;
                System.Web.Services.Description.ServiceDescriptionImporter sdi = new System.Web.Services.Description.ServiceDescriptionImporter();
                sdi.AddServiceDescription(sd, "", "");
                System.CodeDom.CodeNamespace cn = new System.CodeDom.CodeNamespace(@namespace);
                //生成客户端代理类代码
                System.CodeDom.CodeCompileUnit ccu = new System.CodeDom.CodeCompileUnit();
                ccu.Namespaces.Add(cn);
                // Fills cn with the proxy class and any types the WSDL describes.
                sdi.Import(cn, ccu);

                Microsoft.CSharp.CSharpCodeProvider csc = new Microsoft.CSharp.CSharpCodeProvider();// 创建编译器的实例
                //创建编译器的参数
                System.CodeDom.Compiler.CompilerParameters cp = new System.CodeDom.Compiler.CompilerParameters();
                cp.GenerateExecutable = false;
                cp.GenerateInMemory = true;
                // Assemblies that the generated proxy code needs in order to compile.
                cp.ReferencedAssemblies.Add("System.dll");
                cp.ReferencedAssemblies.Add("System.Xml.dll");
                cp.ReferencedAssemblies.Add("System.Data.dll");
                cp.ReferencedAssemblies.Add("System.Web.Services.dll");

                System.CodeDom.Compiler.CompilerResults cr = csc.CreateCompiler().CompileAssemblyFromDom(cp, ccu);


                //编译代码 
                if (cr.Errors.HasErrors)//返回编译错误 
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    foreach (System.CodeDom.Compiler.CompilerError ce in cr.Errors)
                    {
                        sb.Append(ce.ToString());
                        sb.Append(System.Environment.NewLine);
                    }
                    // Any compile error aborts the call, with every error message on its own line.
                    throw new Exception(sb.ToString());
                }

                Assembly assembly = cr.CompiledAssembly;//编译正确，获取程序集    
                // With both flags true, the lookup ignores case and throws if the class is
                // missing.
                Type t = assembly.GetType(@namespace + "." + classname, true, true);//创建WEB服务的实例

                SoapHttpClientProtocol pro = Activator.CreateInstance(t) as SoapHttpClientProtocol;
                // Cookies one call receives stay available to later calls, including calls to
                // other services.
                pro.CookieContainer = rmcookie;
                pro.Credentials = CredentialCache.DefaultCredentials;

                MethodInfo mi = t.GetMethod(methodname);

                // args must match the proxy method's parameters in count and type; a fault raised
                // inside the call arrives wrapped in TargetInvocationException.
                return mi.Invoke(pro, args);
            }
            catch (Exception ce) { throw ce; }
        }
       
    }
}
