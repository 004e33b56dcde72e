/*
 * Singleton that runs the console module's setup. ConsoleLoad.Init calls Init, which registers the
 * module's view-model locator.
 */
using System;
using System.Windows;
using Evlelia.Common.ServicesExport.Interface;
using Microsoft.Practices.ServiceLocation;

using System.ComponentModel.Composition;
using Evlelia.Common.IFrame;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Common.Model.Message;
using System.Windows.Controls;
using Evlelia.Common.Model.DbMap;
using Evlelia.Console.View;
using Evlelia.Console.Controls;

namespace Evlelia.Console.Util
{
   internal class ConsoleInit
   {
      public static readonly ConsoleInit Instance = new ConsoleInit ();

      /// <summary>
      /// A private constructor makes the static Instance the only object.
      /// </summary>
      private ConsoleInit ()
      {
      }

      public void Init ()
      {
         ConsoleVmLocator.RegestConsoleVmLocator ();
      }
   }
}
