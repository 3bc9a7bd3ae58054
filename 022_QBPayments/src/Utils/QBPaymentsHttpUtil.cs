using System;
using System.IO;
using System.Text;

namespace PaymentGateway.PaymentsMTL
{
    /// <summary>A multipart/form-data request body (RFC 7578), part by part: the payments receipts' uploads.</summary>
    public static class QBPaymentsHttpUtil
    {
        public static string CreateFormDataBoundary()
        {
            return "----------" + Guid.NewGuid().ToString("N");
        }

        /// <summary>A part whose content is the given text, sent as a file of that name.</summary>
        public static void WriteMultipartFileStreamData(string content, string fileName, Stream stream, string boundary, string contentType, string parameterName)
        {
            WritePart(Encoding.UTF8.GetBytes(content), fileName, stream, boundary, contentType, parameterName);
        }

        /// <summary>A part whose content is the file's.</summary>
        public static void WriteMultipartFileData(FileInfo file, Stream stream, string boundary, string contentType, string parameterName)
        {
            WritePart(File.ReadAllBytes(file.FullName), file.Name, stream, boundary, contentType, parameterName);
        }

        private static void WritePart(byte[] content, string fileName, Stream stream, string boundary, string contentType, string parameterName)
        {
            byte[] header = Encoding.UTF8.GetBytes(string.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"; filename=\"{2}\"\r\nContent-Type: {3}\r\n\r\n",
                boundary, parameterName, fileName, contentType));
            stream.Write(header, 0, header.Length);
            stream.Write(content, 0, content.Length);
            stream.Write(Encoding.UTF8.GetBytes("\r\n"), 0, 2);
        }
    }
}
