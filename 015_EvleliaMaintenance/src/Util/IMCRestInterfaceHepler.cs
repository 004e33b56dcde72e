/*
 * Sends HTTP GET and POST requests that exchange JSON with a REST service through HttpWebRequest.
 * HttpGet sends credentials and logs the call and the response. It turns any exception or non-200
 * status into an empty string. HttpPost sends a UTF-8 body and lets exceptions reach the caller.
 * Both bypass any proxy.
 */
using System;
using System.Text;

using System.Net;
using System.IO;
using log4net;

namespace Evlelia.Maintenance.Util
{
   public class IMCRestInterfaceHepler
   {
      private static readonly ILog Lgr = LogManager.GetLogger(typeof(IMCRestInterfaceHepler));


      /// <summary>
      /// GET 请求与获取结果 
      /// </summary>
      public static string HttpGet(string serviceUrl, string userName, string passWord)
      {
         try
         {
            Lgr.Info(string.Format("开始调用URL接口:{0}", serviceUrl));
            HttpWebRequest request = WebRequest.Create(serviceUrl) as HttpWebRequest;
            // Lets the request answer an authentication challenge from the server with this user
            // name and password.
            request.Credentials = new NetworkCredential(userName, passWord);
            request.ContentType = "application/json;charset=utf-8";
            request.Accept = "application/json";
            // A null proxy makes the request go directly to the server instead of through the
            // system proxy.
            request.Proxy = null;
            using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
            {
               //应用状态200
               HttpStatusCode retCode = response.StatusCode;
               // GetResponse throws a WebException for error statuses such as 404 or 500, so those
               // end in the catch block. This branch handles other non-200 success codes such as
               // 201 or 204.
               if (retCode != HttpStatusCode.OK)
               {
                  Lgr.Error(string.Format("调用URL接口:{0}出错,状态码不为200,状态码为:{1}", serviceUrl, response.StatusDescription));
                  return "";
               }

               //响应数据
               StreamReader reader = new StreamReader(response.GetResponseStream());
               string result = reader.ReadToEnd();
               reader.Close();
               response.Close();

               Lgr.Info(string.Format("调用URL接口返回JESON参数:{0}", result));

               //返回
               return result;
            }
         }
         catch (Exception ex)
         {
            // Every failure, including network and protocol errors, is logged and mapped to "", so
            // callers cannot tell an error from an empty body.
            Lgr.Error(string.Format("调用URL接口:{0}出错,错误信息:{1}", serviceUrl, ex.Message));
            return "";
         }
      }



      /// <summary>
      /// POST 请求与获取结果
      /// </summary>
      public static string HttpPost(string serviceUrl, string strPost)
      {
         // ContentLength must be the byte count, not the character count; a character outside
         // ASCII takes more than one byte in UTF-8.
         byte[] bytes = Encoding.UTF8.GetBytes(strPost);

         HttpWebRequest request = (HttpWebRequest)WebRequest.Create(serviceUrl);
         request.Method = "POST";
         request.ContentType = "application/json;charset=utf-8";
         request.Accept = "application/json";
         request.ContentLength = bytes.Length;
         request.Proxy = null;

         // The body must be fully written and its stream closed before GetResponse sends the
         // request.
         Stream postDataStream = request.GetRequestStream();
         postDataStream.Write(bytes, 0, bytes.Length);
         postDataStream.Close();

         // Unlike HttpGet, there is no catch here, so a WebException from an error status or a
         // network failure reaches the caller.
         using (WebResponse response = request.GetResponse())
         using (StreamReader responseReader = new StreamReader(response.GetResponseStream()))
         {
            string content = responseReader.ReadToEnd();
            return content;
         }
      }
   }
}
