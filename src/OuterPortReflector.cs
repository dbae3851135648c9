using System;
using System.Text.RegularExpressions;
using System.Web.Services.Description;
using System.Xml.Serialization;

namespace NorteNor
{
    /// <summary>
    /// 取代原有的 SoapExtensionReflector 类。处理端口替换。
    /// </summary>
    public class OuterPortReflector : SoapExtensionReflector
    {
        /// <summary>
        /// 外界可访问的URL地址
        /// </summary>
        public static string BaseServicesUrl = "";
        /// <summary>
        /// WSDL中，错误隐藏的端口号码。
        /// </summary>
        public static string portNumSource = "";

        /// <summary>
        /// 此WEB服务真正的端口号
        /// </summary>
        public static string portNumDest = "";

        /// <summary>
        /// No per-method rewriting; only the whole description is changed.
        /// </summary>
        public override void ReflectMethod() { }

        /// <summary>
        /// 改写WSDL元数据中所有对真实端口的引用。使外部访问时不直接指向真实端口。
        /// </summary>
        public override void ReflectDescription()
        {
            //如果真正端口是空值。则不加端口号。
            if (string.IsNullOrEmpty(portNumSource) || string.IsNullOrEmpty(portNumDest)) return;

            //元数据中，源端口号=---》目标端口号。
            // ":port" not followed by another digit, so a longer port that begins with the same
            // digits stays as it is.
            string sp = string.IsNullOrEmpty(portNumSource) ? "" : ":" + portNumSource + "(?![0-9])";
            // With the check above, both ports are always present, so sp and dp are never empty
            // here.
            string dp = string.IsNullOrEmpty(portNumDest) ? "" : ":" + portNumDest;

            ServiceDescription sd = ReflectionContext.ServiceDescription;
            foreach (Service s in sd.Services)
            {
                foreach (Port p in s.Ports)
                {
                    foreach (ServiceDescriptionFormatExtension sde in p.Extensions)
                    {
                        SoapAddressBinding sab = sde as SoapAddressBinding;
                        if (sab != null)
                        {
                            sab.Location = Regex.Replace(sab.Location, sp, dp);
                        }
                        else
                        {
                            HttpAddressBinding hab = sde as HttpAddressBinding;
                            if (hab != null)
                            {
                                hab.Location = Regex.Replace(hab.Location, sp, dp);
                            }
                            else
                            {
                                // SOAP 1.1, HTTP and SOAP 1.2 address bindings are the three kinds
                                // rewritten; other extensions are left as found.
                                Soap12AddressBinding sab12 = sde as Soap12AddressBinding;
                                if (sab12 != null)
                                {
                                    sab12.Location = Regex.Replace(sab12.Location, sp, dp);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
