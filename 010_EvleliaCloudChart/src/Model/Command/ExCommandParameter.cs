/*
 * Carrier that ExInvokeCommandAction fills with the trigger's element, the event arguments and the
 * bound parameter before handing it to a command.
 */
using System;
using System.Windows;
using GalaSoft.MvvmLight;

namespace Evlelia.CloudChart.Model.Command
{
    public class ExCommandParameter
    {
        public DependencyObject Sender { get; set; }
        public EventArgs EventArgs { get; set; }
        public object Parameter { get; set; }
    }
}
