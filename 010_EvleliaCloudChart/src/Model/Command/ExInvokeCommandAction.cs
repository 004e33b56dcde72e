/*
 * A System.Windows.Interactivity trigger action that runs a command when its trigger fires. Invoke
 * resolves the command on every firing. It wraps the sender, the bound CommandParameter and the
 * event arguments in an ExCommandParameter and passes that wrapper to both CanExecute and Execute.
 * The command comes from the Command property when that is set. Otherwise it comes from a public
 * ICommand property on the attached element whose name equals CommandName.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Reflection;
using System.Windows.Interactivity;
using GalaSoft.MvvmLight;

namespace Evlelia.CloudChart.Model.Command
{
    public class ExInvokeCommandAction : TriggerAction<DependencyObject>
    {
        private string commandName;

        /// <summary>
        /// Registered with no metadata, so the default value is null and ResolveCommand falls back
        /// to CommandName.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
        DependencyProperty.Register("Command", typeof(ICommand), typeof(ExInvokeCommandAction), null);

        public static readonly DependencyProperty CommandParameterProperty =
        DependencyProperty.Register("CommandParameter", typeof(object), typeof(ExInvokeCommandAction), null);

        /// <summary>
        /// A plain property, not a dependency property, so it cannot be a binding target; the
        /// Freezable preamble and postscript calls check write access and raise the change notice.
        /// </summary>
        public string CommandName
        {
            get
            {
                this.ReadPreamble();
                return this.commandName;
            }
            set
            {
                if (this.CommandName != value)
                {
                    this.WritePreamble();
                    this.commandName = value;
                    this.WritePostscript();
                }
            }
        }

        public ICommand Command
        {
            get
            {
                return (ICommand)GetValue(CommandProperty);
            }
            set
            {
                this.SetValue(CommandProperty, value);
            }
        }

        public object CommandParameter
        {
            get
            {
                return this.GetValue(CommandParameterProperty);
            }
            set
            {
                this.SetValue(CommandParameterProperty, value);
            }
        }
        /// <summary>
        /// Does nothing while detached. EventArgs is null when the trigger's parameter is not an
        /// EventArgs, and nothing runs when no command resolves or CanExecute returns false.
        /// </summary>
        protected override void Invoke(object parameter)
        {
            if (AssociatedObject != null)
            {
                ICommand command = ResolveCommand();

                ExCommandParameter exCommandParameter = new ExCommandParameter()
                {
                    Sender = this.AssociatedObject,
                    Parameter = this.GetValue(CommandParameterProperty),
                    EventArgs = parameter as EventArgs,
                };

                if (command != null
                    && command.CanExecute(exCommandParameter))
                {
                    command.Execute(exCommandParameter);
                }
            }
        }

        /// <summary>
        /// The name match is ordinal, so case must agree exactly. The loop does not stop at a
        /// match, so the last matching property wins. A property with the right name is ignored if
        /// its type is not ICommand, and a null CommandName matches nothing.
        /// </summary>
        private ICommand ResolveCommand()
        {
            ICommand command = null;
            if (this.Command != null)
            {
                command = this.Command;
            }
            else if (this.AssociatedObject != null)
            {
                Type targetType = this.AssociatedObject.GetType();
                PropertyInfo[] props = targetType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
                foreach (PropertyInfo prop in props)
                {
                    if (typeof(ICommand).IsAssignableFrom(prop.PropertyType)
                        && string.Equals(prop.Name, this.CommandName, StringComparison.Ordinal))
                    {
                        command = (ICommand)prop.GetValue(this.AssociatedObject, null);
                    }
                }
            }

            return command;
        }
    }
}
