/*
 * Runs a small console demo of a log4net-backed logger and two collection extension methods.
 * Log4net is configured first so that later calls print their level, nested context, "user"
 * property and any exception. Then the program prints a few values from the extension methods.
 */
using System;
using System.Collections.Generic;
using Common;
using Common.Implementation;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using log4net.Layout;

// The pattern pads the level to six characters and prints an empty "user" value outside a pushed
// context.
BasicConfigurator.Configure(LogManager.GetRepository(typeof(SampleLog4NetLogger).Assembly),
    new ConsoleAppender { Layout = new PatternLayout("%-6level [%ndc] user=%property{user} %message%newline%exception") });

var log = SampleLog4NetLogger.Current;
log.Info("starting");
log.Error("could not save", new InvalidOperationException("disk full"));
// 35000 lies between log4net's Debug (30000) and Info (40000), so this message is kept only if the
// threshold is at or below that value.
log.Log(new Level(35000, "NOTICE"), "custom level");
// Both actions run inside the "order 7" context, so their lines show that context and user=ann.
log.PushNestedOrMappedDiagnosticContext("order 7", new Dictionary<string, string> { ["user"] = "ann" },
    () => log.Info("order received"), () => log.Warn("order late"));
// A blank detail with no properties gets a new GUID as its context, as the logger tests check.
log.PushNestedOrMappedDiagnosticContext(" ", null, () => log.Debug("blank context detail"));

var items = new[] { "apple", "pear" };
// This prints null=True empty=True items=False.
Console.WriteLine($"IsNullOrEmpty: null={((string[])null).IsNullOrEmpty()} empty={new string[0].IsNullOrEmpty()} items={items.IsNullOrEmpty()}");
items.ForEach(item => Console.WriteLine("ForEach: " + item));
