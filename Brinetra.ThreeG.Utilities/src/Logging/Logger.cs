using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using Brinetra.ThreeG.Utilities.Diagnostics;
using System.IO;
using log4net;
using log4net.Appender;
using log4net.Layout;
using log4net.Config;
using log4net.Core;
using log4net.Repository;
using log4net.Repository.Hierarchy;


namespace Brinetra.ThreeG.Utilities.Logging
{
  /// <summary>
  /// A configuration class for Logging through the 3G layer
  /// </summary>
  public class LoggingConfiguration
  {
    #region Properties
    /// <summary>
    /// Gets or sets the logging level. 
    /// </summary>
    public LoggingLevelType LoggingLevel { get; set; }

    /// <summary>
    /// Gets or sets the type of the appenders.
    /// </summary>
    public AppenderType Appenders { get; set; }

    /// <summary>
    /// Gets or sets the log file path.
    /// </summary>
    public string LogFilePath { get; set; }

    /// <summary>
    /// This is a list of Full class names (eg: "Controls.DemoController" ) of classed to turn off logging.)
    /// </summary>
    public List<string> DisabledClasses { get; set; }

    /// <summary>
    /// This is a list of namespaces that we want to turn off in logging
    /// </summary>
    public List<string> DisabledNamespaces { get; set; }

    #endregion

  }


  /// <summary>
  /// The main logging class. This is used as a bridge between log4Net logging and our own 3G specific logging.
  /// It also defines static log levels in one place and other loggers in the application can inherit from these levels through thsi class thus defining
  /// logging levels per assemblies and namespaces.
  /// </summary>
  public static class Logging
  {
    #region Main Methods
    /// <summary>
    /// Returns a reference to the Log object to perform the logging. 
    /// This method will return a Logger object pertaining to the specific class 
    /// name where this call was initiated from.
    /// </summary>
    /// <returns></returns>
    public static IThreeGLog GetLog()
    {
      // The first call sets up the appenders from the default configuration, so a log can be taken
      // before UpdateConfiguration is ever called.
      if (!_isSetup)
        SetupLogAppender();

      BrinetraStackTrace st = new BrinetraStackTrace();

      //Read the stack frame register
      for (int i = 0; i < st.GetFrameCount(); i++)
      {
        // The frame after this class's own frame is the caller. Its type name becomes the logger
        // name, which is what DisabledClasses is matched against.
        if (st.GetFrame(i).GetTypeName() == className)
        {
          return new Log4ThreeG(st.GetFrame(i + 1).TypeName);
        }
      }

      //If logger was not retrievable, return null
      return null;
    }



    /// <summary>
    /// Updates the configuration of the Log4ThreeG logger.
    /// </summary>
    /// <param name="config">The config.</param>
    public static void UpdateConfiguration(LoggingConfiguration config)
    {
      // The configuration object is stored by reference, so later changes to it take effect only
      // at the next UpdateConfiguration.
      _config = config;
      UpdateConfiguration();
    }


    /// <summary>
    /// Updates the configuration of the Log4ThreeG logger.
    /// </summary>
    public static void UpdateConfiguration()
    {
      SetupLogAppender();
    }

    /// <summary>
    /// Sets up the appenders for log4Net.
    /// </summary>

    private static void SetupLogAppender()
    {
      #region Purpose
      /*
       * 1. Check a Log4ThreeG.config file on disk exists (a configuration file used by log4Net).
       * 
       * 2. If there is a config file on disk, the follow it
       * 
       * 3. If there is no config file, proceed to setup the
       *    Log4Net logging system programatically
       *    a) All log4Net loggers are cleared of their appenders
       *    b) Logging configuration for this process is set
       *    c) All new log4Net loggers are created and each logger's logging level is set according to
       *       the configuration
       */
      #endregion

      LogManager.ResetConfiguration();

      // A config file in the working directory wins over everything in _config, including
      // DisabledClasses.
      if (File.Exists("Log4ThreeG.config"))
        XmlConfigurator.Configure(new FileInfo("Log4ThreeG.config"));
      else
      {
        //FOR : RollingFileAppender
        if ((_config.Appenders & AppenderType.RollingFile) == AppenderType.RollingFile)
        {
          RollingFileAppender rfApp = new RollingFileAppender();
          rfApp.File = _config.LogFilePath;
          rfApp.AppendToFile = true;
          rfApp.RollingStyle = RollingFileAppender.RollingMode.Size;
          rfApp.MaxSizeRollBackups = 10;
          rfApp.MaximumFileSize = "1MB";
          rfApp.StaticLogFileName = true;
          // The layout is activated before the appender so the pattern is parsed by the time the
          // appender starts.
          PatternLayout layout = new PatternLayout("%date %level [%logger] - %message%newline");
          rfApp.Layout = layout;
          layout.ActivateOptions();
          // MinimalLock opens the file only for each write, so other processes can read or roll
          // it, at the cost of slower writes.
          rfApp.LockingModel = new FileAppender.MinimalLock();
          // Level filtering happens per appender through Threshold, so the file and the debugger
          // output can share one level.
          rfApp.Threshold = GetLoggingLevel(_config.LoggingLevel);
          rfApp.ActivateOptions();
          // BasicConfigurator adds this appender to the root logger. When both appenders are
          // chosen, both receive every event.
          BasicConfigurator.Configure(rfApp);
        }

        //FOR : OutputDebugStringAppender
        if ((_config.Appenders & AppenderType.OutputDebugStringAppender) == AppenderType.OutputDebugStringAppender)
        {

          OutputDebugStringAppender osAppender = new OutputDebugStringAppender();   
          osAppender.Layout = new PatternLayout("%date %level [%logger] - %message%newline");
          osAppender.Threshold = GetLoggingLevel(_config.LoggingLevel);
          osAppender.ActivateOptions();
          BasicConfigurator.Configure(osAppender);
        }

        //FOR : ConsoleAppender
        if ((_config.Appenders & AppenderType.Console) == AppenderType.Console)
        {
          ConsoleAppender cAppender = new ConsoleAppender();
          cAppender.Layout = new PatternLayout("%date %level [%logger] - %message%newline");
          cAppender.Threshold = GetLoggingLevel(_config.LoggingLevel);
          cAppender.ActivateOptions();
          BasicConfigurator.Configure(cAppender);
        }

        //Turn off what is in the config
        if (_config.DisabledClasses!=null)
          SetLoggingLevels(Level.Off.Name);

      }
      // This flag is also set after file-based setup, so GetLog will not run setup again.
      _isSetup = true;
    }


    /// <summary>
    /// sets the logging level for all the loggers.
    /// </summary>
    /// <param name="strLogLevel">The STR log level.</param>
    static private void SetLoggingLevels(string strLogLevel)
    {
      // The check is a substring test, so any piece of the list, such as "WARN_INFO", also passes;
      // in this file it is only called with "OFF".
      if (String.IsNullOrEmpty(strLogLevel) || !"ALL_WARN_INFO_DEBUG_ERROR_FATAL_OFF".Contains(strLogLevel))
        throw new Exception(" The strLogLevel should be set to WARN , INFO , DEBUG ,");

      //Gets a list of all our loggers
      ILoggerRepository[] loggerRepositories = LogManager.GetAllRepositories();

      //iterate through all the loggers and  level of those classes in logger config file.
      foreach (ILoggerRepository rep  in loggerRepositories)
      {
        Hierarchy hier = (Hierarchy)rep;
        ILogger[] loggers = hier.GetCurrentLoggers();

        // Only loggers that already exist are changed, so a logger for a disabled class that is
        // created after setup keeps the default level.
        foreach (ILogger log in loggers)
          if (_config.DisabledClasses.Contains(log.Name))
            ((Logger)log).Level = hier.LevelMap[strLogLevel]; 
      }
    }

    /// <summary>
    /// Gets the logging level.
    /// </summary>
    /// <param name="level">The level.</param>
    /// <returns></returns>
    private static Level GetLoggingLevel(LoggingLevelType level)
    {
      switch (level)
      {
        case LoggingLevelType.ALL:
          return Level.All;
        case LoggingLevelType.DEBUG:
          return Level.Debug;
        case LoggingLevelType.INFO:
          return Level.Info;
        case LoggingLevelType.WARN:
          return Level.Warn;
        case LoggingLevelType.ERROR:
          return Level.Error;
        case LoggingLevelType.FATAL:
          return Level.Fatal;
        case LoggingLevelType.OFF:
        // Values that are not listed fall back to Off, which makes logging silent instead of
        // failing.
        default:
          return Level.Off;
      }
    }
    #endregion

    #region Fields
    /// <summary>
    /// By default Appenders has no flags set and DisabledClasses is null, so without a config file
    /// no output is produced.
    /// </summary>
    static private LoggingConfiguration _config = new LoggingConfiguration();
    //Private fields
    const string className = "Brinetra.ThreeG.Utilities.Logging.Logging";

    //Static state variables
    static bool _isSetup = false;

    #endregion

    #region Accessors
    /// <summary>
    /// Gets the Configuration.
    /// </summary>
    /// <value>The config.</value>
    public static LoggingConfiguration Config { get { return _config; } }



    #endregion
  }
}
