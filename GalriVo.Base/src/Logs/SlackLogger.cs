/*
 * Posts log items as JSON to a webhook URI. Configure must run first, because it creates the
 * HttpClient that LogAsync posts with. LogAsync filters the item and builds an anonymous object
 * holding one attachment, whose color comes from GetColor. It serializes that object with
 * Newtonsoft JSON and returns a task that resolves to whether the response status was a success.
 * Dispose or Close releases the HttpClient.
 */
using System;
using System.Globalization;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW;
using GalriVo.Core.Data;
using GalriVo.Core.Logs;

namespace GalriVo.Base.Logs
{
    /// <summary>
    /// Slack logger.
    /// </summary>
    public class SlackLogger : Logger, IDisposable
    {
        /// <summary>
        /// Http client.
        /// </summary>
        private HttpClient httpClient;
        /// <summary>
        /// Gets the webhook url.
        /// </summary>
        /// <value>
        /// The webhook url.
        /// </value>
        public Uri WebHookUri
        {
            get;
            private set;
        }
        /// <summary>
        /// Empty ctor.
        /// </summary>
        public SlackLogger()
        {
            WebHookUri = new Uri("https://hooks.slack.com/services/YOUR_WORKSPACE_ID/YOUR_CHANNEL_ID/YOUR_WEBHOOK_TOKEN");
        }
        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="inWebHookUri">Webhook Uri.</param>
        public SlackLogger(Uri inWebHookUri)
        {
            WebHookUri = inWebHookUri;
        }
        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="inWebHookUri">Webhook Uri.</param>
        /// <param name="inLogItemFilter">The log item filter.</param>
        public SlackLogger(Uri inWebHookUri, LogItemFilterDelegate inLogItemFilter) : base(inLogItemFilter)
        {
            WebHookUri = inWebHookUri;
        }
        /// <summary>
        /// Copy ctor.
        /// </summary>
        /// <param name="inSlackLogger">Slacker.</param>
        public SlackLogger(SlackLogger inSlackLogger) : base(inSlackLogger)
        {
            // The copy shares the URI, filter and log service but not the HttpClient, so it must
            // be configured before logging.
            WebHookUri = inSlackLogger.WebHookUri;
        }
        /// <inheritdoc />
        public override bool Configure(ILogService inLogService)
        {
            if (!base.Configure(inLogService)) return false;
            // Each Configure call creates a new HttpClient.
            httpClient = new HttpClient();
            return true;
        }
        /// <inheritdoc />
        public override Task<bool> LogAsync(ILogItemData inLogItemData)
        {
            // Filtered items complete with false and send nothing.
            if (FilterOutput(inLogItemData.Area, inLogItemData.Type)) return Task.FromResult(false);
            string inLogItemDataType = inLogItemData.Type.Localize();
            // The area is shown as the log service's friendly name, or as the raw Guid string when
            // no service is set.
            string area = LogService != null ? LogService.GetFriendlyName(inLogItemData.Area) : inLogItemData.Area.ToString();
            var slack = new
            {
                attachments = new[]
                {
                    new
                    {
                        // The title pairs the localized type with the area, the pretext pairs the
                        // type with the item's title, and the message goes in the text.
                        title = inLogItemDataType + " - " + area,
                        color = GetColor(inLogItemData.Type),
                        pretext = inLogItemDataType + " - " + inLogItemData.Title,
                        text = inLogItemData.Message,
                        fields = new[]
                        {
                            new
                            {
                                // The two fields carry the area and the culture-formatted date.
                                // The @ escape lets the JSON property be named short, a C#
                                // keyword, and its value is the string "true" rather than a
                                // boolean.
                                title = "Area",
                                value = area,
                                @short = "true"
                            },
                            new
                            {
                                title = "Date",
                                value = inLogItemData.Date.ToString(CultureInfo.CurrentCulture),
                                @short = "true"
                            }
                        }
                    }
                }
            };
            string serialized = slack.Serialize(SerializerType.NewtonsoftJson);
            // The task yields true only for a success status code. If the post itself faults,
            // reading t.Result throws, and the returned task faults instead of yielding false.
            return httpClient.PostAsync(WebHookUri, new StringContent(serialized, Encoding.UTF8, "application/json")).ContinueWith(t => t.Result.IsSuccessStatusCode);
        }
        /// <summary>
        /// GetColor.
        /// </summary>
        /// <param name="inLogType">LogType</param>
        /// <returns>Color to be used.</returns>
        private static string GetColor(LogType inLogType)
        {
            // Only Info, Warning and Error have a color. Any other LogType throws
            // ArgumentOutOfRangeException, which leaves LogAsync before anything is posted.
            switch (inLogType)
            {
                case LogType.Info:
                    return "good";
                case LogType.Warning:
                    return "warning";
                case LogType.Error:
                    return "danger";
                default:
                    throw new ArgumentOutOfRangeException("inLogType", inLogType, null);
            }
        }
        /// <summary>
        /// Close
        /// </summary>
        public void Close()
        {
            Dispose();
        }
        /// <inheritdoc />
        protected virtual void Dispose(bool disposing)
        {
            // Only the HttpClient needs releasing, and it is null if Configure never ran.
            if (disposing && httpClient != null)
            {
                httpClient.Dispose();
            }
        }
        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
