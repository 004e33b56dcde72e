/*
 * Models a named group of service objects. Both constructors start serviceObjects as an empty
 * list; only the second also stores the group's raw text. makedBy and the two flattened hierarchy
 * lists are left null until other code fills them.
 */
using System.Collections.Generic;

namespace Evlelia.Maintenance.Model.DomainPolicy
{
    /// <summary>
    /// 服务对象组
    /// </summary>
    public class ServiceObjectGroup
    {
        public ServiceObjectGroup(string name)
        {
            this.name = name;
            serviceObjects = new List<ServiceObject>();
            // Set to null on purpose, unlike serviceObjects, so code that reads these flattened
            // lists must handle null.
            subAllServiceObjectGroups = null;
            subAllServiceObjects = null;
        }

        public ServiceObjectGroup(string name,string content)
        {
            this.name = name;
            this.content = content;
            serviceObjects = new List<ServiceObject>();
            subAllServiceObjectGroups = null;
            subAllServiceObjects = null;
        }

        //对象组名
        public string name { get; set; }
        //对象组原始内容
        public string content { get; set; }
        //服务对象
        public List<ServiceObject> serviceObjects { get; set; }
        //合并或替换自
        public List<ServiceObjectGroup> makedBy { get; set; }

        //应用该项层次化所有组项目
        public List<ServiceObjectGroup> subAllServiceObjectGroups { get; set; }

        //应用该项层次化所有对象项目
        public List<ServiceObject> subAllServiceObjects { get; set; }
    }
}
