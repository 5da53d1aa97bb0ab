// Stand-in for the maker's common library ZENRARENCommonFunction: only the logging members this
// library calls. Every line is handed on to log4net; without a log4net section in the host's
// .config file the lines go to BribeRo.log in the working directory.
using System;
using System.Configuration;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;

namespace ZENRARENCommonFunction.Common
{
    public enum LogLevel
    {
        INFO,
        Info,
        Warn
    }

    public static class Logger
    {
        public static bool IsInitLogger { get; private set; }

        public static void InitLogger()
        {
            if (ConfigurationManager.GetSection("log4net") != null)
            {
                XmlConfigurator.Configure();
            }
            else
            {
                PatternLayout layout = new PatternLayout("%date [%thread] %-5level %logger - %message%newline");
                FileAppender appender = new FileAppender { File = "BribeRo.log", Layout = layout };
                appender.ActivateOptions();
                BasicConfigurator.Configure(appender);
            }
            IsInitLogger = true;
        }

        public static void Write(LogLevel level, string msg)
        {
            ILog log = Log.LogHelper.GetLog(typeof(Logger));
            if (level == LogLevel.Warn)
            {
                log.Warn(msg);
            }
            else
            {
                log.Info(msg);
            }
        }
    }
}

namespace ZENRARENCommonFunction.Log
{
    public static class LogHelper
    {
        internal static ILog GetLog(Type type)
        {
            if (!Common.Logger.IsInitLogger)
            {
                Common.Logger.InitLogger();
            }
            return LogManager.GetLogger(type);
        }

        public static void WriteInfoLog(Type type, string msg)
        {
            GetLog(type).Info(msg);
        }

        public static void WriteLog(Type type, string msg)
        {
            GetLog(type).Debug(msg);
        }
    }

    public static class Log4NetHelper
    {
        public static void WriteSendInfo(string msg)
        {
            LogHelper.GetLog(typeof(Log4NetHelper)).Info(msg);
        }

        public static void WriteErrorInfo(string msg)
        {
            LogHelper.GetLog(typeof(Log4NetHelper)).Error(msg);
        }
    }
}
