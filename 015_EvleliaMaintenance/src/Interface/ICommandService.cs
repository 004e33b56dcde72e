/*
 * Contract for running device commands: one CommandItem yields one echo string, and a list yields
 * one echo per item.
 */
using System;
using System.Collections.Generic;
using Evlelia.Maintenance.Model.GatherCommand;

namespace Evlelia.Maintenance.Interface
{
    public interface ICommandService
    {
        String executeCommand(CommandItem item);

        List<String> getEchoByCommand(List<CommandItem> commandItems);
    }
}
