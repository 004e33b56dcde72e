/*
 * Holds a title that is set only through the constructor.
 */
using System;
using Evlelia.Console.Util;

namespace Evlelia.Console.Model
{
   public class DataItem
   {
      public DataItem(string title)
      {
         this.Title = title;
      }
      public string Title { get; private set; }
   }

}
