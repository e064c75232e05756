/*
 * Wraps a log4net logger behind ILogger, sending every level through one Logger.Log call and
 * exposing a lazily created shared instance. The diagnostic-context method copies caller
 * properties into log4net's thread context, pushes a context string onto a thread stack, runs the
 * given actions, then removes those properties again.
 */
using System;
using System.Collections.Generic;
using Common.Contract;
using log4net;
using log4net.Core;

namespace Common.Implementation
{
    public class SampleLog4NetLogger : Common.Contract.ILogger
    {
        private static SampleLog4NetLogger thisLogger;
        /// <summary>
        /// Builds the instance on the first read and returns that same object on every later read.
        /// </summary>
        public static SampleLog4NetLogger Current
        {
            get
            {
                if (thisLogger == null) thisLogger = new SampleLog4NetLogger();
                return thisLogger;
            }
        }

        /// <summary>
        /// The log4net logger is named after this type, so all output goes to one logger whatever
        /// the calling class.
        /// </summary>
        private readonly ILog log4NetReal = LogManager.GetLogger(typeof(SampleLog4NetLogger));
        public SampleLog4NetLogger()
        {
        }

        #region Log Common
        public void Debug(object message)
        {
            // Passing this type as the stack boundary lets log4net report the code that called
            // this wrapper as the log location.
            this.log4NetReal.Logger.Log(typeof(SampleLog4NetLogger), Level.Debug, message, null);
        }

        public void Debug(object message, Exception exceptionData)
        {
            this.log4NetReal.Logger.Log(typeof(SampleLog4NetLogger), Level.Debug, message, exceptionData);
        }

        public void Error(object message)
        {
            this.log4NetReal.Logger.Log(typeof(SampleLog4NetLogger), Level.Error, message, null);
        }

        public void Error(object message, Exception exceptionData)
        {
            this.log4NetReal.Logger.Log(typeof(SampleLog4NetLogger), Level.Error, message, exceptionData);
        }

        public void Fatal(object message)
        {
            this.log4NetReal.Logger.Log(typeof(SampleLog4NetLogger), Level.Fatal, message, null);
        }

        public void Fatal(object message, Exception exceptionData)
        {
            this.log4NetReal.Logger.Log(typeof(SampleLog4NetLogger), Level.Fatal, message, exceptionData);
        }

        public void Info(object message)
        {
            this.log4NetReal.Logger.Log(typeof(SampleLog4NetLogger), Level.Info, message, null);
        }

        public void Info(object message, Exception exceptionData)
        {
            this.log4NetReal.Logger.Log(typeof(SampleLog4NetLogger), Level.Info, message, exceptionData);
        }

        public void Warn(object message)
        {
            this.log4NetReal.Logger.Log(typeof(SampleLog4NetLogger), Level.Warn, message, null);
        }

        public void Warn(object message, Exception exceptionData)
        {
            this.log4NetReal.Logger.Log(typeof(SampleLog4NetLogger), Level.Warn, message, exceptionData);
        }
        #endregion

        #region Log with custom level
        /// <summary>
        /// Allows levels beyond the five fixed ones, using any log4net Level value.
        /// </summary>
        public void Log(Level logLevel, object message)
        {
            this.log4NetReal.Logger.Log(typeof(SampleLog4NetLogger), logLevel, message, null);
        }

        public void Log(Level logLevel, object message, Exception exceptionData)
        {
            this.log4NetReal.Logger.Log(typeof(SampleLog4NetLogger), logLevel, message, exceptionData);
        }
        #endregion

        #region Nested Or Mapped Diagnostic Context

        /// <summary>
        /// Names the thread-context stack used below; a property with this key is dropped so it
        /// cannot clash with the stack.
        /// </summary>
        private static readonly string NestedDiagnosticContext = "NDC";

        /// <summary>
        /// Implementation of Log4Net's nested and mapped diagnostic context (NDC and MDC).
        /// </summary>
        public void PushNestedOrMappedDiagnosticContext(string contextDetail,
            Dictionary<string, string> properties,
            params Action[] logActions)
        {
            // A blank or null detail becomes a new GUID, so the pushed stack entry always holds
            // text.
            if (String.IsNullOrWhiteSpace(contextDetail)) contextDetail = Guid.NewGuid().ToString();

            if (!properties.IsNullOrEmpty())
            {
                // Remove changes the caller's own dictionary.
                properties.Remove(NestedDiagnosticContext);
                // Each pair overwrites any thread property already held under the same key.
                properties.ForEach(x => ThreadContext.Properties[x.Key] = x.Value);
            }

            // Push returns a disposable that pops the entry, so the using block removes the
            // context even when an action throws.
            using (ThreadContext.Stacks[NestedDiagnosticContext].Push(contextDetail))
            {
                try
                {
                    // Actions run in array order on the current thread and all see the same
                    // context.
                    foreach (var item in logActions)
                    {
                        item();
                    }
                }
                finally
                {
                    // Keys are removed rather than restored, so a value set under the same key
                    // before this call is gone afterward; a null dictionary is skipped by ForEach.
                    properties.ForEach(x => ThreadContext.Properties.Remove(x.Key));
                }
            }
        }

        #endregion
    }
}
