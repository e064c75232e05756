/*
 * Checks the log4net logger against one MemoryAppender that is set up once for the logger's
 * assembly repository. Each test clears the appender, logs, and then pops the captured events. The
 * tests compare each event's level, rendered message, exception and context properties. They also
 * check that a pushed context no longer applies once the push call returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Implementation;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using Xunit;

// One class, so these tests never run in parallel on log4net's global configuration.
public class SampleLog4NetLoggerTests
{
    /// <summary>
    /// It is static because log4net's configuration is global, so one appender captures events for
    /// every test.
    /// </summary>
    private static readonly MemoryAppender Appender = new MemoryAppender();
    private readonly SampleLog4NetLogger log = SampleLog4NetLogger.Current;

    static SampleLog4NetLoggerTests()
    {
        BasicConfigurator.Configure(LogManager.GetRepository(typeof(SampleLog4NetLogger).Assembly), Appender);
    }

    public SampleLog4NetLoggerTests()
    {
        // xUnit creates a new instance for each test, so clearing here keeps each test's events
        // apart.
        Appender.Clear();
    }

    [Fact]
    public void LogsAtStandardLevelsWithAndWithoutException()
    {
        var ex = new Exception("boom");
        var levels = new (Level, Action<object>, Action<object, Exception>)[]
        {
            (Level.Debug, log.Debug, log.Debug), (Level.Info, log.Info, log.Info), (Level.Warn, log.Warn, log.Warn),
            (Level.Error, log.Error, log.Error), (Level.Fatal, log.Fatal, log.Fatal),
        };
        foreach (var (level, plain, withException) in levels)
        {
            plain("plain " + level);
            withException("with " + level, ex);
        }

        var events = Appender.PopAllEvents();
        // Five levels times two calls each gives ten events.
        Assert.Equal(10, events.Length);
        for (var i = 0; i < levels.Length; i++)
        {
            var level = levels[i].Item1;
            // Plain and exception events alternate, so with i=2 (Warn) they are events 4 and 5.
            AssertEvent(events[2 * i], level, "plain " + level, null);
            AssertEvent(events[2 * i + 1], level, "with " + level, ex);
        }
    }

    [Fact]
    public void LogsAtCustomLevel()
    {
        var custom = new Level(35000, "CUSTOM");
        var ex = new Exception("boom");
        log.Log(custom, "plain");
        log.Log(custom, "with", ex);

        var events = Appender.PopAllEvents();
        AssertEvent(events[0], custom, "plain", null);
        AssertEvent(events[1], custom, "with", ex);
    }

    [Fact]
    public void PushRunsActionsInOrderInsideContext()
    {
        // The "NDC" entry checks that a caller's property cannot replace the pushed detail.
        var properties = new Dictionary<string, string> { ["user"] = "ann", ["NDC"] = "dropped" };
        log.PushNestedOrMappedDiagnosticContext("order 7", properties, () => log.Info("first"), () => log.Info("second"));

        var events = Appender.PopAllEvents();
        Assert.Equal(new[] { "first", "second" }, events.Select(e => e.RenderedMessage));
        Assert.All(events, e => Assert.Equal("order 7", e.Properties["NDC"].ToString()));
        Assert.All(events, e => Assert.Equal("ann", e.Properties["user"]));
        // The caller's dictionary is expected to lose its "NDC" key.
        Assert.False(properties.ContainsKey("NDC"));
        // The push must pop its stack entry when the actions finish.
        Assert.Equal(0, ThreadContext.Stacks["NDC"].Count);

        log.Info("after");
        // After the push returns, the "user" property is no longer set.
        Assert.Null(Appender.PopAllEvents().Single().Properties["user"]);
    }

    [Fact]
    public void PushWithBlankDetailAndNullPropertiesUsesNewGuid()
    {
        log.PushNestedOrMappedDiagnosticContext(" ", null, () => log.Info("inside"));

        // The blank detail must be replaced by a parsable GUID string.
        Assert.True(Guid.TryParse(Appender.PopAllEvents().Single().Properties["NDC"].ToString(), out _));
    }

    private static void AssertEvent(LoggingEvent e, Level level, string message, Exception ex)
    {
        Assert.Equal(level, e.Level);
        Assert.Equal(message, e.RenderedMessage);
        // Assert.Same requires the very same exception instance, not an equal one.
        Assert.Same(ex, e.ExceptionObject);
    }
}
