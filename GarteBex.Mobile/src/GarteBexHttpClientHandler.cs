/*
 * Wraps every HTTP call: SendAsync logs the request and its body, sends it through the base
 * handler and logs the response. It then passes the request/response pair to HandleResponse before
 * yielding the response. HandleResponse turns a non-success status into a
 * GarteBexRestRequestException whose error list is parsed from the body in one of two JSON shapes,
 * with the request URL appended as a further error. On a successful response, a user-agent status
 * header raises the static AppUpdateAvailable event. Responses are gzip-decompressed
 * automatically.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using ReactiveUI;
using Splat;
using System.Net;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;

namespace GarteBex.Mobile
{
    public class GarteBexHttpClientHandler : HttpClientHandler, IEnableLogger
    {
        private const string userAgentStatusHeader = "X-User-Agent-Status";

        /// <summary>
        /// The event is static, so one subscription receives status reports from every handler
        /// instance. It is raised only for responses that passed the status check.
        /// </summary>
        public static event EventHandler<UserAgentStatus> AppUpdateAvailable;

        public GarteBexHttpClientHandler()
        {
            AutomaticDecompression = DecompressionMethods.GZip;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // The hash tags each log line, so the request, content and response entries of one
            // call can be matched in interleaved logs.
            var hash = request.GetHashCode();

            // An exception thrown by HandleResponse inside Do faults the returned task, so a
            // caller awaiting SendAsync sees the rest error or the original HttpRequestException.
            // LastAsync takes the single response the pipeline emits.
            return Observable.Return(request)
                .Log(this, $"[{hash}] request")
                .Log(this, $"[{hash}] request content", (req) => req.Content?.ReadAsStringAsync().Result)
                .Select((req) => HandleRequest(req, cancellationToken).ToObservable())
                .Switch()
                .Log(this, $"[{hash}] response")
                .Do(HandleResponse)
                .Select(items => items.Item2)
                .LastAsync()
                .ToTask(cancellationToken);
        }

        /// <summary>
        /// Pairs the response with its request so HandleResponse can put the request URL into error
        /// reports.
        /// </summary>
        private async Task<Tuple<HttpRequestMessage, HttpResponseMessage>> HandleRequest(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var response = await base.SendAsync(request, cancellationToken);

            return new Tuple<HttpRequestMessage, HttpResponseMessage>(request, response);
        }

        private void HandleResponse(Tuple<HttpRequestMessage, HttpResponseMessage> items)
        {
            var request = items.Item1;
            var response = items.Item2;
            // The body is read once up front so both error parsers below work on the same string.
            var responseString = response.Content?.ReadAsStringAsync().Result;

            try
            {
                response.EnsureSuccessStatusCode();
            }
            catch (Exception ex)
            {
                // This entry is added to whichever error list gets parsed, so the thrown exception
                // also carries the failing URL under the RequestUrl identifier.
                var yoRequestError = new GarteBexRestError(ExceptionIdentifier.RequestUrl, request?.RequestUri?.ToString());

                try
                {
                    // e.g. {"errors":[{"identifier":"009","property":"jobId","message":"jobId has to be greater than 0."}]}
                    var errors = JsonConvert.DeserializeObject<JObject>(responseString)?["errors"]?.ToObject<GarteBexRestErrorList>();
                    // When the body has no "errors" key, errors is null and nothing is added. The
                    // exception then falls back to an empty list, so its Message becomes the
                    // status code name.
                    errors?.Add(yoRequestError);
                    // Thrown inside the try, but only a parse failure is caught, so this
                    // escapes to the caller.
                    throw new GarteBexRestRequestException(request, response, errors);
                }
                catch (Exception parseException) when (parseException is JsonException || parseException is ArgumentException)
                {
                    // Fallback shape: the whole body is read as one error object, with identifier,
                    // property and message at the top level.
                    try
                    {
                        // e.g. {"error":{"identifier":"001","property":null,"message":"license agreement need to get accepted."}}
                        var errors = new GarteBexRestErrorList()
                        {
                            JsonConvert.DeserializeObject<GarteBexRestError>(responseString),
                            yoRequestError
                        };
                        throw new GarteBexRestRequestException(request, response, errors);
                    }
                    catch (Exception serializationException) when (serializationException is JsonException || serializationException is ArgumentException)
                    {
                        // Reached when neither shape parses. After logging, the exception from
                        // EnsureSuccessStatusCode is rethrown, so the caller gets a plain
                        // HttpRequestException without parsed errors.
                        this.Log().Warn(serializationException, $"Error deserializing object: {response.GetHashCode()}");
                        throw ex;
                    }
                }
            }

            // Check for app updates...
            if (AppUpdateAvailable != null && response.Headers.Contains(userAgentStatusHeader))
            {
                // Only the first value of the header is used.
                var headerValue = response.Headers.GetValues(userAgentStatusHeader).FirstOrDefault();
                // Case-insensitive; an unknown header value is ignored.
                UserAgentStatus status;
                if (Enum.TryParse(headerValue, true, out status))
                {
                    AppUpdateAvailable(this, status);
                }
            }
        }
    }

    /// <summary>
    /// Raised for non-success responses. Errors is never null, and the query helpers forward to
    /// that list.
    /// </summary>
    public class GarteBexRestRequestException : HttpRequestException
    {
        public readonly GarteBexRestErrorList Errors;
        public readonly HttpStatusCode StatusCode;

        /// <summary>
        /// With errors present, Message has one "Identifier : Message" line per error. An empty
        /// list gives the status code's enum name, such as NotFound for 404.
        /// </summary>
        public override string Message
            => Errors.Any() ? Errors.ToString() : StatusCode.ToString();

        public GarteBexRestRequestException(HttpRequestMessage request, HttpResponseMessage response, GarteBexRestErrorList errors)
        {
            // A null list is replaced by an empty one, so Message and the helpers never see null.
            Errors = errors ?? new GarteBexRestErrorList();
            StatusCode = response.StatusCode;
        }

        public bool HasErrorOfType(ExceptionIdentifier type)
            => Errors.HasErrorOfType(type);

        public bool HasErrorMessage(string message)
            => Errors.HasErrorMessage(message);

        public string GetErrorMessageForType(ExceptionIdentifier type)
            => Errors.GetErrorMessageForType(type);
    }
}
