/*
 * Starts and stops the plugin inside the iikoFront host. The constructor configures the global
 * Serilog logger, initializes ViewSession and runs SailPlay.Main with the subscriptions stack that
 * Dispose later empties. Dispose tears down in reverse order: it stops SailPlay.Main, disposes
 * every handle, shuts down ViewSession and flushes the logger. Each shutdown step is guarded
 * separately, so a failure is written to the host log and the remaining steps still run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Plugin.Extensions;
using Resto.Front.Api.Data.Organization;
using System.Runtime.InteropServices;
using Serilog;

namespace Plugin
{
    [PluginLicenseModuleId(Consts.PluginLicenseModuleId)]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// ВАЖНО.
        /// Под все обработчики событий, которые регистрирует плагин необходимо сохранять результат
        /// подписки.
        /// Все полученные различными подписками плагина IDisposable объекты записываются в 
        /// (эту) коллекцию, при завершении работы плагин последовательно вызывает на каждом из этих объектов Dispose
        /// и таким образом отписывается от всех событий.
        /// Если отписаться от событий не получается - произойдет падение iikoFront.
        /// </summary>
        private readonly Stack<IDisposable> subscriptions;

        public EntryPoint()
        {
            subscriptions = new Stack<IDisposable>();

            try
            {
                // The logger is set up first, so Serilog is ready before the SailPlay steps and
                // the start message below.
                InitializeComponents();

                Awesome.Iiko.ViewSession.ViewSession.Initialize();

                SailPlay.Main.Run(subscriptions, Consts.ProjectName, Consts.ReleaseType, Consts.ReleaseVersion);
                // Logged at Warning because the Sentry sink sends only Warning and above as
                // events, so each start reaches Sentry as an event and not only as a breadcrumb.
                Log.Warning("Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}", Consts.ProjectName, Consts.ReleaseVersion, Consts.ReleaseType);
            }
            catch (Exception e)
            {
                // Written to the host log directly, since Serilog may not be configured yet; the
                // exception is swallowed, so the plugin object is still created.
                PluginContext.Log.Error(e.Message, e);
            }
        }

        private void InitializeComponents()
        {
            InitializeLogger();
            SailPlay.PluginContext.Initialize();
        }

        private static void InitializeLogger()
        {
            // Every event carries these four properties and goes to both Sentry and the host log
            // through IikoSink.
            var logConfiguration = new LoggerConfiguration()
                .Enrich.WithProperty("ProjectName", Consts.ProjectName)
                .Enrich.WithProperty("SourceName", Consts.SourceName)
                .Enrich.WithProperty("ReleaseVersion", Consts.ReleaseVersion)
                .Enrich.WithProperty("ReleaseType", Consts.ReleaseType)
                .WriteTo.Sentry(o =>
                    {
                        o.Dsn = Consts.SentryDsn;
                        o.SendDefaultPii = true;
                        o.StackTraceMode = Sentry.StackTraceMode.Enhanced;
                        o.MaxBreadcrumbs = 100;
                        o.Environment = Consts.ReleaseType;
                        o.Release = Consts.ReleaseVersion;
                        // Information and above are kept as breadcrumbs, at most 100 of them, and
                        // attached to the next event sent at Warning or above.
                        o.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information;
                        o.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;
                        o.DefaultTags.Add("ProjectName", Consts.ProjectName);
                        o.DefaultTags.Add("SourceName", Consts.SourceName);
                        o.DefaultTags.Add("ReleaseVersion", Consts.ReleaseVersion);
                        o.DefaultTags.Add("ReleaseType", Consts.ReleaseType);
                        // Terminal and restaurant tags are read once, at logger setup, so they
                        // stay fixed for the logger's lifetime.
                        AddIikoTags(o);
                    })
                .WriteTo.IikoSink();
            Log.Logger = logConfiguration.CreateLogger();
        }

        private static void AddIikoTags(Sentry.Serilog.SentrySerilogOptions options)
        {
            var terminal = PluginContext.Operations.GetHostTerminal();
            options.DefaultTags.Add("TerminalId", terminal.Id.ToString());
            options.DefaultTags.Add("TerminalName", terminal.Name);
            var restaurant = PluginContext.Operations.GetHostRestaurant();
            options.DefaultTags.Add("RestaurantName", restaurant.Name);
            options.DefaultTags.Add("DepartmentCode", restaurant.DepartmentCode);
        }

        public void Dispose()
        {
            try
            {
                // Stopped before the subscriptions are released, the reverse of the start order.
                SailPlay.Main.Stop();
            }
            catch (InvalidComObjectException)
            {
                //Ignore com-errors because of com-object are released at this moment
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error(ex.Message, ex);
            }

            // Отписываемся от всех событий то чего там мы понаподписывались
            while (subscriptions.Any())
            {
                try
                {
                    // Each pop is guarded on its own, so one failing Dispose does not stop the
                    // rest; the latest subscription is released first.
                    subscriptions.Pop().Dispose();
                }
                catch (InvalidComObjectException)
                {
                    //Ignore com-errors because of com-object are released at this moment
                }
                catch (Exception ex)
                {
                    PluginContext.Log.Error(ex.Message, ex);
                }
            }

            try
            {
                Awesome.Iiko.ViewSession.ViewSession.Shutdown();
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error(ex.Message, ex);
            }

            // Flushes buffered events before the final host message; after this, Serilog calls
            // write nothing.
            Log.CloseAndFlush();
            // объявим на весь мир, что плагин таки да, прекратил свою работу
            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
