/*
 * A resource a module holds while it works on it: its content (a device, a serial port, a
 * script ...), the owner object the hold is released by (IResService.DeleteRes(owner)), what it
 * is used for and the text that tells others why it is busy. Two holds are on the same resource
 * when their ResourceType is equal and the subclass's CompareToSpecialized says so.
 */
namespace Evlelia.Common.Model.Res
{
    public abstract class ResBase
    {
        protected ResBase(object content, object token, ResUsageType usageType, string usageDesc)
        {
            ResourceContent = content;
            ResourceToken = token;
            UsageType = usageType;
            UsageDesc = usageDesc;
        }

        public object ResourceContent { get; private set; }
        /// <summary>The owner; DeleteRes(owner) ends the hold.</summary>
        public object ResourceToken { get; private set; }
        public ResUsageType UsageType { get; private set; }
        /// <summary>Why the resource is busy, told to whoever asks for it meanwhile.</summary>
        public string UsageDesc { get; private set; }
        public int ResourceType { get; set; }

        public abstract bool CompareToSpecialized(ResBase cmpRes);

        public bool CompareTo(ResBase cmpRes)
        {
            return cmpRes != null && cmpRes.ResourceType == ResourceType && CompareToSpecialized(cmpRes);
        }
    }
}
