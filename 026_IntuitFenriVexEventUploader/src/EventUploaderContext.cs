/*
 * Gathers the uploader's collaborators through chained With calls. On Initialize, it registers
 * each one that was supplied with Factory and publishes itself as the process-wide current
 * context. A logger passed to the constructor is registered immediately. CurrentContext throws
 * until Initialize has run, so setup must finish before code that reads it.
 */
namespace Intuit.FenriVex.EventUploader
{
    using System;
    using System.Linq;
    using Intuit.FenriVex.EventUploader.Interface;

    /// <summary>
    /// EventUploaderContext for multi-threading scenario
    /// </summary>
    public class EventUploaderContext
    {
        public EventUploaderContext(ILogger logger)
        {
            if (logger != null)
            {
                // The lambda captures the given logger, so the registered creator hands back that
                // same object on every call.
                Func<ILogger> call = () => logger;
                Factory.SetCreator<ILogger>(call);
            }
        }

        /// <summary>
        /// This field is static, so one context is shared by every thread in the process, and a
        /// later Initialize replaces it.
        /// </summary>
        private static EventUploaderContext currentContext;

        /// <summary>
        /// CurrentContext
        /// </summary>
        public static EventUploaderContext CurrentContext
        {
            get
            {
                if (currentContext == null)
                {
                    throw new Exception("EventUploaderContext is not initialized");
                }

                return currentContext;
            }
        }

        /// <summary>
        /// EventUploaderConfig
        /// </summary>
        public IUploaderConfig EventUploaderConfig { get; private set; }

        /// <summary>
        /// CFMetadataProvider
        /// </summary>
        public ICFMetadataProvider CFMetadataProvider { get; private set; }

        /// <summary>
        /// EventAnalyticsReporter
        /// </summary>
        public IAnalyticsReporter EventAnalyticsReporter { get; private set; }

        /// <summary>
        /// EventDecodeMap
        /// </summary>
        public EventMap EventDecodeMap { get; private set; }

        /// <summary>
        /// FolderForPersistence
        /// </summary>
        public string FolderForPersistence { get; private set; }

        /// <summary>
        /// Each With method stores its argument and returns this instance, so calls can be chained
        /// before Initialize.
        /// </summary>
        public EventUploaderContext WithUploaderConfig(IUploaderConfig uploaderConfig)
        {
            this.EventUploaderConfig = uploaderConfig;
            return this;
        }

        public EventUploaderContext WithCFMetadataProvider(ICFMetadataProvider cfMetadata)
        {
            this.CFMetadataProvider = cfMetadata;
            return this;
        }

        /// <summary>
        /// This goes through Factory rather than the CFMetadataProvider property, so it updates
        /// whichever provider Factory resolves.
        /// </summary>
        public void SetCompanyFileGUID(string companyFileGUID)
        {
            //Debug Only: Used when info is not populated from companyProvider .
            var companyProvider = Factory.GetInstance<ICFMetadataProvider>();
            companyProvider.UpdateCompanyGUID(companyFileGUID);
        }

        public EventUploaderContext WithAnalyticsReporter(IAnalyticsReporter analyticsReporter)
        {
            this.EventAnalyticsReporter = analyticsReporter;
            return this;
        }

        public EventUploaderContext WithEventMap(EventMap eventMap)
        {
            this.EventDecodeMap = eventMap;
            return this;
        }

        public EventUploaderContext WithFolderForPersistence(string folderForPersistence)
        {
            this.FolderForPersistence = folderForPersistence;
            return this;
        }

        public void Initialize()
        {
            if (this.EventUploaderConfig != null)
            {
                // The lambda reads this.EventUploaderConfig each time it is invoked, so a later
                // WithUploaderConfig call changes what the registered creator returns.
                Func<IUploaderConfig> call = () => this.EventUploaderConfig;
                Factory.SetCreator<IUploaderConfig>(call);
            }
            else
            {
                // If config is not passed initialize with default config
                this.EventUploaderConfig = Factory.GetInstance<IUploaderConfig>();
            }

            if (this.EventAnalyticsReporter != null)
            {
                Func<IAnalyticsReporter> call = () => this.EventAnalyticsReporter;
                Factory.SetCreator<IAnalyticsReporter>(call);
            }

            if (this.CFMetadataProvider != null)
            {
                Func<ICFMetadataProvider> call = () => this.CFMetadataProvider;
                Factory.SetCreator<ICFMetadataProvider>(call);
            }

            if (this.EventDecodeMap != null)
            {
                Func<EventMap> call = () => this.EventDecodeMap;
                Factory.SetCreator<EventMap>(call);
            }

            // The context is published last, so CurrentContext becomes available only after all
            // the registrations above are done.
            currentContext = this;
        }
    }
}
