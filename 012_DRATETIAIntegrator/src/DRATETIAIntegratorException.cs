/*
 * Exception type that carries an HTTP status code and a description as public fields; the base
 * Exception gets no message, so callers read StatusDescription.
 */
using System;
using System.Net;

namespace DRATETIAIntegrator
{
    public class DRATETIAIntegratorException : Exception
    {
        public HttpStatusCode StatusCode;
        public string StatusDescription;

        public DRATETIAIntegratorException(HttpStatusCode code, string description)
        {
            this.StatusCode = code;
            this.StatusDescription = description;
        }
    }
}
