using System.Collections.Generic;
using Evlelia.Common.Model.Res;

namespace Evlelia.Common.Model.DbMap
{
    public partial class Node
    {
        /// <summary>A hold (IResService) for owner on each device of this node and the nodes below it.</summary>
        public List<ResBase> DevRess(object owner, string usageDesc)
        {
            var ress = new List<ResBase>();
            foreach (Device device in ChildDevicesReadonly)
            {
                ress.Add(new ResDevice(device, owner, ResUsageType.Normal, usageDesc));
            }
            foreach (Node child in ChildNodesReadonly)
            {
                ress.AddRange(child.DevRess(owner, usageDesc));
            }
            return ress;
        }
    }
}
