/*
 * Declares a logging contract with five severity levels, each taking a message object with or
 * without an exception, plus a method that runs actions inside a diagnostic context carrying extra
 * per-call properties.
 */
using System;
using System.Collections.Generic;

namespace Common.Contract
{
    public interface ILogger
    {
        void Debug(object message);
        void Debug(object message, Exception exceptionData);

        void Info(object message);
        void Info(object message, Exception exceptionData);

        void Warn(object message);
        void Warn(object message, Exception exceptionData);

        void Error(object message);
        void Error(object message, Exception exceptionData);

        void Fatal(object message);
        void Fatal(object message, Exception exceptionData);

        /// <summary>
        /// Implementations run each of logActions while contextDetail and properties are attached
        /// to the log output.
        /// </summary>
        void PushNestedOrMappedDiagnosticContext(string contextDetail,
            Dictionary<string, string> properties,
            params Action[] logActions);
    }
}
